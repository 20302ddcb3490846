/*
 * Static helpers that manage context-menu entries stored under Directory\Background\shell, using
 * the registry calls imported from RegistryIO. Each entry keeps an "icon" value on its own key and
 * a command string in its "command" subkey. That command has one of two shapes: "explorer
 * /root,<path>" when there are no arguments, or "\"<path>\" <arguments>" when there are. add_item
 * writes these shapes, item_details parses them back to open the matching edit dialog,
 * listview_items_generator reads them to build the list with icons, and a successful edit rebuilds
 * that list.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Linq;
using System.Drawing;
using Microsoft.Win32;
using CME_Part2.Properties;
using static CME_Part2.RegistryIO;

namespace CME_Part2
{
    class Helpermethods
    {
        /// <summary>
        /// For a file, this returns the name without its extension. Otherwise it splits on the
        /// directory and volume separators, drops empty pieces and returns the last one:
        /// "C:\Users\Docs\" gives "Docs" and "D:\" gives "D". An input with no pieces left makes
        /// Last throw.
        /// </summary>
        public static string name_extractor(string path, string type = "folder")
        {
            if (type == "file")
                return Path.GetFileNameWithoutExtension(path);
            return path.Split(new[] { Path.DirectorySeparatorChar, Path.VolumeSeparatorChar },
                StringSplitOptions.RemoveEmptyEntries).Last();
        }

        /// <summary>
        /// At least one item must be selected, and only the first one is used. The method returns
        /// true only when the edit dialog closes with OK, after the list has been rebuilt.
        /// </summary>
        public static bool item_details(ListView listViewItems)
        {
            string name = listViewItems.SelectedItems[0].Text;
            // A missing icon value becomes an empty string, which is then passed to the edit
            // dialog.
            object icon = read_registry_value($"Directory\\Background\\shell\\{name}", "icon");
            string icon_path = "";
            if (icon != null)
                icon_path = icon.ToString();
            object path_orig = read_registry_value($"Directory\\Background\\shell\\{name}\\command", "");
            if (path_orig != null)
            {
                string path_arguments = path_orig.ToString();
                // In the quoted shape, the last quote closes the target path.
                int path_file_end = path_arguments.LastIndexOf("\"", StringComparison.Ordinal);
                string arguments = "";
                // The arguments start two characters after the closing quote, skipping the quote
                // and the space. For "\"C:\a.exe\" -x" the quote is at 9, the arguments are "-x"
                // from index 11, and the path is Substring(1, 8), "C:\a.exe".
                if (path_file_end != -1 && path_arguments.Length >= path_file_end + 2)
                    arguments = path_arguments.Substring(path_file_end + 2);
                char[] delimiters =
                {
                    ','
                };
                string[] parts = path_arguments.Split(delimiters, 2);
                string path = path_arguments;
                // In the explorer form, the text after the first comma is the target, commas and
                // all. The quoted form is never split.
                if (parts.Length > 1 && !path_arguments.StartsWith("\""))
                    path = parts[1];
                else if (path_file_end != -1)
                    path = path_arguments.Substring(1, path_file_end - 1);
                // Any arguments, or an existing file, open the file editor. Otherwise an existing
                // directory opens the folder editor, and if neither exists the method returns
                // false.
                if (arguments != "" || File.Exists(path))
                {
                    EditFileDialog edit_file_dialog = new EditFileDialog(name, path, arguments, icon_path);
                    var result = edit_file_dialog.ShowDialog();
                    // A form shown with ShowDialog is not disposed when it closes, so it is
                    // disposed here once its result has been read.
                    edit_file_dialog.Dispose();
                    if (result == DialogResult.OK)
                    {
                        listview_items_generator(listViewItems);
                        return true;
                    }
                }
                else if (Directory.Exists(path))
                {
                    EditFolderDialog edit_folder_dialog = new EditFolderDialog(name, path, icon_path);
                    var result = edit_folder_dialog.ShowDialog();
                    edit_folder_dialog.Dispose();
                    if (result == DialogResult.OK)
                    {
                        listview_items_generator(listViewItems);
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// For a value starting with ".", returns the class name stored as the default value of
        /// that extension's key, or the extension itself if there is none. The key is only opened
        /// for reading, so this call writes nothing.
        /// </summary>
        public static string generate_fileExtName(string fileExt)
        {
            string fileExtName = fileExt;
            // If the default value of the ".txt" key is "txtfile", the method returns "txtfile".
            // Input without a leading dot is returned unchanged.
            if (fileExt.StartsWith("."))
            {
                using (RegistryKey extKey = Registry.ClassesRoot.OpenSubKey(fileExt))
                    if (extKey != null && extKey.GetValue(null) != null)
                        fileExtName = extKey.GetValue(null).ToString();
            }
            else
            {
                fileExtName = fileExt;
            }

            return fileExtName;
        }

        /// <summary>
        /// All inputs are trimmed, and both name and path must be non-empty. An existing name is
        /// refused, unless an edit (overwrite) keeps its own name, in any case. With overwrite and a
        /// changed name, the old key is deleted before the new one is written.
        /// </summary>
        public static void add_item(string name, string path, string icon = "", string arguments = "",
            string type = "folder", bool overwrite = false, string previousName = null)
        {
            name = name.Trim();
            arguments = arguments.Trim();
            icon = icon.Trim();
            path = path.Trim();
            if (!string.IsNullOrEmpty(name) && !string.IsNullOrEmpty(path))
            {
                OperatingSystem os = Environment.OSVersion;
                // The case-insensitive match lets an edit keep its own name, for example renaming
                // "Tools" to "tools", even though that key already exists.
                if ((overwrite && string.Equals(previousName, name, StringComparison.OrdinalIgnoreCase)) ||
                    !registry_exist_check($"Directory\\Background\\shell\\{name}"))
                {
                    // This comparison is case-sensitive, so a rename that only changes case also
                    // deletes the old key before the entry is written again.
                    if (overwrite && (previousName != name))
                    {
                        registry_key_delete($"Directory\\Background\\shell\\{previousName}");
                    }

                    // An icon value is written only when the major version is 6. Minor 0 only
                    // creates the key, minor 1 writes an icon, and every other version writes just
                    // the command.
                    switch (os.Version.Major)
                    {
                        case 6:
                            switch (os.Version.Minor)
                            {
                                case 0:
                                    registry_key_writer($"Directory\\Background\\shell\\{name}");
                                    break;
                                case 1:
                                    // With no icon given, a folder gets shell32.dll,4, which is
                                    // also the marker that listview_items_generator reads as a
                                    // folder. A file gets the DefaultIcon of its extension's
                                    // class, or the file itself when there is none, and always the
                                    // file itself for ".exe". For "notes.txt", ".txt" is resolved
                                    // to its class and the lookup reads that class's DefaultIcon
                                    // default value.
                                    if (icon == "")
                                    {
                                        if (type == "folder")
                                        {
                                            registry_value_writer($"Directory\\Background\\shell\\{name}",
                                                "%SystemRoot%\\System32\\shell32.dll,4", "icon");
                                            break;
                                        }

                                        string extension = Path.GetExtension(path);
                                        string defaultIcon = "";
                                        if (extension != ".exe")
                                        {
                                            string fileExtName = generate_fileExtName(extension);
                                            using (RegistryKey icon_key =
                                                Registry.ClassesRoot.OpenSubKey(fileExtName + "\\DefaultIcon"))
                                                if (icon_key != null)
                                                    defaultIcon = Convert.ToString(icon_key.GetValue(null));
                                        }

                                        registry_value_writer($"Directory\\Background\\shell\\{name}",
                                            defaultIcon != "" ? defaultIcon : path, "icon");
                                        break;
                                    }


                                    // An icon the user supplied is stored exactly as given, after
                                    // trimming.
                                    registry_value_writer($"Directory\\Background\\shell\\{name}", icon, "icon");
                                    break;
                            }

                            break;
                    }

                    // "D:\Docs" with no arguments becomes "explorer /root,D:\Docs". "C:\a.exe"
                    // with "-x" becomes "\"C:\a.exe\" -x". item_details relies on these two shapes
                    // to split the command back apart.
                    if (arguments == "")
                        path = "explorer /root," + path;
                    else
                    {
                        path = "\"" + path + "\" " + arguments;
                    }

                    registry_value_writer($"Directory\\Background\\shell\\{name}\\command", path, null);
                }
                else
                {
                    // For a duplicate name, the user is warned and nothing is written or deleted.
                    MessageBox.Show(Resources.Helpermethods_same_name_already_exist,
                        Resources.Helpermethods_Item_with_this_name_exist,
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);

                    return;
                }
            }
            else
            {
                // If the name or path is empty after trimming, the user is warned and nothing is
                // written.
                MessageBox.Show($"You must browse for {type} you want to add and it is required to give a name to it.", $"name or {type} location missing",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }


        /// <summary>
        /// Rebuilds the list from scratch by clearing the items and filling a new ImageList whose
        /// keys are the subkey names. Only keys that have a command subkey and a command value are
        /// listed.
        /// </summary>
        public static void listview_items_generator(ListView listviewItems)
        {
            listviewItems.Items.Clear();

            ImageList images = new ImageList();

            string[] subkeys = get_subkeys("Directory\\Background\\shell");
            if (subkeys != null)
                foreach (string subkey in subkeys)
                {
                    // These entry names are never listed, so they cannot be edited or deleted from
                    // the list.
                    if (subkey != "cmd" && subkey != "System Configuration Utility" && subkey != "ControlPanel" &&
                        subkey != "God Mode" &&
                        subkey != "Problem Steps Recorder")
                    {
                        string[] commandSubkey = get_subkeys($"Directory\\Background\\shell\\{subkey}");

                        if (commandSubkey != null)
                            if (commandSubkey.Contains("command"))
                            {
                                object path_orig =
                                    read_registry_value($"Directory\\Background\\shell\\{subkey}\\command", "");

                                object icon_path = read_registry_value($"Directory\\Background\\shell\\{subkey}",
                                    "icon");


                                if (path_orig != null)
                                {
                                    string icon_p = "";
                                    string path_original = path_orig.ToString();
                                    if (icon_path != null) icon_p = icon_path.ToString();
                                    // The folder marker gets the folder image. An icon value
                                    // naming an existing file gets that file's associated icon.
                                    // Otherwise, an explorer-shape command whose target is an
                                    // existing file uses that file's icon, and any other command
                                    // gets the warning image. An explorer-shape target that is not
                                    // an existing file, such as a folder, gets no image.
                                    if (icon_p != "%SystemRoot%\\System32\\shell32.dll,4")
                                    {
                                        if (File.Exists(icon_p))
                                        {
                                            using (Icon icon = Icon.ExtractAssociatedIcon(icon_p))
                                                images.Images.Add(subkey, icon);
                                        }
                                        else
                                        {
                                            if (path_original.Contains("explorer /root,"))
                                            {
                                                char[] delimiters =
                                                {
                                                    ','
                                                };
                                                // Splitting into at most two parts at the first
                                                // comma keeps any commas in the target, the same way
                                                // item_details reads it.
                                                path_original = path_original.Split(delimiters, 2)[1];
                                                if (File.Exists(path_original))
                                                {
                                                    using (Icon icon = Icon.ExtractAssociatedIcon(path_original))
                                                        images.Images.Add(subkey, icon);
                                                }
                                            }
                                            else
                                                images.Images.Add(subkey, Resources.warning_16);
                                        }
                                    }
                                    else
                                    {
                                        images.Images.Add(subkey, Resources.folder);
                                    }


                                    // The same ImageList is assigned again on each pass, so the
                                    // list always uses the one built in this call.
                                    images.ColorDepth = ColorDepth.Depth32Bit;
                                    listviewItems.LargeImageList = images;
                                    listviewItems.SmallImageList = images;

                                    ListViewItem itm = new ListViewItem(subkey);
                                    // Using the subkey as the image key ties each item to the
                                    // image added under its own name.
                                    itm.ImageKey = subkey;
                                    listviewItems.Items.Add(itm);
                                }
                            }
                    }
                }
        }


        /// <summary>
        /// Removes the entry by deleting its key under the same shell path that the other methods
        /// use.
        /// </summary>
        public static void delete_item(string name)
        {
            registry_key_delete($"Directory\\Background\\shell\\{name}");
        }
    }
}
