/*
 * Fills the main window's two list views from CascadingMenu data and opens edit dialogs for the
 * selected row. ListviewMenusGenerator lists the menus and clears the item list.
 * ListviewItemsGenerator lists the items of the selected menu. ItemDetails and MenuDetails open
 * the matching edit dialog and rebuild the lists when it closes with OK. Each of these uses a row
 * index of listViewMenus as the index into CascadingMenu.CascadingMenus. NameExtractor and
 * GenerateFileExtName turn paths and extensions into display names.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Security.Principal;
using System.Windows.Forms;
using Microsoft.Win32;

namespace CME_Part1
{
    internal class Helpermethods
    {
        /// <summary>
        ///     Extracts the file name from the given file path
        /// </summary>
        /// <param name="path"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public static string NameExtractor(string path, string type = "folder")
        {
            // For files, both the directory and the extension are dropped, e.g. C:\a\b.txt gives
            // b.
            if (type == "file")
            {
                return Path.GetFileNameWithoutExtension(path);
            }

            // Other types split on both the directory and volume separators, drop empty pieces and
            // take the last one. On Windows, C:\Users\Docs\ gives Docs and C:\ gives C. An empty
            // path leaves no pieces, and Last throws InvalidOperationException.
            return path.Split(new[] {Path.DirectorySeparatorChar, Path.VolumeSeparatorChar},
                StringSplitOptions.RemoveEmptyEntries).Last();
        }

        /// <summary>
        ///     Get a displayable File Extension Name
        /// </summary>
        /// <param name="fileExt"></param>
        /// <returns></returns>
        public static string GenerateFileExtName(string fileExt)
        {
            var resultName = fileExt;
            // Only text starting with a dot is looked up. The default value of the
            // HKEY_CLASSES_ROOT key for the extension replaces it, e.g. .txt may give txtfile. A
            // missing key or default value returns the extension unchanged.
            if (fileExt.StartsWith("."))
            {
                // Opened read-only, so the lookup writes nothing and needs no write rights.
                using (var key = Registry.ClassesRoot.OpenSubKey(fileExt))
                {
                    if (key != null && key.GetValue(null) != null)
                    {
                        resultName = key.GetValue(null).ToString();
                    }
                }

                return resultName;
            }

            return fileExt;
        }

        public static void ListviewItemsGenerator(ListView listViewMenus, ListView listViewItems)
        {
            // If we selected a menu on the left, we generate the list of its elements
            if (listViewMenus.SelectedItems.Count > 0)
            {
                // The selected row's index picks the menu, so no selection leaves the item list as
                // it was.
                var items = CascadingMenu.CascadingMenus[listViewMenus.SelectedItems[0].Index].GetItemsOfMenu();
                listViewItems.Items.Clear();
                // A new ImageList is built on each call and replaces the previous one on the list
                // view.
                var images = new ImageList();
                foreach (var item in items)
                {
                    if (item != null)
                    {
                        // Only this exact shell32 entry gets the built-in folder image. Other
                        // icons use the icon file, then the file at the item's location, and
                        // otherwise the warning image.
                        if (item.Icon != @"%SystemRoot%\System32\shell32.dll,4")
                        {
                            if (File.Exists(item.Icon))
                            {
                                using (var icon = Icon.ExtractAssociatedIcon(item.Icon))
                                    images.Images.Add(item.Name, icon);
                            }
                            else if (File.Exists(item.Location))
                            {
                                using (var icon = Icon.ExtractAssociatedIcon(item.Location))
                                    images.Images.Add(item.Name, icon);
                            }
                            else
                            {
                                images.Images.Add(item.Name, Properties.Resources.warning_16);
                            }
                        }
                        else
                        {
                            images.Images.Add(item.Name, Properties.Resources.folder);
                        }

                        // Both image lists are set to the same ImageList on every pass; ImageKey
                        // links each row to the image added under the item's name.
                        images.ColorDepth = ColorDepth.Depth32Bit;
                        listViewItems.LargeImageList = images;
                        listViewItems.SmallImageList = images;
                        var newItem = new ListViewItem(item.Name) {ImageKey = item.Name};
                        listViewItems.Items.Add(newItem);
                    }
                }
            }
        }

        /// <summary>
        ///     Generates the list of registered cascading menu on the left
        /// </summary>
        /// <param name="listViewMenus"></param>
        /// <param name="listViewItems"></param>
        public static void ListviewMenusGenerator(ListView listViewMenus, ListView listViewItems)
        {
            listViewMenus.Items.Clear();
            var images = new ImageList();
            foreach (var menu in CascadingMenu.GetMenus())
            {
                if (menu != null)
                {
                    // Any menu icon containing .dll gets the folders image without a file check.
                    // Other icons use the file's associated icon if the file exists, otherwise the
                    // warning image.
                    if (!menu.Icon.Contains(".dll"))
                    {
                        if (File.Exists(menu.Icon))
                        {
                            using (var icon = Icon.ExtractAssociatedIcon(menu.Icon))
                                images.Images.Add(menu.Name, icon);
                        }
                        else
                        {
                            images.Images.Add(menu.Name, Properties.Resources.warning_16);
                        }
                    }
                    else
                    {
                        images.Images.Add(menu.Name, Properties.Resources.folders);
                    }

                    images.ColorDepth = ColorDepth.Depth32Bit;
                    listViewMenus.LargeImageList = images;
                    listViewMenus.SmallImageList = images;
                    var item = new ListViewItem(menu.Name) {ImageKey = menu.Name};
                    listViewMenus.Items.Add(item);
                }
            }

            // The rebuilt menu list has no selection, so the item list is emptied to match.
            listViewItems.Items.Clear();
        }

        /// <summary>
        /// Needs a selected row in both lists, or SelectedItems[0] throws. Returns true only when
        /// an edit dialog closes with OK.
        /// </summary>
        public static bool ItemDetails(ListView listViewMenus, ListView listViewItems)
        {
            // We get the name of the selected item, and search for its matching cascading menu item
            var selectedName = listViewItems.SelectedItems[0].Text;
            foreach (var item in
                CascadingMenu.CascadingMenus[listViewMenus.SelectedItems[0].Index].Menuitems)
            {
                // Every item with the selected name is tried. If a dialog is cancelled, the loop
                // goes on to later items with the same name.
                if (item.Name == selectedName)
                {
                    // Type is compared case-sensitively with File and Folder; any other type opens
                    // no dialog.
                    if (item.Type == "File")
                    {
                        var editFileDialog = new EditFileDialog(listViewMenus.SelectedItems[0].Index, selectedName, item.Location,
                            item.Arguments, item.Icon);
                        var dlg = editFileDialog.ShowDialog();
                        // The result is already held in dlg, so the dialog can be disposed before
                        // it is checked.
                        editFileDialog.Dispose();
                        if (dlg == DialogResult.OK)
                        {
                            ListviewItemsGenerator(listViewMenus, listViewItems);
                            return true;
                        }
                    }
                    else if (item.Type == "Folder")
                    {
                        var editFolderDialog = new EditFolderDialog(listViewMenus.SelectedItems[0].Index, selectedName,
                            item.Location, item.Icon);
                        var dlg = editFolderDialog.ShowDialog();
                        editFolderDialog.Dispose();
                        if (dlg == DialogResult.OK)
                        {
                            ListviewItemsGenerator(listViewMenus, listViewItems);
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        ///     Opens an EditMenusDialog to edit the selected cascading menu information. Regenerate the lists on exit
        /// </summary>
        /// <param name="listViewMenus"></param>
        /// <param name="listViewItems"></param>
        /// <returns></returns>
        public static bool MenuDetails(ListView listViewMenus, ListView listViewItems)
        {
            // The current name comes from the row text and the icon from CascadingMenus at the
            // same index.
            var previousName = listViewMenus.SelectedItems[0].Text;
            var index = listViewMenus.SelectedItems[0].Index;
            var previousIcon = CascadingMenu.CascadingMenus[index].Icon;
            var editMenusDialog = new EditMenusDialog(index, previousName, previousIcon);
            var dlg = editMenusDialog.ShowDialog();
            editMenusDialog.Dispose();
            if (dlg == DialogResult.OK)
            {
                // Rebuilding the menu list clears its selection, so the items call that follows
                // finds no selected menu.
                ListviewMenusGenerator(listViewMenus, listViewItems);
                ListviewItemsGenerator(listViewMenus, listViewItems);
                return true;
            }
            return false;
        }
    }
}
