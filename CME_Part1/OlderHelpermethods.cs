/*
 * Connects the cascading menu model to two list views: one lists the menus from
 * cascadingMenu.get_menus, and the other lists the items of the selected menu, each with an icon
 * picked from its registry data. A menu row's index is used directly as an index into the static
 * cascadingMenu.cascadingMenus array, so the menu list must be rebuilt through
 * listview_menus_generator whenever menus change. The details methods open the matching edit
 * dialog for the selected row and refresh the lists when it is confirmed. Two further helpers
 * derive a display name from a path and resolve a file extension to its registered class name.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using System.IO;
using System.Drawing;

namespace CME_Part1
{
    class helpermethods
    {
        /// <summary>
        /// For a folder the name is the last non-empty segment after splitting on both separators,
        /// so C:\Users\Docs\ gives Docs and the drive root D:\ gives D.
        /// </summary>
        public static string name_extractor(string path, string type = "folder")
        {
            if (type == "file")
            {
                return Path.GetFileNameWithoutExtension(path);
            }
            else
            {
                return (path.Split(new[] { Path.DirectorySeparatorChar, Path.VolumeSeparatorChar }, StringSplitOptions.RemoveEmptyEntries)).Last();
            }
        }
        /// <summary>
        /// Returns the extension's registered class name when its key has a default value, and
        /// otherwise the input unchanged. Input without a leading dot is also returned unchanged.
        /// </summary>
        public static string generate_fileExtName(string fileExt)
        {
            string fileExtName = fileExt;
            if (fileExt.StartsWith("."))
            {

                // Opened read-only, so the lookup writes nothing and needs no write rights.
                using (RegistryKey fileExtKey = Registry.ClassesRoot.OpenSubKey(fileExt))
                {
                    if (fileExtKey != null && fileExtKey.GetValue(null) != null)
                    {
                        fileExtName = fileExtKey.GetValue(null).ToString();
                    }
                }
            }
            else
            {
                fileExtName = fileExt;
            }
            return fileExtName;
        }
        public static void listview_items_generator(ListView listView_menus, ListView listView_items)
        {
            // With no menu selected nothing changes, not even the item list.
            if (listView_menus.SelectedItems.Count > 0)
            {
                // Loading through get_items_of_menu also refreshes the menu's menuitems and
                // canAdd, which item_details and add_item rely on.
                items[] currentItems = cascadingMenu.cascadingMenus[listView_menus.SelectedItems[0].Index].get_items_of_menu();

                listView_items.Items.Clear();
                ImageList imageList = new ImageList();
                foreach (items itemItem in currentItems)
                {
                    if (itemItem != null)
                    {
                        // The icon is chosen in this order: the shell32 folder value gives the
                        // built-in folder image, then an existing icon file is used, then the
                        // item's own file. Anything else gets the warning image.
                        if (itemItem.Icon == @"%SystemRoot%\System32\shell32.dll,4")
                        {
                            Image incon = Properties.Resources.folder;
                            imageList.Images.Add(itemItem.Name, incon);
                        }
                        else if (File.Exists(itemItem.Icon))
                        {
                            using (Icon folderIcon = Icon.ExtractAssociatedIcon(itemItem.Icon))
                                imageList.Images.Add(itemItem.Name, folderIcon);
                        }
                        else if (File.Exists(itemItem.Location))
                        {
                            using (Icon folderIcon = Icon.ExtractAssociatedIcon(itemItem.Location))
                                imageList.Images.Add(itemItem.Name, folderIcon);
                        }
                        else
                        {
                            imageList.Images.Add(itemItem.Name, Properties.Resources.warning_16);
                        }
                        imageList.ColorDepth = ColorDepth.Depth32Bit;
                        listView_items.LargeImageList = imageList;
                        listView_items.SmallImageList = imageList;
                        ListViewItem listitem = new ListViewItem(itemItem.Name);
                        // Images are keyed by item name, so each row finds its icon by the same
                        // text it shows.
                        listitem.ImageKey = itemItem.Name;
                        listView_items.Items.Add(listitem);
                    }
                }
            }
        }
        public static void listview_menus_generator(ListView listView_menus, ListView listView_items)
        {
                // get_menus also refreshes the static array, so row indexes line up with
                // cascadingMenus after this call.
                listView_menus.Items.Clear();
                ImageList imageList1 = new ImageList();
                foreach (CME_Part1.cascadingMenu menu in CME_Part1.cascadingMenu.get_menus())
                {
                    if (menu != null)
                    {
                        // Any icon naming a .dll resource shows the shared folders image.
                        // ExtractAssociatedIcon is tried only on a plain path to an existing file.
                        if (!menu.Icon.Contains(".dll"))
                        {
                            if (File.Exists(menu.Icon))
                            {
                                using (Icon folderIcon = Icon.ExtractAssociatedIcon(menu.Icon))
                                    imageList1.Images.Add(menu.Name, folderIcon);
                            }
                            else
                            {
                                imageList1.Images.Add(menu.Name, Properties.Resources.warning_16);
                            }
                        }
                        else
                        {
                            Image icon = Properties.Resources.folders;
                            imageList1.Images.Add(menu.Name, icon);
                        }
                        imageList1.ColorDepth = ColorDepth.Depth32Bit;
                        listView_menus.LargeImageList = imageList1;
                        listView_menus.SmallImageList = imageList1;
                        ListViewItem listitem1 = new ListViewItem(menu.Name);
                        listitem1.ImageKey = menu.Name;
                        listView_menus.Items.Add(listitem1);
                    }
                }
                // The item list is emptied because it belonged to the previously selected menu,
                // whose row the rebuild has removed.
                listView_items.Items.Clear();
            
        }
        /// <summary>
        /// Needs a selected row in both lists. The item is found by its shown name in the menu's
        /// loaded menuitems, and only File and Folder items open a dialog. True means the dialog
        /// was confirmed and the item list was redrawn.
        /// </summary>
        public static bool item_details(ListView listView_menus, ListView listView_items)
        {
            string itemName = listView_items.SelectedItems[0].Text;
            items[] itemsList = cascadingMenu.cascadingMenus[listView_menus.SelectedItems[0].Index].menuitems;
            foreach (CME_Part1.items item in itemsList)
            {
                if (item.Name == itemName)
                {
                    if (item.Type == "File")
                    {
                        EditFileDialog Edit = new EditFileDialog(listView_menus.SelectedItems[0].Index, itemName, item.Location, item.Arguments, item.Icon);
                        DialogResult result = Edit.ShowDialog();
                        if (result == DialogResult.OK)
                        {
                            helpermethods.listview_items_generator(listView_menus, listView_items);
                            return true;
                        }
                    }
                    else if (item.Type == "Folder")
                    {
                        EditFolderDialog Edit = new EditFolderDialog(listView_menus.SelectedItems[0].Index, itemName, item.Location, item.Icon);
                        DialogResult result = Edit.ShowDialog();

                        // Check if the dialog's "OK" button was clicked.
                        if (result == DialogResult.OK)
                        {
                            helpermethods.listview_items_generator(listView_menus, listView_items);
                            return true;
                        }
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Opens the menu dialog with the row index into cascadingMenus and the menu's current
        /// icon. On OK both lists are rebuilt and true is returned.
        /// </summary>
        public static bool menu_details(ListView listView_menus, ListView listView_items)
        {
            string itemName = listView_menus.SelectedItems[0].Text;
            int index = listView_menus.SelectedItems[0].Index;
            string iconPath = cascadingMenu.cascadingMenus[index].Icon;
            EditMenusDialog Edit = new EditMenusDialog(index, itemName, iconPath);
            DialogResult result = Edit.ShowDialog();

            // Check if the dialog's "OK" button was clicked.
            if (result == DialogResult.OK)
            {
                helpermethods.listview_menus_generator(listView_menus, listView_items);
                helpermethods.listview_items_generator(listView_menus, listView_items);
                return true;
            }
            return false;
        }
    }
}
