using System;
using System.Linq;
using Microsoft.Win32;
using System.Windows.Forms;

namespace CME_Part2
{
    /// <summary>
    /// Every path given to these methods is relative to HKEY_CLASSES_ROOT.
    /// </summary>
    class RegistryIO
    {

        // Creates key if it already does not exist and returns RegistryKey
        public static RegistryKey registry_key_writer(string registryPath)
        {
            try
            {
                // CreateSubKey opens the key if it exists or creates it otherwise. Any failure
                // gives null, so callers must check for it.
                return Registry.ClassesRoot.CreateSubKey(registryPath);
            }
            catch (UnauthorizedAccessException)
            {
                return null;
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// The value comes before its name. A null name writes the key's default value. If the key
        /// cannot be opened or created, nothing is written and no error is raised.
        /// </summary>
        public static void registry_value_writer(string registryPath, string value, string valueToSet = null)
        {
            using (RegistryKey key = registry_key_writer(registryPath))
            {
                if (key == null)
                    return;
                key.SetValue(valueToSet, value);
            }
        }
        // Main method to read a registry's value
        public static Object read_registry_value(string registryPath, string valueToRead = "")
        {
            // if the given key doesn't exist in the registry,
            // then return a null value
            if (!registry_value_exist(registryPath, valueToRead))
            {
                return null;
            }
            // Attempt to open the branch and return the given
            // value of the branch endpoint
            try
            {
                using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(registryPath))
                {
                    return key.GetValue(valueToRead);
                }
            }
            catch
            {
                // if the key does not exist
                // return a null value
                return null;
            }
        }
        public static String[] get_values(string registryPath)
        {
            String[] childValue = new String[0];
            if (!registry_exist_check(registryPath))
            {
                return childValue;
            }

            try
            {
                using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(registryPath))
                {
                    return key.GetValueNames();
                }
            }

            catch
            {
                // if the key does not exist, return a 0 length array
                // we want to return an array of 0 length rather than
                // a null value so that subsequent LINQ expressions
                // won't be messed up
                return childValue;
            }
        }
        /// <summary>
        /// This returns null when the key is missing, unlike get_values, which returns an empty
        /// array.
        /// </summary>
        public static String[] get_subkeys(string registryPath)
        {
            if (registry_exist_check(registryPath))
            {
                using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(registryPath))
                {
                    return key.GetSubKeyNames();
                }
            }
            else
                return null;
        }
        /// <summary>
        /// Method to check if a registry key exists
        /// </summary>
        /// <param name="registryPath">Portion of the registry after "HKEY_CLASSES_ROOT"
        /// e.g. "Directory\\shell"</param>
        /// <returns>Boolean</returns>
        public static bool registry_exist_check(string registryPath)
        {
            // OpenSubKey opens the key read-only and returns null for a missing key. Access
            // exceptions are not caught here.
            using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(registryPath))
            {
                if (key != null)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }

        }
        // check if a given value exists
        public static bool registry_value_exist(string registryPath, string valueToCheck)
        {
            // The value name must match one of the names exactly.
            if (get_values(registryPath).Contains(valueToCheck))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// A missing key or any read error gives 0.
        /// </summary>
        public static int subkey_count(string registryPath)
        {
            int subKeyCount = 0;
            if (registry_exist_check(registryPath))
            {
                try
                {
                    using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(registryPath))
                    {
                        return key.SubKeyCount;
                    }
                }
                catch
                {
                    return subKeyCount;
                }
            }
            else
            {
                return subKeyCount;
            }

        }
        public static bool registry_key_delete(string registryPath)
        {
            if (registry_exist_check(registryPath))
            {
                // DeleteSubKeyTree also removes child keys such as "command".
                Registry.ClassesRoot.DeleteSubKeyTree(registryPath);
                return true;
            }
            else
                return false;
        }
    }
}
