using System;
using System.Linq;
using Microsoft.Win32;
using System.Windows.Forms;


namespace Right_Click_Editor_IE
{
    /// <summary>
    /// Static helpers that copy or move a registry tree between two already opened keys.
    /// </summary>
    class RegistryIO
    {
        /*
         * This method copies the given registry key and all it's subkeys and values to another location
         */
        public static void registry_copy(RegistryKey sourceKey, RegistryKey destinationKey)
        {
            //check if the given source and destination keys are not empty
            if (sourceKey != null && destinationKey != null)
            {
                //copy all the values of source key to destination key
                {
                    if (sourceKey.ValueCount > 0)
                    {
                        string[] valueNames = sourceKey.GetValueNames();
                        // Passing the source value kind keeps each value's registry type instead
                        // of letting SetValue infer one from the .NET object. An expandable string
                        // is read unexpanded, so its variable references are copied as they are.
                        foreach (string valueName in valueNames)
                            destinationKey.SetValue(valueName, sourceKey.GetValue(valueName, null, RegistryValueOptions.DoNotExpandEnvironmentNames), sourceKey.GetValueKind(valueName));
                    }
                }

                //copy all the subkeys of source key to destination key
                {
                    // A key with no subkeys ends the recursion here.
                    if (sourceKey.SubKeyCount > 0)
                    {
                        string[] subkeyNames = sourceKey.GetSubKeyNames();
                        // CreateSubKey opens a destination subkey that already exists, so
                        // same-named destination entries are merged into and overwritten rather
                        // than duplicated.
                        foreach (string subkeyName in subkeyNames)
                        {
                            //create a subkey with the same name in destination
                            using (RegistryKey subkey_destination = destinationKey.CreateSubKey(subkeyName))
                            {
                                //open the source subkey
                                using (RegistryKey subkey_source = sourceKey.OpenSubKey(subkeyName))
                                {
                                    //recursively call registry_copy to copy the source subkey
                                    registry_copy(subkey_source, subkey_destination);
                                }
                            }
                        }
                    }
                }
            }
        }

        /*
         * This method moves the sourceKey and all it's subkeys to a specified location.
         * It basically works by copying the entire tree and then deleting it from original location
         */
        public static bool registry_move(RegistryKey sourceKey, RegistryKey destinationKey)
        {
            //split the key name at \ character so that we can remove the first element
            //the first element is the name of the root hive; the rest is the path relative to that hive
            string[] key_names = sourceKey.Name.Split('\\');
            // Rebuilds the hive-relative path, e.g. "HKEY_CURRENT_USER\Software\A\B" becomes
            // "Software\A\B".
            String key_name = "";

            for (int i = 1; i < key_names.Length; i++)
            {
                // The last segment gets no trailing backslash.
                if (i == key_names.Length - 1)
                    key_name += key_names[i];
                else
                    key_name += key_names[i] + "\\";
            }

            //determine the root key
            {
                // No hive name contains another, so at most one of these branches runs for a given
                // key.
                if (key_names[0].Contains("HKEY_CLASSES_ROOT"))
                {
                    // If the source path is not found under the hive, nothing is copied or deleted
                    // and the method still returns true.
                    if (Registry.ClassesRoot.OpenSubKey(key_name) is RegistryKey opened)
                    {
                        opened.Close();
                        //open the source key for writing to check that Windows permits changing it
                        try
                        {
                            // CreateSubKey on an existing key opens it for writing, so it throws
                            // here when Windows denies write access, before anything has been
                            // copied or deleted.
                            Registry.ClassesRoot.CreateSubKey(key_name);
                        }
                        catch (UnauthorizedAccessException)
                        {
                            MessageBox.Show(Properties.Resources.RegistryIO_Windows_doesn_t_permit_the_operation
                                , Properties.Resources.RegistryIO_Access_Denied, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            // False is returned only on this access denial; both trees are left as
                            // they were.
                            return false;
                        }
                        // Copying must finish before the delete, otherwise the subtree would be
                        // lost.
                        registry_copy(sourceKey, destinationKey);
                        //delete the source key after copying is done
                        Registry.ClassesRoot.DeleteSubKeyTree(key_name);
                    }
                }
                // Same probe, copy and delete steps as for HKEY_CLASSES_ROOT.
                if (key_names[0].Contains("HKEY_LOCAL_MACHINE"))
                {
                    if (Registry.LocalMachine.OpenSubKey(key_name) is RegistryKey opened)
                    {
                        opened.Close();
                        try
                        {
                            Registry.LocalMachine.CreateSubKey(key_name);
                        }
                        catch (UnauthorizedAccessException)
                        {
                            MessageBox.Show(Properties.Resources.RegistryIO_Windows_doesn_t_permit_the_operation
                                , Properties.Resources.RegistryIO_Access_Denied, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return false;
                        }
                        registry_copy(sourceKey, destinationKey);
                        Registry.LocalMachine.DeleteSubKeyTree(key_name);
                    }
                }
                if (key_names[0].Contains("HKEY_CURRENT_USER"))
                {
                    if (Registry.CurrentUser.OpenSubKey(key_name) is RegistryKey opened)
                    {
                        opened.Close();
                        try
                        {
                            Registry.CurrentUser.CreateSubKey(key_name);
                        }
                        catch (UnauthorizedAccessException)
                        {
                            MessageBox.Show(Properties.Resources.RegistryIO_Windows_doesn_t_permit_the_operation
                                , Properties.Resources.RegistryIO_Access_Denied, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return false;
                        }
                        registry_copy(sourceKey, destinationKey);
                        Registry.CurrentUser.DeleteSubKeyTree(key_name);
                    }
                }
                if (key_names[0].Contains("HKEY_CURRENT_CONFIG"))
                {
                    if (Registry.CurrentConfig.OpenSubKey(key_name) is RegistryKey opened)
                    {
                        opened.Close();
                        try
                        {
                            Registry.CurrentConfig.CreateSubKey(key_name);
                        }
                        catch (UnauthorizedAccessException)
                        {
                            MessageBox.Show(Properties.Resources.RegistryIO_Windows_doesn_t_permit_the_operation
                                , Properties.Resources.RegistryIO_Access_Denied, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return false;
                        }
                        registry_copy(sourceKey, destinationKey);
                        Registry.CurrentConfig.DeleteSubKeyTree(key_name);
                    }
                }
                if (key_names[0].Contains("HKEY_USERS"))
                {
                    if (Registry.Users.OpenSubKey(key_name) is RegistryKey opened)
                    {
                        opened.Close();
                        try
                        {
                            Registry.Users.CreateSubKey(key_name);
                        }
                        catch (UnauthorizedAccessException)
                        {
                            MessageBox.Show(Properties.Resources.RegistryIO_Windows_doesn_t_permit_the_operation
                                , Properties.Resources.RegistryIO_Access_Denied, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return false;
                        }
                        registry_copy(sourceKey, destinationKey);
                        Registry.Users.DeleteSubKeyTree(key_name);
                    }
                }
            }
            // Also reached when the hive prefix matched none of the handled hives.
            return true;
        }
    }
}
