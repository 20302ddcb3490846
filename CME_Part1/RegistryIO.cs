/*
 * Static helpers over HKEY_CLASSES_ROOT that create keys, write and read values, list value and
 * subkey names, count subkeys and delete key trees. Existence checks open the key read-only and
 * close it at once. ReadRegistryValue, GetValues and SubkeyCount first check that the key exists
 * and return null, an empty array or zero when it is missing or when the read throws.
 * RegistryValueWriter, GetSubkeys and RegistryKeyDelete catch nothing. RegistryKeyWriter returns
 * null on any exception.
 */
using System;
using System.Linq;
using Microsoft.Win32;

namespace CME_Part1
{
    internal class RegistryIO
    {
        /// <summary>
        /// The returned key is open for writing and must be disposed by the caller. Both catch
        /// blocks return null, so null means it failed for any reason.
        /// </summary>
        public static RegistryKey RegistryKeyWriter(string registryPath)
        {
            try
            {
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

        public static void RegistryValueWriter(string registryPath, string value, string valueToSet = null)
        {
            // The key is created here, not through RegistryKeyWriter, so that a failure (no rights to
            // write under HKEY_CLASSES_ROOT, for example) throws its own exception.
            using (var regKey = Registry.ClassesRoot.CreateSubKey(registryPath))
            {
                // A null valueToSet writes the key's default value.
                regKey.SetValue(valueToSet, value);
            }
        }

        public static object ReadRegistryValue(string registryPath, string valueToRead = "")
        {
            // The value name must appear among GetValues' names, otherwise null is returned
            // without opening the key again.
            if (RegistryValueExist(registryPath, valueToRead))
            {
                try
                {
                    using (var regKey = Registry.ClassesRoot.OpenSubKey(registryPath))
                    {
                        return regKey.GetValue(valueToRead);
                    }
                }
                catch
                {
                    return null;
                }
            }

            return null;
        }

        public static string[] GetValues(string registryPath)
        {
            var valueNames = new string[0];
            // The key is opened once for the existence check and again to read it.
            if (RegistryExistCheck(registryPath))
            {
                try
                {
                    using (var regKey = Registry.ClassesRoot.OpenSubKey(registryPath))
                    {
                        return regKey.GetValueNames();
                    }
                }
                catch
                {
                    return valueNames;
                }
            }

            return valueNames;
        }

        public static string[] GetSubkeys(string registryPath)
        {
            if (RegistryExistCheck(registryPath))
            {
                using (var regKey = Registry.ClassesRoot.OpenSubKey(registryPath))
                {
                    return regKey.GetSubKeyNames();
                }
            }

            // A missing key gives null here, where GetValues gives an empty array.
            return null;
        }

        public static bool RegistryExistCheck(string registryPath)
        {
            using (var regKey = Registry.ClassesRoot.OpenSubKey(registryPath))
            {
                return regKey != null;
            }
        }

        public static bool RegistryValueExist(string registryPath, string valueToCheck)
        {
            // Uses an exact, case-sensitive string match against the value names.
            return GetValues(registryPath).Contains(valueToCheck);
        }

        public static int SubkeyCount(string registryPath)
        {
            var count = 0;
            if (RegistryExistCheck(registryPath))
            {
                try
                {
                    using (var regKey = Registry.ClassesRoot.OpenSubKey(registryPath))
                    {
                        return regKey.SubKeyCount;
                    }
                }
                catch
                {
                    return count;
                }
            }

            return count;
        }

        public static bool RegistryKeyDelete(string registryPath)
        {
            if (RegistryExistCheck(registryPath))
            {
                // Removes the key together with all its subkeys; an exception here passes to the
                // caller.
                Registry.ClassesRoot.DeleteSubKeyTree(registryPath);
                return true;
            }

            return false;
        }
    }
}
