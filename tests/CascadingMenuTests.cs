/*
 * Exercises CME_Part1's CascadingMenu and Helpermethods against the registry and a temporary
 * folder, checking both the list views and the keys written under the shell and CommandStore
 * paths. xUnit builds a new instance for each test, so the constructor's keys, folder and empty
 * notes.txt are fresh each time. Dispose clears every subkey under both paths and deletes the
 * folder. Select mirrors a click in the main form and returns the CascadingMenu at the selected
 * row's index. Refusals are checked through MessageBoxes.Close, whose result the tests compare
 * with the resource strings for the expected message.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CME_Part1;
using Microsoft.Win32;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The cascading menu editor's jobs, called as Form1 calls them: CascadingMenu for the changes
    /// and Helpermethods for the two lists. Mono keeps key names in lower case, so the names are
    /// lower case too.
    /// </summary>
    public class CascadingMenuTests : IDisposable
    {
        /// <summary>
        /// Each item gets a key here, named item.menu, with a command subkey that holds its command
        /// line.
        /// </summary>
        private const string CommandStore = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\CommandStore\shell";
        /// <summary>
        /// Each menu is a key here carrying MUIVerb, SubCommands and Icon.
        /// </summary>
        private const string Shell = @"Directory\Background\shell";
        /// <summary>
        /// Only when this key exists does CreateMenu write the Add To script and keys; the first
        /// two tests check both its absence and its presence.
        /// </summary>
        private const string FlagKey = @"SOFTWARE\ZalroVia\Cascading Menu Creator\Enable";
        /// <summary>
        /// The icon a folder item is expected to get; it is also passed explicitly when editing a
        /// folder item.
        /// </summary>
        private const string FolderIcon = @"%SystemRoot%\System32\shell32.dll,4";
        private readonly ListView listViewMenus = new ListView();
        private readonly ListView listViewItems = new ListView();
        /// <summary>
        /// Its last path part, cme1-tests, becomes the folder item's name through NameExtractor.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "cme1-tests");
        private readonly string file;

        public CascadingMenuTests()
        {
            // Windows always has these keys; a fresh Mono registry does not.
            Registry.LocalMachine.CreateSubKey(CommandStore);
            Registry.ClassesRoot.CreateSubKey(Shell);
            Directory.CreateDirectory(folder);
            file = Path.Combine(folder, "notes.txt");
            File.WriteAllText(file, "");
            // Mono keeps a ListView's selection only once its handle exists.
            listViewMenus.CreateControl();
        }

        public void Dispose()
        {
            // Only the subkeys are removed, so the parent keys stay in place for the next test.
            foreach (var name in Registry.ClassesRoot.OpenSubKey(Shell).GetSubKeyNames())
                Registry.ClassesRoot.DeleteSubKeyTree(Shell + "\\" + name);
            foreach (var name in Registry.LocalMachine.OpenSubKey(CommandStore).GetSubKeyNames())
                Registry.LocalMachine.DeleteSubKeyTree(CommandStore + "\\" + name);
            // The recursive delete also removes the a,b folder that one test creates inside it.
            Directory.Delete(folder, true);
        }

        /// <summary>Rebuilds the menu list and selects a menu, as a click in Form1 does.</summary>
        private CascadingMenu Select(string name)
        {
            Helpermethods.ListviewMenusGenerator(listViewMenus, listViewItems);
            // Single throws when the name is missing or listed twice, failing the test rather than
            // selecting the wrong row.
            var row = listViewMenus.Items.Cast<ListViewItem>().Single(item => item.Text == name);
            row.Selected = true;
            Helpermethods.ListviewItemsGenerator(listViewMenus, listViewItems);
            // Relies on the menu list being built in the same order as
            // CascadingMenu.CascadingMenus.
            return CascadingMenu.CascadingMenus[row.Index];
        }

        private static string[] Rows(ListView listView)
        {
            return listView.Items.Cast<ListViewItem>().Select(item => item.Text).ToArray();
        }

        /// <summary>
        /// Creates menu tools with a file item notes carrying the argument -x and a folder item
        /// named after the temp folder. It then selects tools again, so the returned menu is looked
        /// up after both additions.
        /// </summary>
        private CascadingMenu MenuWithFileAndFolder()
        {
            CascadingMenu.CreateMenu("tools");
            var menu = Select("tools");
            menu.AddItem("notes", file, "", "-x", "file");
            menu.AddItem(Helpermethods.NameExtractor(folder), folder);
            return Select("tools");
        }

        [Fact]
        public void CreateMenuAddsAListedCascadingMenu()
        {
            CascadingMenu.CreateMenu("tools");
            Helpermethods.ListviewMenusGenerator(listViewMenus, listViewItems);

            Assert.Equal(new[] { "tools" }, Rows(listViewMenus));
            var key = Registry.ClassesRoot.OpenSubKey(Shell + @"\tools");
            Assert.Equal("tools", key.GetValue("MUIVerb"));
            // An empty SubCommands marks a menu with no items yet; once items exist it lists their
            // key names, each ending in a semicolon.
            Assert.Equal("", key.GetValue("SubCommands"));
            Assert.Equal(@"%SystemRoot%\System32\shell32.dll,46", key.GetValue("Icon"));
            // With no flag key, creating a menu leaves no Add To key.
            Assert.Null(Registry.ClassesRoot.OpenSubKey(@"Directory\shell\Add To tools"));
        }

        [Fact]
        public void WithTheFlagKeyCreateMenuWritesTheScriptAndBothAddToKeys()
        {
            Registry.LocalMachine.CreateSubKey(FlagKey);
            var script = Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles) +
                         @"\ZalroVia\Right Click Shortcuts Creator\AddToCascadingMenu.vbs";
            try
            {
                CascadingMenu.CreateMenu("tools");

                Assert.Contains("WScript.Arguments.Count = 3", File.ReadAllText(script));
                // For menu tools the folder command reads wscript "<script>" "%1" "tools"
                // "Folder", and the file command ends in "File" instead.
                Assert.Equal("wscript \"" + script + "\" \"%1\" \"tools\" \"Folder\"",
                    Registry.ClassesRoot.OpenSubKey(@"Directory\shell\Add To tools\command").GetValue(""));
                Assert.Equal("wscript \"" + script + "\" \"%1\" \"tools\" \"File\"",
                    Registry.ClassesRoot.OpenSubKey(@"*\shell\Add To tools\command").GetValue(""));
            }
            finally
            {
                // Removes everything the flag made CreateMenu write, since Dispose clears only the
                // shell and CommandStore subkeys.
                Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\ZalroVia");
                Registry.ClassesRoot.DeleteSubKeyTree(@"Directory\shell\Add To tools");
                Registry.ClassesRoot.DeleteSubKeyTree(@"*\shell\Add To tools");
                File.Delete(script);
            }
        }

        [Fact]
        public void CreateMenuRefusesAnEmptyOrTakenName()
        {
            CascadingMenu.CreateMenu("tools");

            // An empty name must raise exactly one box. All spaces gives the empty-name message,
            // so names are trimmed before the checks, and " tools " clashes with tools.
            Assert.Single(MessageBoxes.Close(() => CascadingMenu.CreateMenu("")));
            Assert.Equal(new[] { CME_Part1.Properties.Resources.CascadingMenu_CreateMenu_Empty_name },
                MessageBoxes.Close(() => CascadingMenu.CreateMenu("   ")));
            Assert.Equal(new[] { CME_Part1.Properties.Resources.CascadingMenu_CreateMenu_same_name_exist },
                MessageBoxes.Close(() => CascadingMenu.CreateMenu("tools")));
            Assert.Equal(new[] { CME_Part1.Properties.Resources.CascadingMenu_CreateMenu_same_name_exist },
                MessageBoxes.Close(() => CascadingMenu.CreateMenu(" tools ")));
            Helpermethods.ListviewMenusGenerator(listViewMenus, listViewItems);
            // None of the refused calls added a menu.
            Assert.Equal(new[] { "tools" }, Rows(listViewMenus));
        }

        [Fact]
        public void AddItemStoresFileAndFolderItemsThatReadBack()
        {
            var menu = MenuWithFileAndFolder();

            Assert.Equal(new[] { "notes", "cme1-tests" }, Rows(listViewItems));
            var items = menu.GetItemsOfMenu();
            // An item's key name is its name, a dot, and the menu name.
            Assert.Equal(new[] { "notes.tools", "cme1-tests.tools" }, items.Select(item => item.KeyName));
            Assert.Equal(file, items[0].Location);
            Assert.Equal("-x", items[0].Arguments);
            // The type passed as file reads back as File.
            Assert.Equal("File", items[0].Type);
            Assert.Equal(folder, items[1].Location);
            Assert.Equal("", items[1].Arguments);
            Assert.Equal("Folder", items[1].Type);
            Assert.Equal(FolderIcon, items[1].Icon);
            // A folder item's command is explorer /root, followed directly by the folder path.
            Assert.Equal("explorer /root," + folder,
                Registry.LocalMachine.OpenSubKey(CommandStore + @"\cme1-tests.tools\command").GetValue(""));
            // Looking up the file's class for its icon writes nothing.
            Assert.Null(Registry.ClassesRoot.OpenSubKey(".txt"));

            // A comma in the path or the arguments stays where it is.
            var commas = Directory.CreateDirectory(Path.Combine(folder, "a,b")).FullName;
            menu.AddItem("commas", commas);
            menu.AddItem("arguments", file, "", "-x,y", "file");
            items = menu.GetItemsOfMenu();
            // Items read back in the order they were added, so the two new ones sit at indexes 2
            // and 3.
            Assert.Equal(commas, items[2].Location);
            Assert.Equal("Folder", items[2].Type);
            Assert.Equal(file, items[3].Location);
            Assert.Equal("-x,y", items[3].Arguments);
        }

        [Fact]
        public void AddItemRefusesAMissingNameATakenNameAndASeventeenthItem()
        {
            var menu = MenuWithFileAndFolder();

            // A missing name must raise one box, whatever its text.
            Assert.Single(MessageBoxes.Close(() => menu.AddItem("", folder)));
            Assert.Equal(new[] { CME_Part1.Properties.Resources.CascadingMenu_CreateMenu_same_name_exist },
                MessageBoxes.Close(() => menu.AddItem("notes", folder)));
            // Name clashes ignore case, so Notes collides with notes.
            Assert.Equal(new[] { CME_Part1.Properties.Resources.CascadingMenu_CreateMenu_same_name_exist },
                MessageBoxes.Close(() => menu.AddItem("Notes", folder)));
            // item3 to item16 add 14 more items, bringing the menu to 16, the most it accepts;
            // item17 would be the seventeenth.
            for (var i = 3; i <= 16; i++)
                menu.AddItem("item" + i, folder);
            Assert.Equal(new[] { CME_Part1.Properties.Resources.CascadingMenu_AddItem_Items_count_exceeds },
                MessageBoxes.Close(() => menu.AddItem("item17", folder)));

            Assert.Equal(16, menu.GetItemsOfMenu().Length);
            // A refused item leaves no key behind.
            Assert.Null(Registry.LocalMachine.OpenSubKey(CommandStore + @"\item17.tools"));
        }

        [Fact]
        public void EditingAnItemUnderANewNameReplacesIt()
        {
            var menu = MenuWithFileAndFolder();

            // The trailing true and the old name cme1-tests make this an edit: the item is renamed
            // docs and keeps its place at index 1.
            menu.AddItem("docs", folder, FolderIcon, "", "folder", true, "cme1-tests");
            Select("tools");

            Assert.Equal(new[] { "notes", "docs" }, Rows(listViewItems));
            Assert.Equal(folder, menu.Menuitems[1].Location);
            // The old item's key is gone rather than left beside the new one.
            Assert.Null(Registry.LocalMachine.OpenSubKey(CommandStore + @"\cme1-tests.tools"));

            // A new name that another item has is refused, and that item keeps its target.
            Assert.Equal(new[] { CME_Part1.Properties.Resources.CascadingMenu_CreateMenu_same_name_exist },
                MessageBoxes.Close(() => menu.AddItem("notes", folder, FolderIcon, "", "folder", true, "docs")));
            Assert.Equal(new[] { "notes", "docs" }, Rows(listViewItems));
            // notes still points at the text file after the refused rename.
            Assert.Equal(file, Select("tools").Menuitems[0].Location);
        }

        [Fact]
        public void DeleteItemRemovesItFromTheMenuAndTheCommandStore()
        {
            var menu = MenuWithFileAndFolder();

            // DeleteItem takes the item object, found here by its Name.
            menu.DeleteItem(menu.Menuitems.First(item => item.Name == "notes"));
            Select("tools");

            Assert.Equal(new[] { "cme1-tests" }, Rows(listViewItems));
            // SubCommands now names only the remaining key, with its trailing semicolon.
            Assert.Equal("cme1-tests.tools;", Registry.ClassesRoot.OpenSubKey(Shell + @"\tools").GetValue("SubCommands"));
            Assert.Null(Registry.LocalMachine.OpenSubKey(CommandStore + @"\notes.tools"));
        }

        [Fact]
        public void EditMenuRenamesTheMenuWithItsItemsOrChangesOnlyTheIcon()
        {
            var menu = MenuWithFileAndFolder();

            // Renaming moves the items with the menu. Their key names now end in .kit, their
            // arguments survive, and the old .tools keys are gone.
            menu.EditMenu("kit");
            Helpermethods.ListviewMenusGenerator(listViewMenus, listViewItems);
            Assert.Equal(new[] { "kit" }, Rows(listViewMenus));
            var kit = Select("kit");
            Assert.Equal(new[] { "notes", "cme1-tests" }, Rows(listViewItems));
            Assert.Equal(new[] { "notes.kit", "cme1-tests.kit" }, kit.Menuitems.Select(item => item.KeyName));
            Assert.Equal("-x", kit.Menuitems[0].Arguments);
            Assert.Null(Registry.LocalMachine.OpenSubKey(CommandStore + @"\notes.tools"));

            // Passing the same name together with an icon path only changes the icon; the two
            // items remain.
            kit.EditMenu("kit", file);
            Assert.Equal(file, Select("kit").Icon);
            Assert.Equal(2, Rows(listViewItems).Length);

            // A name that differs only in case or outer spaces names the same key: only the icon changes.
            Select("kit").EditMenu(" Kit ", FolderIcon);
            Assert.Equal(FolderIcon, Select("kit").Icon);
            Assert.Equal(2, Rows(listViewItems).Length);

            // A taken name is refused: both menus keep their items.
            CascadingMenu.CreateMenu("other");
            // Renaming to another menu's name is refused with the same-name message.
            Assert.Equal(new[] { CME_Part1.Properties.Resources.CascadingMenu_CreateMenu_same_name_exist },
                MessageBoxes.Close(() => Select("kit").EditMenu("other")));
            Assert.Equal(2, Select("kit").Menuitems.Length);
            // other still has an empty SubCommands, so none of kit's items moved into it.
            Assert.Equal("", Registry.ClassesRoot.OpenSubKey(Shell + @"\other").GetValue("SubCommands"));
        }

        [Fact]
        public void DeleteMenuRemovesTheMenuItsItemsAndItsAddToKeys()
        {
            var menu = MenuWithFileAndFolder();
            // The Add To keys are made by hand, since no flag key exists here, to check that
            // DeleteMenu removes them.
            Registry.ClassesRoot.CreateSubKey(@"Directory\shell\Add To tools\command");
            Registry.ClassesRoot.CreateSubKey(@"*\shell\Add To tools\command");

            menu.DeleteMenu();
            Helpermethods.ListviewMenusGenerator(listViewMenus, listViewItems);

            Assert.Empty(Rows(listViewMenus));
            // Deleting the menu removes the CommandStore keys of all its items.
            Assert.Empty(Registry.LocalMachine.OpenSubKey(CommandStore).GetSubKeyNames());
            Assert.Null(Registry.ClassesRoot.OpenSubKey(@"Directory\shell\Add To tools"));
            Assert.Null(Registry.ClassesRoot.OpenSubKey(@"*\shell\Add To tools"));
        }
    }
}
