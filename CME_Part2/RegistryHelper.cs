using Microsoft.Win32;
using System;
using System.Linq;

/// <summary>
/// Helper to manage the registry
/// </summary>
internal sealed class RegistryHelper
{

    public RegistryHelper()
    {
    }

    /// <summary>
    /// Create a new subkey or open an existing HKEY_CLASSES_ROOT subkey
    /// </summary>
    /// <param name="name">String - Subkey Location</param>
    /// <returns>RegistryKey</returns>
    public static RegistryKey CreateKey(string name)
    {
        try
        {
            return Registry.ClassesRoot.CreateSubKey(name);
        }
        catch (UnauthorizedAccessException) { return null; }
        catch { return null; }
    }

    /// <summary>
    /// create a new subkey value
    /// </summary>
    /// <param name="location">String - subkey name</param>
    /// <param name="value">String - value</param>
    /// <param name="registryValue">String - value name</param>
    public static void SetValue(string location, string value, string registryValue)
    {
        // The key is created here, not through CreateKey, so that a failure (for example without
        // write access to HKEY_CLASSES_ROOT) throws its own exception.
        using (RegistryKey key = Registry.ClassesRoot.CreateSubKey(location))
        {
            key.SetValue(registryValue, value);
        }
    }

    /// <summary>
    /// get a value from a subkey
    /// </summary>
    /// <param name="location">String - subkey name</param>
    /// <param name="value">String - value name</param>
    /// <returns>Object</returns>
    public static object GetValue(string location, string value)
    {
        // Returns null both when the value name is absent and when reading fails, so a stored
        // value and a missing one are only told apart by calling ValueExists first.
        if (ValueExists(location, value)) {
            try
            {
                using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(location))
                {
                    return key.GetValue(value);
                }
            }
            catch { return null; }
        }
        else { return null; }
        
    }

    /// <summary>
    /// gets the value names under key in registry
    /// </summary>
    /// <param name="location">String - Subkey name</param>
    /// <returns>String[]</returns>
    public static string[] GetValueNames(string location)
    {
        string[] names = new string[0];
        if (KeyExists(location))
        {
            try
            {
                using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(location))
                {
                    return key.GetValueNames();
                }
            }
            catch { return names; }
        }
        else { return names; }

    }

    /// <summary>
    /// gets the subkey names of a specific subkey
    /// </summary>
    /// <param name="location">String - Subkey name</param>
    /// <returns>String[]</returns>
    public static string[] GetSubKeyNames(string location)
    {
        // Unlike GetValueNames, this returns null rather than an empty array when the key is
        // missing, so callers must check for null before iterating.
        if (KeyExists(location))
        {
            // Not wrapped in try, so a security or IO error while opening or reading the key
            // reaches the caller.
            using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(location))
            {
                return key.GetSubKeyNames();
            }
        }
        else { return null; }

    }

    /// <summary>
    /// Checks if subkey exists
    /// </summary>
    /// <param name="location">String - subkey name</param>
    /// <returns>bool</returns>
    public static bool KeyExists(string location)
    {
        // Existence means the key could be opened with read access.
        using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(location))
        {
            if (key != null)
            {
                return true;
            }
            else { return false; }
        }
    }

    /// <summary>
    /// checks if value exists
    /// </summary>
    /// <param name="location">String - Subkey name</param>
    /// <param name="value">String - value name</param>
    /// <returns>bool</returns>
    public static bool ValueExists(string location, string value)
    {
        // GetValueNames never returns null, so a missing key gives an empty array and this
        // returns false instead of throwing.
        if (GetValueNames(location).Contains(value)) { return true; }
        else { return false; }
    }

    /// <summary>
    /// Get the amount of sub keys in a subkey
    /// </summary>
    /// <param name="location">String - Subkey name</param>
    /// <returns>int</returns>
    public static int GetSubKeyCount(string location)
    {
        // Stays 0 when the key is missing or cannot be read, so a count of 0 does not prove the
        // key exists.
        int count = 0;
        if (KeyExists(location))
        {
            try
            {
                using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(location))
                {
                    return key.SubKeyCount;
                }
            }
            catch { return count; }
        }
        else { return count; }

    }

    /// <summary>
    /// delete a registry subkey tree
    /// </summary>
    /// <param name="subkey">String - Subkey name</param>
    /// <returns>bool</returns>
    public static bool DeleteKey(string subkey)
    {
        if (KeyExists(subkey))
        {
            // Removes the key together with every subkey and value beneath it; true only means the
            // key existed beforehand.
            Registry.ClassesRoot.DeleteSubKeyTree(subkey);
            return true;
        }
        else { return false; }
    }
}
