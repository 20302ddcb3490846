/*
 * Manages the entries under HKEY_CLASSES_ROOT\Directory\Background\shell, whose subkeys Windows
 * Explorer shows as commands on the context menu of a folder background. registryIO wraps
 * RegistryKey calls on ClassesRoot and turns missing keys or failed reads into null, empty arrays
 * or zero. add_item writes an item key with an "icon" value and a command subkey whose default
 * value either opens a folder through explorer /root or runs a quoted file with arguments.
 * listview_items_generator reads those keys back into a ListView with images, and item_details
 * parses a selected entry's command again to choose a file or folder edit dialog, rebuilding the
 * list when the dialog returns OK.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;

namespace CME_Part2
{
    /// <summary>
    /// Every path taken by these methods is relative to HKEY_CLASSES_ROOT, and each key opened for
    /// reading is disposed before the method returns.
    /// </summary>
    class registryIO
    {

        /// <summary>
        /// Creates or opens the subkey for writing and returns it open, so the caller owns and must
        /// dispose it; any exception from creation, including missing rights, yields null instead.
        /// </summary>
        public static RegistryKey registry_key_writer(string registryPath)
        {
            
            RegistryKey registryKey;
            try
            {
                registryKey = Registry.ClassesRoot.CreateSubKey(registryPath);

            }
            catch (System.UnauthorizedAccessException)
            {

                registryKey = null;
            }
            catch
            {
                registryKey = null;
            }

            return registryKey;

        }

        /// <summary>
        /// A null valueToSet writes the key's default value, which is how the command subkey
        /// receives its command line; exceptions from SetValue reach the caller.
        /// </summary>
        public static void registry_value_writer(string registryPath, string value, string valueToSet = null)
        {

            // The key is created here, not through registry_key_writer, so that a failure (no
            // rights, for example) throws its own exception.
            using (RegistryKey registryKey = Registry.ClassesRoot.CreateSubKey(registryPath))
            {
                registryKey.SetValue(valueToSet, value);
            }

        }
        /// <summary>
        /// The value is read only when its name is listed by get_values, so a missing value gives
        /// null. The empty name stands for the default value, which GetValueNames lists as an empty
        /// string when it is set. The match is case-sensitive, so a value stored as "Icon" is not
        /// found by "icon".
        /// </summary>
        public static object read_registry_value(string registryPath, string valueToRead = "")
        {


            if (registryIO.registry_value_exist(registryPath, valueToRead))
            {

                try
                {
                    using (RegistryKey registryKey = Registry.ClassesRoot.OpenSubKey(registryPath))
                    {
                        return registryKey.GetValue(valueToRead);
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
        /// Never returns null: a missing key or a failed read gives an empty array, so
        /// registry_value_exist can call Contains on the result directly.
        /// </summary>
        public static string[] get_values(string registryPath)
        {

            string[] values = new String[0];

            if (registryIO.registry_exist_check(registryPath))
            {

                try
                {
                    using (RegistryKey registryKey = Registry.ClassesRoot.OpenSubKey(registryPath))
                    {
                        return registryKey.GetValueNames();
                    }
                }
                catch
                {
                    return values;
                }

            }

            else
            {

                return values;

            }
        }

        /// <summary>
        /// Unlike get_values, a missing key gives null rather than an empty array, so callers check
        /// for null; exceptions from opening or reading are not caught.
        /// </summary>
        public static string[] get_subkeys(string registryPath)
        {



            if (registryIO.registry_exist_check(registryPath))
            {


                using (RegistryKey registryKey = Registry.ClassesRoot.OpenSubKey(registryPath))
                {
                    return registryKey.GetSubKeyNames();
                }
            }




            return null;

        }
        /// <summary>
        /// OpenSubKey opens the key read-only and returns null when it does not exist, so existence
        /// is judged by that null alone.
        /// </summary>
        public static bool registry_exist_check(string registryPath)
        {
            using (RegistryKey registryKey = Registry.ClassesRoot.OpenSubKey(registryPath))
            {
                if (registryKey != null)
                {
                    return true;
                }
            }


            return false;
        }

        /// <summary>
        /// Case-sensitive match against the value names; see read_registry_value for how the
        /// default value is listed.
        /// </summary>
        public static bool registry_value_exist(string registryPath, string valueToCheck)
        {

            if (get_values(registryPath).Contains(valueToCheck))
            {
                return true;
            }

            return false;
        }


        /// <summary>
        /// Counts only direct subkeys; a missing key or a failed read gives 0.
        /// </summary>
        public static int subkey_count(string registryPath)
        {

            int count = 0;


            if (registryIO.registry_exist_check(registryPath))
            {
                try
                {
                    using (RegistryKey registryKey = Registry.ClassesRoot.OpenSubKey(registryPath))
                    {
                        return registryKey.SubKeyCount;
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
        /// DeleteSubKeyTree removes the key with all its subkeys, command included. False means
        /// only that the key did not exist; exceptions from the delete itself reach the caller.
        /// </summary>
        public static bool registry_key_delete(string registryPath)
        {

            if (registryIO.registry_exist_check(registryPath))
            {
                Registry.ClassesRoot.DeleteSubKeyTree(registryPath);

                return true;
            }
            
            return false;

        }


    }


    class helpermethods
    {

        /// <summary>
        /// For "file", returns the name without extension. Otherwise the path is split on directory
        /// and volume separators, empty pieces dropped, and the last piece returned:
        /// "C:\Users\Docs" gives "Docs" and "D:\" gives "D". A path made only of separators leaves
        /// no pieces, and Last then throws.
        /// </summary>
        public static string name_extractor(string path, string type="folder")
        {

            if (type == "file")
            {
                return Path.GetFileNameWithoutExtension(path);
            }


            return path.Split(new Char[] { Path.DirectorySeparatorChar, Path.VolumeSeparatorChar }, StringSplitOptions.RemoveEmptyEntries).Last();
        }

        /// <summary>
        /// Needs at least one selected item, since SelectedItems[0] throws otherwise. Returns true
        /// only when a dialog returned OK and the list has been rebuilt; a target that is neither
        /// an existing file nor folder opens no dialog.
        /// </summary>
        public static bool item_details(ListView listViewItems)
        {
            string itemName = listViewItems.SelectedItems[0].Text;



            object value = registryIO.read_registry_value(@"Directory\Background\shell\" + itemName, "icon");

            string iconValue = "";

            if (value != null)
            {

                 iconValue = value.ToString();

            }
           



            object commandValue = registryIO.read_registry_value(@"Directory\Background\shell\" + itemName + @"\command", "");


            string command = "";



            if (commandValue != null)
            {

                command = commandValue.ToString();


                // Example: for "\"C:\Tools\app.exe\" -v" the last quote is the closing one, so
                // arguments become "-v"; for "explorer /root,C:\Docs" there is no quote and
                // LastIndex is -1.
                int LastIndex = command.LastIndexOf("\"");

                string arguments = "";


                // Arguments are taken to start two characters past the last quote, skipping the
                // quote and the space that add_item writes after it.
                if (LastIndex != -1 && LastIndex + 2 < command.Length)
                {
                    arguments = command.Substring(LastIndex + 2);
                }


                // Folder entries are stored as "explorer /root,<path>", so splitting at the first
                // comma yields the folder as the second term, commas and all; a quoted file entry
                // is never split.
                string[] terms = command.Split(new char[1] { ',' }, 2);


                // The StartsWith test keeps a quoted command from being split at a comma in its
                // arguments.
                if (terms.Length > 1 && !command.StartsWith("\""))
                {
                    command = terms[1];
                }
                else if (LastIndex > 0)
                {

                    // Drops the opening quote and stops before the closing one, so
                    // "\"C:\Tools\app.exe\" -v" becomes C:\Tools\app.exe. LastIndex > 0 leaves a
                    // command whose only quote is its first character unchanged.
                    command = command.Substring(1, LastIndex - 1);
                }


                // Non-empty arguments choose the file dialog even when the file is missing, while
                // a file stored without arguments uses the explorer form and is recognised only if
                // it exists on disk.
                if (arguments != "" || File.Exists(command))
                {

                    EditFileDialog editFileDialog = new EditFileDialog(itemName, command , arguments , iconValue);
                    DialogResult dr = editFileDialog.ShowDialog();

                    if (dr == DialogResult.OK)
                    {
                        // Rebuilt so that a renamed, edited or removed entry shows its new state.
                        listview_items_generator(listViewItems);
                        return true;
                    }


                } else if (Directory.Exists(command))
                {

                    EditFolderDialog editFolderDialog = new EditFolderDialog(itemName, command, iconValue);
                    DialogResult dr = editFolderDialog.ShowDialog();

                    if (dr == DialogResult.OK)
                    {
                        listview_items_generator(listViewItems);
                        return true;
                    }


                }



            }


            return false;

        }


        /// <summary>
        /// Returns the default value of the extension's ClassesRoot key, which add_item then uses
        /// as the key name under which to look for DefaultIcon.
        /// </summary>
        public static String generate_fileExtName(string fileExt)
        {
            string progId = fileExt;
            // Only names starting with a dot are treated as extensions. The key is only opened for
            // reading, and the extension is returned unchanged when the key is missing or has no
            // default value.
            if (fileExt.StartsWith("."))
            {
                using (RegistryKey extKey = Registry.ClassesRoot.OpenSubKey(fileExt))
                {
                    if (extKey != null && extKey.GetValue(null) != null)
                    {
                        progId = extKey.GetValue(null).ToString();

                    }
                }
            }
            else
            {
                progId = fileExt;
            }

            return progId;

        }
        /// <summary>
        /// Callers must pass non-null strings, since each is trimmed first; the check below then
        /// rejects a name or path that is empty or only whitespace. overwrite with previousName
        /// marks an edit of an existing entry, and type chooses the default icon and the wording of
        /// the warning.
        /// </summary>
        public static void add_item(string name, string path,string icon ="",string arguments ="", string type = "folder", Boolean overwrite = false, string previousName = null)
        {
            name = name.Trim();
            arguments = arguments.Trim();
            icon = icon.Trim();
            path = path.Trim();

            if (name != null && name != "" && path != null && path != "")
            {

                // The icon is written only when the OS reports version 6.1; version 6.0 only
                // creates the key, and any other version writes the command alone, whose
                // CreateSubKey also creates the item key.
                var os = Environment.OSVersion;


                // Names are compared ignoring case, as registry key names are, so changing only
                // the letter case of an entry counts as keeping its name.
                if ((overwrite && string.Equals(previousName, name, StringComparison.OrdinalIgnoreCase)) ||
                    !registryIO.registry_exist_check(@"Directory\Background\shell\" + name))
                {
                    // On an edit with a new name the old key is removed before the new one is
                    // written, so the rename leaves no duplicate entry. An edit skips the existence
                    // check above only while it keeps its own name, in any case, so it never
                    // replaces another entry.
                    if (overwrite && previousName != name)
                    {
                        // The test above it is case-sensitive, so a rename that changes only
                        // letter case also deletes the key, which is then written again under the
                        // new spelling.
                        registryIO.registry_key_delete(@"Directory\Background\shell\" + previousName);
                    }

                    switch (os.Version.Major)
                    {
                        case 6:

                            // Windows Vista

                            switch (os.Version.Minor)
                            {


                                case 0:
                                    registryIO.registry_key_writer(@"Directory\Background\shell\" + name);
                                    break;

                                case 1:

                                    // Windows 7

                                    
                                    if(icon == "")
                                    {


                                        if (type == "folder")
                                        {

                                            // listview_items_generator compares icon values
                                            // against this exact string to show the built-in
                                            // folder image instead of extracting one.
                                            registryIO.registry_value_writer(@"Directory\Background\shell\" + name, @"%SystemRoot%\System32\shell32.dll,4", "icon");
                                        }
                                        else
                                        {

                                            string ext = System.IO.Path.GetExtension(path);

                                            string pathIcon = "";

                                            // GetExtension keeps the case of the path, so only a
                                            // lowercase ".exe" takes this branch; other files fall
                                            // through to using their own path.
                                            if (ext == ".exe")
                                            {

                                                pathIcon = helpermethods.generate_fileExtName(ext);

                                                using (RegistryKey iconKey = Registry.ClassesRoot.OpenSubKey(pathIcon+ @"\DefaultIcon"))
                                                {
                                                    if (iconKey != null)
                                                    {

                                                        // Convert.ToString turns a missing default value
                                                        // into "", so a DefaultIcon key without one falls
                                                        // back to the file's path below.
                                                        pathIcon = Convert.ToString(iconKey.GetValue(null));


                                                    }
                                                }
                                            }
                                            else
                                            {
                                                pathIcon = "";

                                            }

                                            if (pathIcon != "")
                                            {
                                                registryIO.registry_value_writer(@"Directory\Background\shell\" + name, pathIcon, "icon");
                                            }
                                            else
                                            {
                                                // The file's own path is stored as its icon;
                                                // listview_items_generator later extracts the icon
                                                // associated with that file.
                                                registryIO.registry_value_writer(@"Directory\Background\shell\" + name, path, "icon");
                                            }

                                        }

                                    }
                                    else
                                    {

                                        registryIO.registry_value_writer(@"Directory\Background\shell\" + name, icon, "icon");

                                    }
                                    

                                    break;


                            }
                            break;

                    }





                    // Example: C:\Docs with no arguments gives "explorer /root,C:\Docs", and
                    // C:\Tools\app.exe with "-v" gives "\"C:\Tools\app.exe\" -v". A file added
                    // without arguments is stored in the explorer form too, which item_details
                    // undoes by splitting at the comma.
                    if (arguments == "")
                    {
                        path = @"explorer /root,"+path;
                    }
                    else
                    {
                        path = "\"" + path + "\" " + arguments;
                    }

                    registryIO.registry_value_writer(@"Directory\Background\shell\" + name + @"\command", path);






                }
                else
                {
                    MessageBox.Show("Item shortcut or cascading menu with same name already exist. Try different name.", "Item with this name exist",MessageBoxButtons.OK,MessageBoxIcon.Warning);
                }



            }
            else
            {
                MessageBox.Show("You must browse for "+type+" you want to add and it is required to give a name to it.", "name or "+type+" location missing", MessageBoxButtons.OK, MessageBoxIcon.Warning);

            }
        }


        /// <summary>
        /// Clears the list and refills it from the shell subkeys, building a fresh ImageList in
        /// which every image is keyed by the subkey name that its list item uses as ImageKey.
        /// </summary>
        public static void listview_items_generator(ListView listview_items)
        {
            listview_items.Items.Clear();

            ImageList images = new ImageList();


            string[] subkeys = registryIO.get_subkeys(@"Directory\Background\shell");

            if (subkeys != null)
            {
                foreach (var item in subkeys)
                {




                    if (item != "cmd" && item != "System Configuration Utility" && item != "ControlPanel" && item != "God Mode" && item != "Problem Steps Recorder")
                    {


                        string[] itemSubkeys = registryIO.get_subkeys(@"Directory\Background\shell\" + item);


                        if (itemSubkeys != null)
                        {



                            // Only subkeys with a command child become list items; keys without
                            // one are not listed.
                            if (itemSubkeys.Contains("command"))
                            {


                                object commandValue = registryIO.read_registry_value(@"Directory\Background\shell\" + item + @"\command", "");

                                object value = registryIO.read_registry_value(@"Directory\Background\shell\" + item, "icon");

                                if (commandValue != null)
                                {

                                    string command = "";

                                    string iconValue = "";


                                    command = commandValue.ToString();



                                    if (value != null)
                                    {

                                        iconValue = value.ToString();

                                    }


                                    System.Drawing.Icon appIcon;


                                    // Image choice: the default folder icon string gives the
                                    // folder resource, an existing icon file gives its associated
                                    // icon, an explorer command whose target is an existing file
                                    // gives that file's icon, and any other non-explorer command
                                    // gives the warning image. An explorer command whose target is
                                    // a folder or a missing file adds no image, so that item is
                                    // shown without one.
                                    if (iconValue != @"%SystemRoot%\System32\shell32.dll,4")
                                    {




                                        if (File.Exists(iconValue))
                                        {
                                            using (appIcon = System.Drawing.Icon.ExtractAssociatedIcon(iconValue))
                                                images.Images.Add(item, appIcon);

                                        }
                                        else
                                        {
                                            if (command.Contains("explorer /root,"))
                                            {
                                                // The command contains "explorer /root,", so
                                                // splitting once at the first comma always leaves
                                                // the target in terms[1].
                                                string[] terms = command.Split(new char[1] { ',' }, 2);

                                                command = terms[1];

                                                if (File.Exists(command))
                                                {

                                                    using (appIcon = System.Drawing.Icon.ExtractAssociatedIcon(command))
                                                        images.Images.Add(item, appIcon);

                                                }
                                            }
                                            else
                                            {
                                                images.Images.Add(item, Properties.Resources.warning_16);

                                            }

                                        }



                                    }
                                    else
                                    {

                                        images.Images.Add(item, Properties.Resources.folder);
                                    }




                                    // These assignments happen inside the loop, so when no item
                                    // qualifies the ListView keeps whatever image lists it had
                                    // before.
                                    images.ColorDepth = ColorDepth.Depth32Bit;
                                    listview_items.LargeImageList = images;
                                    listview_items.SmallImageList = images;



                                    ListViewItem newItem = new ListViewItem(item);
                                    // The image was added under the same key, which links this
                                    // item to its picture.
                                    newItem.ImageKey = item;

                                    listview_items.Items.Add(newItem);


                                }


                            }
                        }





                    }
                }
            }


        }

        /// <summary>
        /// Removes the entry with its command subkey; a name with no key is ignored, since
        /// registry_key_delete returns false without deleting anything.
        /// </summary>
        public static void delete_item(String name)
        {
            registryIO.registry_key_delete(@"Directory\Background\shell\" + name);
        }
    }

}
