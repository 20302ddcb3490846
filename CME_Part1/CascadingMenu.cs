namespace CME_Part1
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using Microsoft.Win32;

    /// <summary>
    ///     This class contains all the methods required for read and write to cascading menu and performing
    ///     several operation on cascading menu.
    /// </summary>
    internal class CascadingMenu
    {
        //Create,delete,edit and preview cascading menu.
        #region "Methods related to Cascading menu"

        //Storing Details for menu :-
         #region "Menu Storage Properties"
        private string _name;
        ///unique name of cascading menu.
        public string Name
        {
            get
            {
                return _name;
            }

            set
            {
                // A null name throws here. The trimmed value is also what the registry path is
                // built from.
                _name = value.Trim();
            }
        }

        private string _cascadingMenuPath;

        // whether more items can be added to the menu.
        private bool _canAdd;

        /// <summary>
        ///     All Cascading Menus Found In The Registry
        /// </summary>
        public static CascadingMenu[] CascadingMenus;

        /// <summary>
        ///     Items Of The Menu
        /// </summary>
        public Items[] Menuitems;

        // path for cascading menu in registry.
        public string CascadingMenuPath
        {
            get
            {
                return _cascadingMenuPath;
            }

            set
            {
                _cascadingMenuPath = value;
            }
        }

        /// <summary>
        ///     Icon Location Of The MENU
        /// </summary>
        public string Icon { get; set; }

        /// <summary>
        /// Creates The Cascading Menu
        /// </summary>
        /// <param name="name"> Name Of The Cascading Menu </param>
        /// <param name="icon"> Icon For Cascading Menu </param>
        public CascadingMenu(string name, string icon)
        {
            Name = name;
            // The key is named after the trimmed name, so names that differ only in outer spaces
            // map to the same key.
            CascadingMenuPath = "Directory\\Background\\shell\\" + Name;
            Icon = icon;
        }
        #endregion

        /// <summary>
        ///     Returns The List Of Items Of The CascadingMenu 
        /// </summary>
        public Items[] GetItemsOfMenu()
        {
            //Reading The Items Of The Cascading Menu
            string SubCommands = RegistryIO.ReadRegistryValue(_cascadingMenuPath, "SubCommands").ToString();

            // Splitting The SubCommands To Individual Subcommands
            string[] separators = { ";" };
            // Every writer ends each key with ";", so the trailing empty entry is dropped here. An
            // empty SubCommands gives an empty item list.
            string[] splitted = SubCommands.Split(separators, StringSplitOptions.RemoveEmptyEntries);

            List<Items> tempItems = new List<Items>();

            foreach (string subCommand in splitted)
            {
                // Getting Information Of The SubCommand.
                Items items = new Items();
                items.KeyName = subCommand;
                // Item details live under the machine-wide CommandStore, keyed by the SubCommands
                // entry, not under the menu's own key.
                object tempName = RegistryIOLM.ReadRegistryValue("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Explorer\\CommandStore\\shell\\" + subCommand, "MUIVerb");
                if (tempName != null)
                {
                    items.Name = tempName.ToString();
                }

                object tempIcon = RegistryIOLM.ReadRegistryValue("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Explorer\\CommandStore\\shell\\" + subCommand, "Icon");
                if (tempIcon != null)
                {
                    items.Icon = tempIcon.ToString();
                }

                object tempCommand = RegistryIOLM.ReadRegistryValue("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Explorer\\CommandStore\\shell\\" + subCommand + "\\command", "");
                if (tempCommand != null)
                {
                    string command = tempCommand.ToString();
                    //Separate Location And Parameter
                    int lastIndex = command.LastIndexOf("\"", StringComparison.Ordinal);
                    items.Arguments = "";

                    // The stored command has one of two forms: `"path" arguments`, which AddItem
                    // writes when arguments are given, or `explorer /root,path`. Arguments start
                    // two characters after the last quote, skipping the quote and the space. For
                    // `"C:\a.exe" -x` the last quote is at index 9, so Arguments is "-x".
                    if (lastIndex != -1 && command.Length >= lastIndex + 2)
                    {
                        items.Arguments = command.Substring(lastIndex + 2);
                    }

                    //Extract The Location
                    // The explorer form is split at its first comma, so `explorer /root,C:\Docs`
                    // gives Location "C:\Docs" and a comma in the path stays in it. The quoted form
                    // is never split. These parsers and the two formats built in AddItem have to
                    // change together.
                    string[] commandParts = command.Split(new[] {','}, 2);

                    if (commandParts.Length > 1 && !command.StartsWith("\""))
                    {
                        items.Location = commandParts[1];
                    }
                    else
                    {
                        if (command.Length >= lastIndex + 1)
                            items.Location = command.Substring(1, lastIndex - 1);
                    }

                    //Confirm The Type
                    if (items.Arguments != "" || File.Exists(items.Location))
                    {
                        items.Type = "File";
                    }
                    else if (Directory.Exists(items.Location))
                    {
                        items.Type = "Folder";
                    }
                }

                //Adding Items To The List
                tempItems.Add(items);
            }

            // Apart from EditMenu's initializer, this is the only place that sets _canAdd. AddItem
            // therefore refuses a new item until the items have been read once. The limit is 16
            // items per menu.
            _canAdd = tempItems.Count() < 16;
            Menuitems = tempItems.ToArray();
            return Menuitems;
        }

        /// <summary>
        ///     Gets All Menus In The Registry
        /// </summary>
        public static CascadingMenu[] GetMenus()
        {
            List<CascadingMenu> tempMenus = new List<CascadingMenu>();

            if (RegistryIO.GetSubkeys("Directory\\Background\\shell") != null)
            {
                foreach (string programKey in RegistryIO.GetSubkeys("Directory\\Background\\shell"))
                {
                    // Only verbs that carry SubCommands and a non-empty Icon count as cascading
                    // menus. Other verbs under the same key are skipped.
                    if (RegistryIO.RegistryValueExist(("Directory\\Background\\shell\\" + programKey), "SubCommands"))
                    {
                        object tempIcon = RegistryIO.ReadRegistryValue(("Directory\\Background\\shell\\" + programKey), "Icon");
                        string tempIconString = "";
                        if (tempIcon != null)
                        {
                            tempIconString = tempIcon.ToString();
                        }

                        if (tempIconString != "")
                        {
                            tempMenus.Add(new CascadingMenu(programKey, tempIconString));
                        }
                    }
                }
            }

            // The static list is replaced on every call, so callers holding the old array keep
            // stale menus.
            CascadingMenus = tempMenus.ToArray();
            return CascadingMenus;
        }

        /// <summary>
        ///     Creates The CascadingMenu In The Registry.
        ///     Returns The Updated List Of Menus.
        /// </summary>
        public static CascadingMenu[] CreateMenu(string name = "", string icon = @"%SystemRoot%\System32\shell32.dll,46")
        {
            // The key is looked up under the trimmed name that it is created with. A blank name
            // would name the parent key itself, so it goes on to the empty name message.
            if (name.Trim() == "" || !RegistryIO.RegistryExistCheck(@"Directory\Background\shell\" + name.Trim()))
            {
                name = name.Trim();
                if (name != "")
                {
                    RegistryIO.RegistryKeyWriter("Directory\\Background\\shell\\" + name);
                    RegistryIO.RegistryValueWriter("Directory\\Background\\shell\\" + name, name, "MUIVerb");
                    // The empty SubCommands value marks the key as a cascading menu, and GetMenus
                    // looks for it.
                    RegistryIO.RegistryValueWriter("Directory\\Background\\shell\\" + name, "", "SubCommands");
                    RegistryIO.RegistryValueWriter("Directory\\Background\\shell\\" + name, icon, "Icon");

                    // The "Add To" entries and their script are written only when this
                    // machine-wide flag key exists.
                    if (RegistryIOLM.RegistryExistCheck(@"SOFTWARE\ZalroVia\Cascading Menu Creator\Enable"))
                    {
                        // The script goes under the common Program Files folder, shared by all
                        // users.
                        string commonProgramFiles = Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles);

                        //Creating Required Folder To Save AddToCascadingMenu.vbs File For Command Prompt Access
                        if (!Directory.Exists(commonProgramFiles + "\\ZalroVia\\Right Click Shortcuts Creator"))
                        {
                            Directory.CreateDirectory(commonProgramFiles + "\\ZalroVia\\Right Click Shortcuts Creator");
                        }

                        //Writing AddToCascadingMenu.vbs File
                        string VBSFilePath = commonProgramFiles + "\\ZalroVia\\Right Click Shortcuts Creator" + "\\AddToCascadingMenu.vbs";
                             
                        // The script is rewritten on every menu creation. All "Add To" entries
                        // point at this one file and pass the menu name as an argument.
                        StreamWriter VBSFileCreated = new StreamWriter(VBSFilePath, false);

                        VBSFileCreated.WriteLine("On Error Resume Next");
                        VBSFileCreated.WriteLine("Function RegistryRead(KeyName, ValueName)");
                        VBSFileCreated.WriteLine("Set WshShell = WScript.CreateObject(\"WScript.Shell\")");
                        VBSFileCreated.WriteLine("RegistryRead = WSHShell.RegRead(KeyName & \"\\\" & ValueName)");
                        VBSFileCreated.WriteLine("End Function");
                        VBSFileCreated.WriteLine("Sub RegistryWrite(KeyName, ValueName, ValueData)");
                        VBSFileCreated.WriteLine("Set WshShell = WScript.CreateObject(\"WScript.Shell\")");
                        VBSFileCreated.WriteLine("WshShell.RegWrite KeyName & \"\\\" & ValueName, ValueData, \"REG_SZ\"");
                        VBSFileCreated.WriteLine("End Sub");
                        VBSFileCreated.WriteLine("Function CommandLine(Number)");
                        VBSFileCreated.WriteLine("Set Arguments = WScript.Arguments");
                        VBSFileCreated.WriteLine("If Number <= Arguments.Count Then");
                        VBSFileCreated.WriteLine("CommandLine = Arguments(Number - 1)");
                        VBSFileCreated.WriteLine("Else");
                        VBSFileCreated.WriteLine("WScript.Quit(1)");
                        VBSFileCreated.WriteLine("End If");
                        VBSFileCreated.WriteLine("End Function");
                        // When Explorer calls it with three arguments, the script relaunches
                        // itself through "runas" with a fourth "noadmin" argument. Only that
                        // elevated run reaches the Else branch and writes under
                        // HKEY_LOCAL_MACHINE.
                        VBSFileCreated.WriteLine("If WScript.Arguments.Count = 3 Then");
                        VBSFileCreated.WriteLine("Set objShell = CreateObject(\"Shell.Application\")");
                        VBSFileCreated.WriteLine("objShell.ShellExecute \"wscript.exe\", Chr(34) & _");
                        VBSFileCreated.WriteLine("WScript.ScriptFullName & Chr(34) & \" \" & Chr(34) & CommandLine(1) &_");
                        VBSFileCreated.WriteLine("Chr(34) & \" \" & Chr(34) & CommandLine(2) & Chr(34) & \" \" & Chr(34) & CommandLine(3) & Chr(34) & \" \" & Chr(34)_");
                        VBSFileCreated.WriteLine("& \"noadmin\" & Chr(34), \"\", \"runas\", 1");
                        VBSFileCreated.WriteLine("Else");
                        VBSFileCreated.WriteLine("Dim pathArray,filePathArray,Commands");
                        VBSFileCreated.WriteLine("pathArray = Split(CommandLine(1), \"\\\", -1, 1)");
                        VBSFileCreated.WriteLine("FileName = pathArray(UBound(pathArray))");
                        VBSFileCreated.WriteLine("NewCommand = pathArray(UBound(pathArray))");
                        VBSFileCreated.WriteLine("If CommandLine(3) = \"File\" Then");
                        // For files the suggested name is the text before the first dot, so
                        // "report.v2.txt" suggests "report".
                        VBSFileCreated.WriteLine("filePathArray = Split(NewCommand, \".\", -1, 1)");
                        VBSFileCreated.WriteLine("NewCommand =  filePathArray(LBound(filePathArray))");
                        VBSFileCreated.WriteLine("End If");
                        VBSFileCreated.WriteLine("If CommandLine(3) = \"Folder\" Then");
                        VBSFileCreated.WriteLine("NewCommand = InputBox(\"Enter name of the folder\", , NewCommand)");
                        VBSFileCreated.WriteLine("Else");
                        VBSFileCreated.WriteLine("NewCommand = InputBox(\"Enter name of the file\", , NewCommand)");
                        VBSFileCreated.WriteLine("End If");
                        VBSFileCreated.WriteLine("If NewCommand = \"\" Then");
                        VBSFileCreated.WriteLine("WScript.Quit(1)");
                        VBSFileCreated.WriteLine("End If");
                        VBSFileCreated.WriteLine("NewCommand = Trim(NewCommand)");
                        // The key carries "." and the menu name, as AddItem's keys do, so that items
                        // of the same name in two menus keep apart in the machine-wide CommandStore.
                        VBSFileCreated.WriteLine("KeyName = NewCommand & \".\" & CommandLine(2)");
                        VBSFileCreated.WriteLine("SubCommands = RegistryRead(\"HKEY_CLASSES_ROOT\\Directory\\Background\\shell\\\" + CommandLine(2), \"SubCommands\")");
                        VBSFileCreated.WriteLine("Commands = Split(SubCommands, \";\", -1, 1)");
                        VBSFileCreated.WriteLine("For Each Command in Commands");
                        // Entries are compared exactly as stored in SubCommands, with the "." plus
                        // menu name suffix that both AddItem and this script give them.
                        VBSFileCreated.WriteLine("If Command = KeyName Then");
                        VBSFileCreated.WriteLine("Call MsgBox (\"Cascading menu item with same name already exist\", 0, \"File Already Exist\")");
                        VBSFileCreated.WriteLine("WScript.Quit(1)");
                        VBSFileCreated.WriteLine("End If");
                        VBSFileCreated.WriteLine("Next");
                        VBSFileCreated.WriteLine("Set FSO = CreateObject(\"Scripting.FileSystemObject\")");
                        VBSFileCreated.WriteLine("SubCommands = SubCommands & KeyName & \";\"");
                        VBSFileCreated.WriteLine("Call RegistryWrite(\"HKEY_CLASSES_ROOT\\Directory\\Background\\shell\\\"  + CommandLine(2), \"SubCommands\", SubCommands)");
                        VBSFileCreated.WriteLine("If CommandLine(3) = \"Folder\" Then");
                        VBSFileCreated.WriteLine("Icon = \"%SystemRoot%\\System32\\shell32.dll,4\"");
                        VBSFileCreated.WriteLine("Else");
                        VBSFileCreated.WriteLine("Dim iconPath");
                        VBSFileCreated.WriteLine("iconPath = CommandLine(1)");
                        VBSFileCreated.WriteLine("Dim ext");
                        VBSFileCreated.WriteLine("ext = \".\" & FSO.GetExtensionName(FileName)");
                        VBSFileCreated.WriteLine("Dim extName");
                        VBSFileCreated.WriteLine("If Not ext = \".exe\" Then");
                        VBSFileCreated.WriteLine("extName = RegistryRead(\"HKEY_CLASSES_ROOT\\\" & ext, \"\")");
                        VBSFileCreated.WriteLine("iconPath = RegistryRead(\"HKEY_CLASSES_ROOT\\\" & extName & \"\\DefaultIcon\", \"\")");
                        VBSFileCreated.WriteLine("End If");
                        VBSFileCreated.WriteLine("If Not iconPath = CommandLine(1) Then");
                        VBSFileCreated.WriteLine("Icon = iconPath");
                        VBSFileCreated.WriteLine("Else");
                        VBSFileCreated.WriteLine("Icon = CommandLine(1)");
                        VBSFileCreated.WriteLine("End If");
                        VBSFileCreated.WriteLine("End If");
                        VBSFileCreated.WriteLine("Path = \"explorer /root,\" & CommandLine(1)");
                        VBSFileCreated.WriteLine("Call RegistryWrite(\"HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Explorer\\CommandStore\\shell\\\" & KeyName, \"Icon\", Icon)");
                        VBSFileCreated.WriteLine("Call RegistryWrite(\"HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Explorer\\CommandStore\\shell\\\" & KeyName, \"MUIVerb\", NewCommand)");
                        VBSFileCreated.WriteLine("Call RegistryWrite(\"HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Explorer\\CommandStore\\shell\\\" & KeyName & \"\\command\", \"\", Path)");
                        VBSFileCreated.Write("End If");

                        VBSFileCreated.Close();

                        //Creating Registry Entries For AddToCascadingMenu.vbs /Folder
                        string tempAddToCascading = @"Directory\shell\Add To " + name + @"\command";
                        // Directory\shell puts the entry on folders and *\shell on every file
                        // type. %1 is the clicked path, and the last argument picks the script's
                        // Folder or File branch. A null value name writes the key's default value.
                        RegistryIO.RegistryValueWriter(tempAddToCascading, "wscript \"" + VBSFilePath + "\" \"%1\" \"" + name + "\" \"Folder\"", null);

                        tempAddToCascading = @"*\shell\Add To " + name + @"\command";
                        RegistryIO.RegistryValueWriter(tempAddToCascading, "wscript \"" + VBSFilePath + "\" \"%1\" \"" + name + "\" \"File\"", null);
                    }
                }
                else
                {
                    MessageBox.Show(
                        CME_Part1.Properties.Resources
                            .CascadingMenu_CreateMenu_1,
                        CME_Part1.Properties.Resources
                            .CascadingMenu_CreateMenu_Empty_name, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            else
            {
                MessageBox.Show(
                    CME_Part1.Properties.Resources
                        .CascadingMenu_CreateMenu_2,
                    CME_Part1.Properties.Resources
                        .CascadingMenu_CreateMenu_same_name_exist, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            return GetMenus();
        }

        /// <summary>
        ///     Deletes Cascading Menu
        /// </summary>
        public CascadingMenu[] DeleteMenu()
        {
            // Menuitems must already be filled by GetItemsOfMenu. The loop stops at the first null
            // entry.
            foreach (Items menuitem in Menuitems)
            {
                if (menuitem == null)
                {
                    break;
                }

                menuitem.Delete();
            }

            // Item entries live in CommandStore, apart from the menu key, so they are removed one
            // by one before the menu and both "Add To" keys.
            RegistryIO.RegistryKeyDelete("Directory\\Background\\shell\\" + Name);
            RegistryIO.RegistryKeyDelete(@"Directory\shell\Add To " + Name);
            RegistryIO.RegistryKeyDelete(@"*\shell\Add To " + Name);
            return GetMenus();
        }

        /// <summary>
        /// Adds An Item To Cascading Menu
        /// </summary>
        /// <param name="itemName"> Name of Menu </param>
        /// <param name="itemPath"> File Location Of The Item</param>
        /// <param name="arguments"> Command To Execute</param>
        /// <param name="type"> Type Of the Item File or Folder</param>
        /// <param name="overwrite"> Whether To Overwrite or Add</param>
        /// <param name="previousName"> Previous name to overwrite</param>
        /// <param name="iconPath"> Icon Path</param>
        /// <returns> List of Items</returns>
        public Items[] AddItem(string itemName, string itemPath, string iconPath = "", string arguments = "", string type = "folder", bool overwrite = false, string previousName = "")
        {
            //Validations
            // An edit adds no item, so only a new item is held to the limit.
            if (!_canAdd && !overwrite)
            {
                MessageBox.Show(CME_Part1.Properties.Resources.
                    AddItem_add_more_than_16_items_in_cascading_menu_, CME_Part1.Properties.Resources.
                    CascadingMenu_AddItem_Items_count_exceeds, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return Menuitems;
            }

            // The raw name is kept for the display name. The suffixed name below becomes the
            // CommandStore key.
            string tempItemName = itemName;

            //Trim
            itemName = itemName.Trim();
            itemPath = itemPath.Trim();
            arguments = arguments.Trim();
            iconPath = iconPath.Trim();

            //Add cascading menu name at the end to maintain unique shortcut name.
            itemName = itemName + "." + Name;

            if (!(String.IsNullOrWhiteSpace(tempItemName)) && !(String.IsNullOrEmpty(itemPath)))
            {
                //Trim
                arguments = arguments.Trim();

                //Getting Icon As Icon Not FileName
                if (iconPath == "" && type == "file")
                {
                    string extension = System.IO.Path.GetExtension(itemPath);
                    string tempIconPath = "";

                    // Executables supply their own icon. Other types take the DefaultIcon of their
                    // registered class and fall back to the item path when none is found.
                    if (extension != ".exe")
                    {
                        string extName = Helpermethods.GenerateFileExtName(extension);
                        using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(extName + "\\DefaultIcon"))
                        {
                            // A DefaultIcon key without a default value gives "", and so the item path.
                            if (key != null)
                            {
                                tempIconPath = Convert.ToString(key.GetValue(null));
                            }
                        }
                    }

                    iconPath = tempIconPath != "" ? tempIconPath : itemPath;
                }

                if (iconPath == "" && type == "folder")
                {
                    iconPath = @"%SystemRoot%\System32\shell32.dll,4";
                }

                //Generating Required FileName
                if (arguments == "")
                {
                    // Without arguments the target is opened through explorer /root, which
                    // GetItemsOfMenu later splits at the comma.
                    itemPath = "explorer /root," + itemPath;
                }
                else
                {
                    // With arguments the path is quoted, so GetItemsOfMenu can find where the path
                    // ends from the last quote.
                    itemPath = "\"" + itemPath + "\" " + arguments;
                }

                //Getting Current Menu Items if Overwrite Is False
                string newItemList = "";
                var keyValues = RegistryIOLM.GetSubkeys(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\CommandStore\shell");

                if (!overwrite)
                {
                    // The name is checked against every CommandStore key on the machine, not only
                    // this menu's items, ignoring case as key names do.
                    if (keyValues.Contains(itemName, StringComparer.OrdinalIgnoreCase))
                    {
                        MessageBox.Show(@"This " + type + @" name is already used for other file or folder in cascading menu. Name it differently.", CME_Part1.Properties.Resources.CascadingMenu_CreateMenu_same_name_exist, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return GetItemsOfMenu();
                    }

                    //Adding Existing Key Value To The New Subcommand
                    if (Menuitems != null)
                    {
                        // SubCommands is rebuilt from the in-memory Menuitems, so they must match
                        // the registry. A stale list would drop or restore items.
                        foreach (Items menuitem in Menuitems)
                        {
                            if (menuitem != null)
                            {
                                newItemList += menuitem.KeyName + ";";
                            }
                        }
                    }

                    newItemList += itemName + ";";

                    //Updating New SubCommand
                    RegistryIO.RegistryValueWriter(CascadingMenuPath, newItemList, "SubCommands");
                }
                else
                {
                    //Update Old Subcommand Registry By Removing Previous Item
                    if (tempItemName != previousName)
                    {
                        // A new name that another item's key already has is refused, as for a new
                        // item, rather than written over that item. A change of case or outer
                        // spaces only keeps the item's own key.
                        if (!string.Equals(tempItemName.Trim(), previousName.Trim(), StringComparison.OrdinalIgnoreCase) &&
                            keyValues.Contains(itemName, StringComparer.OrdinalIgnoreCase))
                        {
                            MessageBox.Show(@"This " + type + @" name is already used for other file or folder in cascading menu. Name it differently.", CME_Part1.Properties.Resources.CascadingMenu_CreateMenu_same_name_exist, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return GetItemsOfMenu();
                        }

                        // Only a renamed item needs its old entry removed. With the same name
                        // SubCommands is left alone and Items.Create writes over the same key.
                        // DeleteItem replaces Menuitems, but this loop keeps iterating the array
                        // it started with.
                        foreach (var menuitem in Menuitems)
                        {
                            if (menuitem.Name == previousName)
                            {
                                DeleteItem(menuitem);
                            }
                        }

                        //Setting New One In Subcommand Part
                        if (Menuitems != null)
                        {
                            // Menuitems now holds the list reloaded by DeleteItem, without the old
                            // item.
                            foreach (Items menuitem in Menuitems)
                            {
                                if (menuitem != null)
                                {
                                    newItemList += menuitem.KeyName + ";";
                                }
                            }
                        }

                        newItemList += itemName + ";";

                        //Updating New SubCommand
                        RegistryIO.RegistryValueWriter(CascadingMenuPath, newItemList, "SubCommands");
                    }
                }

                //Updating Details For New Item
                Items.Create(tempItemName, itemName, itemPath, iconPath);
                return GetItemsOfMenu();
            }

            MessageBox.Show(@"You must browse for " + type + " you want to add and it is required to give a name to it.",
                @"name or " + type + @" location missing", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return Menuitems;
        }

        /// <summary>
        /// Deletes An Item To Cascading Menu
        /// </summary>
        /// <param name="menuitem"> item to be deleted</param>
        /// <returns> The New Item List</returns>
        public Items[] DeleteItem(Items menuitem)
        {
            string itemlist = "";
            foreach (Items listedItem in Menuitems)
            {
                // Items are matched by key name, so only this item is dropped from SubCommands, even
                // where another item shows the same name.
                if (menuitem.KeyName != listedItem.KeyName)
                {
                    itemlist += listedItem.KeyName + ";";
                }
            }

            // SubCommands is rewritten before the item's own keys are removed, and the list is
            // then reloaded.
            RegistryIO.RegistryValueWriter(_cascadingMenuPath, itemlist, "SubCommands");
            menuitem.Delete();
            return GetItemsOfMenu();
        }

        /// <summary>
        /// Overwrites The Registry With New Values Of The Menu
        /// </summary>
        /// <param name="name"> name of new Menu</param>
        /// <param name="icon"> Icon Of New Menu </param>
        public void EditMenu(string name, string icon = @"%SystemRoot%\System32\shell32.dll,46")
        {
            // Key names ignore case and the name is trimmed, so a name that differs only in case or
            // outer spaces names this same key and is no rename.
            if (!string.Equals(name.Trim(), Name, StringComparison.OrdinalIgnoreCase))
            {
                // The new menu's items were never read, so _canAdd is set here by hand, or its
                // first AddItem would be refused. Each AddItem then reloads the items and resets
                // the flag.
                CascadingMenu newmenu = new CascadingMenu(name, icon) {_canAdd = true};
                // CreateMenu refuses a taken or empty name. Then nothing is copied into that key
                // and this menu is kept.
                bool refused = newmenu.Name == "" || RegistryIO.RegistryExistCheck(newmenu.CascadingMenuPath);
                CreateMenu(name, icon);
                if (refused)
                {
                    return;
                }

                if (Menuitems != null)
                {
                    foreach (Items menuitem in Menuitems)
                    {
                        if (menuitem != null)
                        {
                            newmenu.AddItem(menuitem.Name, menuitem.Location, menuitem.Icon,
                                            menuitem.Arguments, menuitem.Type, false);
                        }
                    }
                }

                // The old menu is deleted only after its items are copied. The copies carry the
                // new menu's suffix, so deleting the old keys leaves them intact.
                DeleteMenu();
            }
            else
            {
                // With an unchanged name, or one that differs only in case or outer spaces, only the
                // icon is rewritten.
                RegistryIO.RegistryValueWriter(@"Directory\Background\shell\" + Name, icon, "Icon");
            }
        }
        #endregion
        //Menu code ends here
    }
}
