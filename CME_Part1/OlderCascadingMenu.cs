/*
 * Manages Explorer cascading menus shown on a folder background. Each menu is a key under
 * Directory\Background\shell whose SubCommands value lists its items' key names, separated by
 * semicolons. Each item lives under the machine-wide CommandStore\shell key with an MUIVerb, an
 * Icon and a command. get_menus fills the static cascadingMenus array, which the UI helpers index
 * by row position. get_items_of_menu must run on a menu before its item methods, because it loads
 * menuitems and sets canAdd. add_item, delete_item and delete_menu rewrite SubCommands from
 * menuitems and return a freshly reloaded list, while create_menu can also write a script and
 * context commands that add items from Explorer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;
using System.Windows.Forms;
using System.IO;
using System.Security.Principal;

namespace CME_Part1
{
    /// <summary>
    /// Holds one menu's name, key path, icon and loaded items; the static array is shared by every
    /// instance and by the UI helpers.
    /// </summary>
    class cascadingMenu
    {
        private string name;
        private string cascadingMenuPath;
        private string icon;
        /// <summary>
        /// True while fewer than 16 items are loaded. It is set by get_items_of_menu, or directly
        /// by edit_menu for a menu it is filling.
        /// </summary>
        private bool canAdd;
        /// <summary>
        /// Filled by get_menus. helpermethods looks menus up here by their row index in the menu
        /// list, so it must be refreshed whenever that list is rebuilt.
        /// </summary>
        public static cascadingMenu[] cascadingMenus;
        /// <summary>
        /// Items as last loaded by get_items_of_menu. add_item and delete_item rebuild SubCommands
        /// from this array, so it must match the registry before they run.
        /// </summary>
        public items[] menuitems;

        public string Name
        {
            get { return name; }
            // Trimming here means the key path and every name comparison use the trimmed name.
            set { name = value.Trim(); }
        }

        public string CascadingMenuPath
        {
            get { return cascadingMenuPath; }
            set { cascadingMenuPath = value; }
        }
            

        public string Icon
        {
            get { return icon; }
            set { icon = value; }
        }

        /// <summary>
        /// The key path is built from the trimmed Name, so " Work " maps to
        /// Directory\Background\shell\Work.
        /// </summary>
        public cascadingMenu(string Name, string Icon)
        {
            this.Name = Name;
            CascadingMenuPath = "Directory\\Background\\shell\\" + this.Name;
            this.Icon = Icon;
        }

        /// <summary>
        /// Rebuilds menuitems from the registry. Each key name in SubCommands becomes an item whose
        /// name, icon and command come from its CommandStore key, and the command is parsed back
        /// into Location, Arguments and Type in the two forms add_item writes.
        /// </summary>
        public items[] get_items_of_menu()
        {
            // A value such as "Notes.Work;Tools.Work;" yields two key names. RemoveEmptyEntries
            // drops the empty piece after the trailing semicolon, and an empty value yields no
            // items.
            string subCommands = registryIO.read_registry_value(CascadingMenuPath, "SubCommands").ToString();
            string[] seperator = { ";" };
            string[] seperatedSubCommands = subCommands.Split(seperator, StringSplitOptions.RemoveEmptyEntries);
            List<items> menuitemsList = new List<items>();

            foreach (string itemName in seperatedSubCommands)
            {
                items menuitem = new items();
                menuitem.KeyName = itemName;
                // MUIVerb is the text shown in the menu; when it is missing, Name keeps its
                // default.
                Object ItemmenuName = registryIOLM.read_registry_value(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\CommandStore\shell\" + itemName, "MUIVerb");
                if (ItemmenuName != null)
                {
                    menuitem.Name = ItemmenuName.ToString();
                }
                Object ItemmenuIcon = registryIOLM.read_registry_value(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\CommandStore\shell\" + itemName, "Icon");
                if (ItemmenuIcon != null)
                {
                    menuitem.Icon = ItemmenuIcon.ToString();
                }
                // The command key is read without a value name, giving its default value, which is
                // the full command line.
                Object ItemmenuPath = registryIOLM.read_registry_value(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\CommandStore\shell\" + itemName + @"\command");
                string menupathString = "";
                if (ItemmenuPath != null)
                {
                    menupathString = ItemmenuPath.ToString();
                    // For "C:\a.exe" -x the last quote is at 9, so the arguments are
                    // Substring(11), giving -x.
                    int cutLocation = menupathString.LastIndexOf("\"");
                    // Set before the check so that an item with a command never keeps a null
                    // Arguments.
                    menuitem.Arguments = "";
                    // The guard needs room for the quote and the space after it. "C:\a.exe" alone
                    // has nothing after its last quote and keeps empty arguments.
                    if (cutLocation != -1 && menupathString.Length >= cutLocation + 2)
                    {
                        menuitem.Arguments = menupathString.Substring(cutLocation+2);
                    }
                    char[] seperator1 = { ',' };
                    // An explorer /root,<path> command splits at its first comma, so a comma in
                    // the path stays in it. A quoted command is never split.
                    string[] locSeperated = menupathString.Split(seperator1, 2);
                    if (locSeperated.Length>1 && !menupathString.StartsWith("\""))
                    {
                        menuitem.Location = locSeperated[1];
                    }
                    else
                    {
                        // For "C:\a.exe" -x the last quote is at 9, so Substring(1, 8) strips both
                        // quotes and leaves C:\a.exe.
                        menuitem.Location = menupathString.Substring(1, cutLocation - 1);
                    }
                    // Arguments imply a program, so such an item is a File even if its path no
                    // longer resolves. A target that is neither an existing file nor an existing
                    // folder leaves Type unset, and item_details then opens no dialog for it.
                    if ((menuitem.Arguments != "" || File.Exists(menuitem.Location)))
                    {
                        menuitem.Type = "File";
                    }
                    else if(Directory.Exists(menuitem.Location))
                    {
                        menuitem.Type = "Folder";
                    }
                }
                menuitemsList.Add(menuitem);
            }
            // With 15 items canAdd stays true, so one more may be added. At 16 it turns false, and
            // add_item refuses new items.
            if (menuitemsList.Count() < 16)
            {
                canAdd = true;
            }
            else
            {
                canAdd = false;
            }

            menuitems = menuitemsList.ToArray();
            
            
            return menuitems;
        }
        /// <summary>
        /// Rebuilds the static menu list from the subkeys of Directory\Background\shell. Only keys
        /// that have a SubCommands value and a non-empty Icon count as menus, so other shell verbs
        /// there are skipped.
        /// </summary>
        public static cascadingMenu[] get_menus()
        {
            List<cascadingMenu> menusList = new List<cascadingMenu>();
            // With a null subkey list the loop is skipped and the array is left empty.
            if (registryIO.get_subkeys(@"Directory\Background\shell") != null)
            { 
                foreach (string name in registryIO.get_subkeys(@"Directory\Background\shell"))
                {
                    if (registryIO.registry_value_exist(@"Directory\Background\shell\" + name, "SubCommands"))
                    {
                        Object iconOBJ = registryIO.read_registry_value(@"Directory\Background\shell\" + name, "Icon");
                        string icon = "";
                        if (iconOBJ != null)
                        {
                            icon = iconOBJ.ToString();
                        }
                        if (icon != "")
                        {
	                        menusList.Add(new cascadingMenu(name.ToString(), icon));
                        }
                    }
                }
            }
            // The array order is the subkey order, which listview_menus_generator keeps when it
            // adds one row per menu.
            cascadingMenus = menusList.ToArray();
            return cascadingMenus;
        }
        /// <summary>
        /// The existence check runs on the trimmed name that the key is created with. A blank name
        /// goes on to the empty name message. Returns the refreshed menu list whatever happens.
        /// </summary>
        public static cascadingMenu[] create_menu(string Name = "", string Icon = @"%SystemRoot%\System32\shell32.dll,46")
        {
            if (Name.Trim() == "" || !(registryIO.registry_exist_check(@"Directory\Background\shell\" + Name.Trim())))
            {
                Name = Name.Trim();
                if (Name != "")
                { 
                    registryIO.registry_key_writer(@"Directory\Background\shell\" + Name);
                    registryIO.registry_value_writer(@"Directory\Background\shell\" + Name, Name, "MUIVerb");
                    registryIO.registry_value_writer(@"Directory\Background\shell\" + Name, "", "SubCommands");
                    registryIO.registry_value_writer(@"Directory\Background\shell\" + Name, Icon, "Icon");
                    // The helper script and the Add To commands are written only when the Enable
                    // key exists under the program's branch of HKEY_LOCAL_MACHINE\SOFTWARE;
                    // without it, only the menu key is made.
                    if (registryIOLM.registry_exist_check(@"SOFTWARE\ZalroVia\Cascading Menu Creator\Enable"))
                    {
                        string vbsPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles);
                        if (!Directory.Exists(vbsPath + "\\ZalroVia\\Right Click Shortcuts Creator"))
                        {
                            Directory.CreateDirectory(vbsPath + "\\ZalroVia\\Right Click Shortcuts Creator");
                        }
                        vbsPath = vbsPath + "\\ZalroVia\\Right Click Shortcuts Creator\\AddToCascadingMenu.vbs";
                        // The script is opened with append off, so every created menu rewrites the
                        // same shared file. The script holds no menu name, which arrives as its
                        // second argument.
                        StreamWriter AddToCascadingMenuWriter = new StreamWriter(vbsPath, false);
                        // On Error Resume Next makes the script carry on past failed registry
                        // reads or writes instead of stopping.
                        AddToCascadingMenuWriter.WriteLine("On Error Resume Next");
                        AddToCascadingMenuWriter.WriteLine("Function RegistryRead(KeyName, ValueName)");
                        AddToCascadingMenuWriter.WriteLine("Set WshShell = WScript.CreateObject(\"WScript.Shell\")");
                        AddToCascadingMenuWriter.WriteLine("RegistryRead = WSHShell.RegRead(KeyName & \"\\\" & ValueName)");
                        AddToCascadingMenuWriter.WriteLine("End Function");
                        AddToCascadingMenuWriter.WriteLine("Sub RegistryWrite(KeyName, ValueName, ValueData)");
                        AddToCascadingMenuWriter.WriteLine("Set WshShell = WScript.CreateObject(\"WScript.Shell\")");
                        AddToCascadingMenuWriter.WriteLine("WshShell.RegWrite KeyName & \"\\\" & ValueName, ValueData, \"REG_SZ\"");
                        AddToCascadingMenuWriter.WriteLine("End Sub");

                        // CommandLine(n) returns argument n counting from 1, and it ends the
                        // script when fewer arguments were passed.
                        AddToCascadingMenuWriter.WriteLine("Function CommandLine(Number)");
                        AddToCascadingMenuWriter.WriteLine("Set Arguments = WScript.Arguments");
                        AddToCascadingMenuWriter.WriteLine("If Number <= Arguments.Count Then");
                        AddToCascadingMenuWriter.WriteLine("CommandLine = Arguments(Number - 1)");
                        AddToCascadingMenuWriter.WriteLine("Else");
                        AddToCascadingMenuWriter.WriteLine("WScript.Quit(1)");
                        AddToCascadingMenuWriter.WriteLine("End If");
                        AddToCascadingMenuWriter.WriteLine("End Function");
                        // Called from the context menu with a path, a menu name and a type, the
                        // script relaunches itself through ShellExecute with the runas verb and
                        // adds a fourth "noadmin" argument. That second run has four arguments,
                        // takes the Else branch and does the HKEY_LOCAL_MACHINE writes with the
                        // elevation runas asks for.
                        AddToCascadingMenuWriter.WriteLine("If WScript.Arguments.Count = 3 Then");
                        AddToCascadingMenuWriter.WriteLine("Set objShell = CreateObject(\"Shell.Application\")");
                        AddToCascadingMenuWriter.WriteLine("objShell.ShellExecute \"wscript.exe\", Chr(34) & _");
                        AddToCascadingMenuWriter.WriteLine("WScript.ScriptFullName & Chr(34) & \" \" & Chr(34) & CommandLine(1) &_");
                        AddToCascadingMenuWriter.WriteLine("Chr(34) & \" \" & Chr(34) & CommandLine(2) & Chr(34) & \" \" & Chr(34) & CommandLine(3) & Chr(34) & \" \" & Chr(34)_");
                        AddToCascadingMenuWriter.WriteLine("& \"noadmin\" & Chr(34), \"\", \"runas\", 1");
                        AddToCascadingMenuWriter.WriteLine("Else");
                        AddToCascadingMenuWriter.WriteLine("Dim pathArray,filePathArray,Commands");
                        // The default item name is the last path segment. For a file it is cut at
                        // the first dot, so C:\x\report.v2.txt offers "report".
                        AddToCascadingMenuWriter.WriteLine("pathArray = Split(CommandLine(1), \"\\\", -1, 1)");
                        AddToCascadingMenuWriter.WriteLine("FileName = pathArray(UBound(pathArray))");
                        AddToCascadingMenuWriter.WriteLine("NewCommand = pathArray(UBound(pathArray))");
                        AddToCascadingMenuWriter.WriteLine("If CommandLine(3) = \"File\" Then");
                        AddToCascadingMenuWriter.WriteLine("filePathArray = Split(NewCommand, \".\", -1, 1)");
                        AddToCascadingMenuWriter.WriteLine("NewCommand =  filePathArray(LBound(filePathArray))");
                        AddToCascadingMenuWriter.WriteLine("End If");
                        AddToCascadingMenuWriter.WriteLine("If CommandLine(3) = \"Folder\" Then");
                        AddToCascadingMenuWriter.WriteLine("NewCommand = InputBox(\"Enter name of the folder\", , NewCommand)");
                        AddToCascadingMenuWriter.WriteLine("Else");
                        AddToCascadingMenuWriter.WriteLine("NewCommand = InputBox(\"Enter name of the file\", , NewCommand)");
                        AddToCascadingMenuWriter.WriteLine("End If");
                        // An empty reply, which is also what Cancel returns, ends the script
                        // without writing anything.
                        AddToCascadingMenuWriter.WriteLine("If NewCommand = \"\" Then");
                        AddToCascadingMenuWriter.WriteLine("WScript.Quit(1)");
                        AddToCascadingMenuWriter.WriteLine("End If");
                        AddToCascadingMenuWriter.WriteLine("NewCommand = Trim(NewCommand)");
                        // The key carries "." and the menu name, as add_item's keys do, so that
                        // items of the same name in two menus keep apart in the CommandStore.
                        AddToCascadingMenuWriter.WriteLine("KeyName = NewCommand & \".\" & CommandLine(2)");
                        // Reads the menu's SubCommands and quits with a message if the new key
                        // name is already listed, so one menu cannot list the same key twice.
                        AddToCascadingMenuWriter.WriteLine("SubCommands = RegistryRead(\"HKEY_CLASSES_ROOT\\Directory\\Background\\shell\\\" + CommandLine(2), \"SubCommands\")");
                        AddToCascadingMenuWriter.WriteLine("Commands = Split(SubCommands, \";\", -1, 1)");
                        AddToCascadingMenuWriter.WriteLine("For Each Command in Commands");
                        AddToCascadingMenuWriter.WriteLine("If Command = KeyName Then");
                        AddToCascadingMenuWriter.WriteLine("Call MsgBox (\"Cascading menu item with same name already exist\", 0, \"File Already Exist\")");
                        AddToCascadingMenuWriter.WriteLine("WScript.Quit(1)");
                        AddToCascadingMenuWriter.WriteLine("End If");
                        AddToCascadingMenuWriter.WriteLine("Next");
                        AddToCascadingMenuWriter.WriteLine("Set FSO = CreateObject(\"Scripting.FileSystemObject\")");
                        // Appends KeyName followed by ";", the same format that
                        // get_items_of_menu splits on.
                        AddToCascadingMenuWriter.WriteLine("SubCommands = SubCommands & KeyName & \";\"");
                        AddToCascadingMenuWriter.WriteLine("Call RegistryWrite(\"HKEY_CLASSES_ROOT\\Directory\\Background\\shell\\\"  + CommandLine(2), \"SubCommands\", SubCommands)");
                        // Folders get the same shell32 icon value that add_item uses and that the
                        // item list shows with its built-in folder image. For files other than
                        // .exe, the icon comes from the DefaultIcon of the class named by the
                        // extension's default value; when that lookup gives nothing different, the
                        // file itself is the icon source.
                        AddToCascadingMenuWriter.WriteLine("If CommandLine(3) = \"Folder\" Then");
                        AddToCascadingMenuWriter.WriteLine("Icon = \"%SystemRoot%\\System32\\shell32.dll,4\"");
                        AddToCascadingMenuWriter.WriteLine("Else");
                        AddToCascadingMenuWriter.WriteLine("Dim iconPath");
                        AddToCascadingMenuWriter.WriteLine("iconPath = CommandLine(1)");
                        AddToCascadingMenuWriter.WriteLine("Dim ext");
                        AddToCascadingMenuWriter.WriteLine("ext = \".\" & FSO.GetExtensionName(FileName)");
                        AddToCascadingMenuWriter.WriteLine("Dim extName");
                        AddToCascadingMenuWriter.WriteLine("If Not ext = \".exe\" Then");
                        AddToCascadingMenuWriter.WriteLine("extName = RegistryRead(\"HKEY_CLASSES_ROOT\\\" & ext, \"\")");
                        AddToCascadingMenuWriter.WriteLine("iconPath = RegistryRead(\"HKEY_CLASSES_ROOT\\\" & extName & \"\\DefaultIcon\", \"\")");
                        AddToCascadingMenuWriter.WriteLine("End If");
                        AddToCascadingMenuWriter.WriteLine("If Not iconPath = CommandLine(1) Then");
                        AddToCascadingMenuWriter.WriteLine("Icon = iconPath");
                        AddToCascadingMenuWriter.WriteLine("Else");
                        AddToCascadingMenuWriter.WriteLine("Icon = CommandLine(1)");
                        AddToCascadingMenuWriter.WriteLine("End If");
                        AddToCascadingMenuWriter.WriteLine("End If");

                        // Items are stored in the explorer /root, form, which get_items_of_menu
                        // splits at the first comma to recover the path.
                        AddToCascadingMenuWriter.WriteLine("Path = \"explorer /root,\" & CommandLine(1)");
                        // These three writes create the CommandStore entry that get_items_of_menu
                        // reads back by KeyName.
                        AddToCascadingMenuWriter.WriteLine("Call RegistryWrite(\"HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Explorer\\CommandStore\\shell\\\" & KeyName, \"Icon\", Icon)");
                        AddToCascadingMenuWriter.WriteLine("Call RegistryWrite(\"HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Explorer\\CommandStore\\shell\\\" & KeyName, \"MUIVerb\", NewCommand)");
                        AddToCascadingMenuWriter.WriteLine("Call RegistryWrite(\"HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Explorer\\CommandStore\\shell\\\" & KeyName & \"\\command\", \"\", Path)");
                        // This End If closes the argument-count test opened at the top of the
                        // script.
                        AddToCascadingMenuWriter.Write("End If");

                        AddToCascadingMenuWriter.Close();
                        // With %1 as the clicked path, these commands pass the script the path,
                        // this menu's name and the type. delete_menu removes both Add To keys
                        // together with the menu.
                        registryIO.registry_value_writer(@"Directory\shell\Add To " + Name + @"\command", "wscript \"" + vbsPath + "\" \"%1\" \"" + Name + "\" \"Folder\"");
                        registryIO.registry_value_writer(@"*\shell\Add To " + Name + @"\command", "wscript \"" + vbsPath + "\" \"%1\" \"" + Name + "\" \"File\"");
                    }
                }
                else
                {
                    MessageBox.Show("Write a name for cascading menu before adding it.", "Empty name field", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            else
            {
                MessageBox.Show("Cascading Menu or shortcut with a same name exist. Try different name.", "Item with same name exist", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            return cascadingMenu.get_menus();
        }
        /// <summary>
        /// Each loaded item is deleted before the menu key, so menuitems must already be loaded.
        /// Afterwards the Add To keys are removed, and the static list is rebuilt and returned.
        /// </summary>
        public cascadingMenu[] delete_menu()
        {

            foreach (items menuitem in menuitems)
            {
                if (menuitem != null)
                    menuitem.delete();
                else
                    break;
            }
            registryIO.registry_key_delete(@"Directory\Background\shell\" + Name);
            registryIO.registry_key_delete(@"Directory\shell\Add To " + Name);
            registryIO.registry_key_delete(@"*\shell\Add To " + Name);
            return cascadingMenu.get_menus();
        }
        public items[] add_item(string itemName, string itemPath, string iconPath = "", string arguments = "", string type = "folder", bool overwrite = false, string previousName="")
        {
            // canAdd is only set by get_items_of_menu. On a fresh instance it is false, and a new
            // item is refused. An edit (overwrite) adds no item and is not held to the limit.
            if (canAdd || overwrite)
            {
                string originalName = itemName;
                itemName = itemName.Trim();
                itemPath = itemPath.Trim();
                arguments = arguments.Trim();
                iconPath = iconPath.Trim();
                // The key name joins the trimmed item name and the menu name, so " Notes " in menu
                // Work becomes Notes.Work. originalName keeps the untrimmed text and is what
                // items.create receives.
                itemName = itemName + "." + this.Name;
                // A name made only of spaces counts as empty.
                if (!String.IsNullOrWhiteSpace(originalName) && itemPath != "" && itemPath != null)
                {
                    arguments = arguments.Trim();
                    // For a file with no icon given, the icon comes from its extension's
                    // registered DefaultIcon. An .exe, or an extension with no DefaultIcon, uses
                    // the file itself.
                    if (iconPath == "" && type == "file")
                    {
                        String fileExt = Path.GetExtension(itemPath);
                        string ext = "";
                        if (fileExt != ".exe")
                        {
                            // generate_fileExtName turns an extension such as .txt into the class
                            // name stored as the default value of that extension's key, and that
                            // class's DefaultIcon is then read.
                            String fileExtName = helpermethods.generate_fileExtName(fileExt);
                            using (RegistryKey IconPath = Registry.ClassesRoot.OpenSubKey(fileExtName + @"\DefaultIcon", false))
                            {
                                if (IconPath != null)
                                {
                                    // With no extension-specific DefaultIcon, or one without a
                                    // default value, the file itself serves as the icon source.
                                    ext = Convert.ToString(IconPath.GetValue(null));
                                }
                            }
                        }
                        if (ext != "")
                        {
                            iconPath = ext;
                        }
                        else
                        {
                            iconPath = itemPath;
                        }
                    }
                    // A folder with no icon gets the shell32 value that listview_items_generator
                    // checks for to show its folder image.
                    if (iconPath == "" && type == "folder")
                    {
                        iconPath = @"%SystemRoot%\System32\shell32.dll,4";
                    }
                    // The command form decides how get_items_of_menu parses it back. C:\a.exe with
                    // -x is stored as "C:\a.exe" -x, while an item without arguments becomes
                    // explorer /root,C:\a.exe.
                    if (arguments == "")
                    {
                        itemPath = @"explorer /root," + itemPath;
                    }
                    else
                    {
                        itemPath = "\"" + itemPath + "\" " + arguments;
                    }
                    string subCommands = "";
                    // The CommandStore subkey names serve as the list of key names already taken.
                    var subkeys = registryIOLM.get_subkeys(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\CommandStore\shell");
                    if (!overwrite)
                    {
                        // This checks the CommandStore for the full key name, ignoring case as key
                        // names do, so a clash is reported only for keys in this same menu.
                        if (subkeys.Contains(itemName, StringComparer.OrdinalIgnoreCase))
                        {
                            MessageBox.Show("This " + type + " name is already used for other file or folder in cascading menu. Name it differently.", "Item with same name exist", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return get_items_of_menu();
                        }
                        // SubCommands is rebuilt from the loaded items with the new key last, so
                        // items appear in the order they were added.
                        if (menuitems != null)
                        {
                            foreach (items item in menuitems)
                            {
                                if (item != null)
                                {
                                    subCommands = subCommands + item.KeyName + ";";

                                }
                            }
                        }
                        subCommands = subCommands + itemName + ";";
                        registryIO.registry_value_writer(CascadingMenuPath, subCommands, "SubCommands");
                    }
                    else
                    {
                        // An edit that keeps the same name leaves SubCommands as it is, and only
                        // the CommandStore entry is rewritten below.
                        if (originalName != previousName)
                        {
                            // A new name that another item's key already has is refused rather
                            // than written over that item. A change of case or outer spaces only
                            // keeps the item's own key.
                            if (!string.Equals(originalName.Trim(), previousName.Trim(), StringComparison.OrdinalIgnoreCase) &&
                                subkeys.Contains(itemName, StringComparer.OrdinalIgnoreCase))
                            {
                                MessageBox.Show("This " + type + " name is already used for other file or folder in cascading menu. Name it differently.", "Item with same name exist", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                return get_items_of_menu();
                            }
                            // Every item showing previousName is deleted. foreach keeps the array
                            // it started with, so the loop finishes over the old items even though
                            // delete_item replaces menuitems. The loop below then reads the
                            // reloaded array, which no longer has the old key.
                            foreach (items item in menuitems)
                            {
                                if (item.Name == previousName)
                                {
                                    delete_item(item);
                                }
                            }
                            if (menuitems != null)
                            {
                                foreach (items item in menuitems)
                                {
                                    if (item != null)
                                    {
                                        subCommands = subCommands + item.KeyName + ";";

                                    }
                                }
                            }
                            // The renamed item is appended at the end, so a rename moves it to the
                            // bottom of the menu.
                            subCommands = subCommands + itemName + ";";
                            registryIO.registry_value_writer(CascadingMenuPath, subCommands, "SubCommands");
                        }
                    }
                    // Both the add path and the edit path reach this point and then reload, which
                    // also refreshes menuitems and canAdd.
                    items.create(originalName, itemName, itemPath, iconPath);
                    return get_items_of_menu();
                }
                else
                {
                    MessageBox.Show("You must browse for " + type + " you want to add and it is required to give a name to it.", "name or " + type + " location missing", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    // Nothing is written; the unchanged loaded list is returned.
                    return menuitems;
                }
            }
            else
            {
                MessageBox.Show("You can't add more than 16 items in one cascading menu.", "Items count exceeds", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return menuitems;
            }
        }
        /// <summary>
        /// Items are matched by key name, so only the given item is removed from SubCommands, even
        /// where another item shows the same Name.
        /// </summary>
        public items[] delete_item(items menuitem)
        {
            string subCommands = "";
            // Every other key is written back in its old order, and the removed entry is deleted
            // only after SubCommands no longer lists it.
            foreach (items item in menuitems)
            {
                if (menuitem.KeyName == item.KeyName)
                { }
                else
                    subCommands = subCommands + item.KeyName + ";";
            }
            registryIO.registry_value_writer(CascadingMenuPath, subCommands, "SubCommands");
            menuitem.delete();
            return get_items_of_menu();
        }
        /// <summary>
        /// A rename creates a new menu, copies each item into it, and then deletes this one.
        /// Keeping the same name, or one that differs only in case or outer spaces and so names the
        /// same key, only rewrites the icon. A taken or empty name is refused and keeps this menu.
        /// </summary>
        public void edit_menu(string name, string icon = @"%SystemRoot%\System32\shell32.dll,46")
        {
            if (!string.Equals(name.Trim(), Name, StringComparison.OrdinalIgnoreCase))
            {
                // The constructor trims the name, so newName's path is the key that create_menu
                // will make.
                cascadingMenu newName = new cascadingMenu(name, icon);
                // Set by hand because this instance never ran get_items_of_menu. Each add_item
                // call then reloads the item list and recomputes canAdd from the new menu's count.
                newName.canAdd = true;
                // The refusal test runs before create_menu, because afterwards the new key exists
                // and the check would always succeed. create_menu is still called so that it shows
                // its own warning.
                bool refused = newName.Name == "" || registryIO.registry_exist_check(newName.CascadingMenuPath);
                cascadingMenu.create_menu(name, icon);
                if (refused)
                {
                    return;
                }
                if (menuitems != null)
                {
                    foreach (items menuitem in menuitems)
                    {
                        if (menuitem != null)
                        {

                            // Each item is re-added by its shown name, so its key name is rebuilt
                            // with the new menu's name, and its location, icon, arguments and type
                            // are copied.
                            newName.add_item(menuitem.Name, menuitem.Location, menuitem.Icon, menuitem.Arguments, menuitem.Type);
                        }
                    }
                }
                // The old menu goes only after every item is copied. Its item keys end in the old
                // menu's name, so deleting them leaves the copies alone.
                this.delete_menu();
            }
            else
            {
                // Only the Icon value is rewritten; the name and the items stay as they are.
                registryIO.registry_value_writer(@"Directory\Background\shell\" + this.Name, icon, "Icon");
            }
        }

    }
}
