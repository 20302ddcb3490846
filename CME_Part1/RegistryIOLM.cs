/*
 * Static helpers over HKEY_LOCAL_MACHINE that create, read, list and delete keys and values. Most
 * methods open the key they need for one call and dispose it, but RegistryKeyWriter hands its open
 * key to the caller. The read helpers turn a missing key, a missing value or a read failure into
 * null, an empty array, zero or false. RegistryValueWriter, GetSubkeys, RegistryExistCheck and
 * RegistryKeyDelete have no catch and let exceptions through.
 */
using System;
using System.Windows.Forms;
using System.Security;
using Microsoft.Win32;
using System.Linq;
using System.Data;

namespace CME_Part1
{
    class RegistryIOLM
    {
        /// <summary>
        /// Creates the key, or opens it if present, for writing. The caller must dispose the
        /// returned key; on any failure it gets null instead of an exception.
        /// </summary>
        public static RegistryKey RegistryKeyWriter(string registryPath)
        {
            RegistryKey myregkey = null;
            try
            {
                myregkey = Registry.LocalMachine.CreateSubKey(registryPath);
            }
            catch (System.UnauthorizedAccessException)
            {
                // Ignore the problem, sometimes we cant access a specific registry, but it does not matter.
            }
            catch
            {
            }
            return myregkey;
        }

        /// <summary>
        /// A null valueToSet writes the key's default value. The key is created here, not through
        /// RegistryKeyWriter, so that a failure (no rights, for example) throws its own exception.
        /// </summary>
        public static void RegistryValueWriter(string registryPath, string value, string valueToSet = null)
        {
            using (RegistryKey regKey = Registry.LocalMachine.CreateSubKey(registryPath))
            {
                regKey.SetValue(valueToSet, value);
            }
        }

        /// <summary>
        /// The existence check goes through GetValueNames, which lists the default value as an
        /// empty name only when it is set. So the default argument reads the key's default value,
        /// or returns null when there is none.
        /// </summary>
        public static Object ReadRegistryValue(string registryPath, string valueToRead = "")
        {
            if (RegistryValueExist(registryPath, valueToRead))
            {
                try
                {
                    using (RegistryKey myRegKey = Registry.LocalMachine.OpenSubKey(registryPath))
                    {
                        return myRegKey.GetValue(valueToRead);
                    }
                }
                catch
                {
                    return null;
                }
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Returns an empty array, never null, when the key is missing or cannot be read.
        /// </summary>
        public static string[] GetValues(string registryPath)
        {
            string[] output = { };
            if (RegistryExistCheck(registryPath))
            {
                try
                {
                    using (RegistryKey myRegKey = Registry.LocalMachine.OpenSubKey(registryPath))
                    {
                        return myRegKey.GetValueNames();
                    }
                }
                catch
                {
                    return output;
                }
            }
            else
            {
                return output;
            }
        }
        /// <summary>
        /// Unlike GetValues, this returns null when the key is missing, so callers must check for
        /// it.
        /// </summary>
        public static string[] GetSubkeys(string registryPath)
        {
            if (RegistryExistCheck(registryPath))
            {
                using (RegistryKey myRegKey = Registry.LocalMachine.OpenSubKey(registryPath))
                {
                    return myRegKey.GetSubKeyNames();
                }
            }
            else
                return null;
        }

        /// <summary>
        /// OpenSubKey opens the key read-only and returns null for a missing key, which is the
        /// whole test.
        /// </summary>
        public static bool RegistryExistCheck(string registryPath)
        {
            using (RegistryKey myRegKey = Registry.LocalMachine.OpenSubKey(registryPath))
            {
                if (myRegKey != null)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
        /// <summary>
        /// The match is exact and case-sensitive, so the value name must be spelled as stored.
        /// </summary>
        public static bool RegistryValueExist(string registryPath, string valueToCheck)
        {
            if (GetValues(registryPath).Contains(valueToCheck))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Returns 0 both for a missing key and for a read failure, so callers cannot tell either
        /// case from a key with no subkeys.
        /// </summary>
        public static int SubkeyCount(string registryPath)
        {
            int count = 0;
            if (RegistryExistCheck(registryPath))
            {
                try
                {
                    using (RegistryKey myRegKey = Registry.LocalMachine.OpenSubKey(registryPath))
                    {
                        return myRegKey.SubKeyCount;
                    }
                }
                catch
                {
                    return count;
                }
            }
            else
            {
                return count;
            }
        }
        /// <summary>
        /// Removes the key with all its subkeys; it returns false without deleting anything when
        /// the key is missing.
        /// </summary>
        public static bool RegistryKeyDelete(string registryPath)
        {
            if (RegistryExistCheck(registryPath))
            {
                Registry.LocalMachine.DeleteSubKeyTree(registryPath);
                return true;
            }
            else
                return false;
        }
    }
}
