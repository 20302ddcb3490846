/*
 * Drives the shortcut editor through the same calls its main form makes, then checks the registry
 * entries under the class root's Directory\Background\shell and the rows the list view shows. The
 * constructor makes sure the shell key exists and writes an empty notes.txt in a temp folder.
 * Dispose deletes every subkey of shell and the folder, so each test starts from an empty list.
 * Submit shows a real dialog, fills its controls and clicks a button from the Shown event, so
 * ShowDialog returns without a user. MessageBoxes.Close does the same for message boxes the code
 * raises.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CME_Part2;
using Microsoft.Win32;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The right click shortcuts editor's jobs, called as Form1 calls them: Helpermethods for the
    /// list and the changes, FileDialog and OptionsDialog filled in and confirmed as a user would.
    /// Mono keeps key names in lower case, so the names are lower case too.
    /// </summary>
    public class RightClickShortcutsTests : IDisposable
    {
        private const string Shell = @"Directory\Background\shell";
        private readonly ListView listViewItems = new ListView();
        private readonly string folder = Path.Combine(Path.GetTempPath(), "cme2-tests");
        private readonly string file;

        /// <summary>
        /// xUnit builds a new instance for every test, so this setup and Dispose bracket each test.
        /// </summary>
        public RightClickShortcutsTests()
        {
            Registry.ClassesRoot.CreateSubKey(Shell);
            Directory.CreateDirectory(folder);
            file = Path.Combine(folder, "notes.txt");
            File.WriteAllText(file, "");
        }

        public void Dispose()
        {
            // Deletes each shortcut key with its command subkey but leaves shell itself for the
            // next test's constructor.
            foreach (var name in Registry.ClassesRoot.OpenSubKey(Shell).GetSubKeyNames())
                Registry.ClassesRoot.DeleteSubKeyTree(Shell + "\\" + name);
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// Shows a dialog; once it is up, sets its named controls and clicks the named button.
        /// </summary>
        private static DialogResult Submit(Form dialog, string button, Action<Func<string, Control>> fill)
        {
            // Find searches nested containers too. Single throws if a name is missing or repeated,
            // so a renamed control fails the test instead of being skipped.
            Func<string, Control> control = name => dialog.Controls.Find(name, true).Single();
            // Shown fires after the dialog's own load code, so the test's values are not
            // overwritten before the click.
            dialog.Shown += (sender, e) =>
            {
                fill(control);
                ((Button)control(button)).PerformClick();
            };
            // A modal form is hidden, not disposed, when it closes, so the using disposes it after
            // ShowDialog returns.
            using (dialog)
                return dialog.ShowDialog();
        }

        private static string Command(string name)
        {
            // Reads the unnamed default value of the shortcut's command subkey, which holds its
            // command line.
            return (string)Registry.ClassesRoot.OpenSubKey(Shell + "\\" + name + @"\command").GetValue("");
        }

        private string[] Rows()
        {
            // Rebuilds the rows from the registry on each call, so repeated calls show the current
            // state rather than piling up.
            Helpermethods.listview_items_generator(listViewItems);
            return listViewItems.Items.Cast<ListViewItem>().Select(item => item.Text).ToArray();
        }

        private void AddFileAndFolder()
        {
            // The expected command is the quoted path followed by the arguments, for example
            // "…\cme2-tests\notes.txt" -x.
            Submit(new CME_Part2.FileDialog(), "buttonAddFile", control =>
            {
                control("textBoxName").Text = "notes";
                control("textBoxPath").Text = file;
                control("textBoxArguments").Text = "-x";
            });
            // name_extractor turns this temp folder's path into the name cme2-tests that the
            // assertions expect.
            Helpermethods.add_item(Helpermethods.name_extractor(folder), folder);
        }

        [Fact]
        public void AddedFileAndFolderShortcutsAreListedWithTheirCommands()
        {
            AddFileAndFolder();

            Assert.Equal(new[] { "notes", "cme2-tests" }, Rows());
            Assert.Equal("\"" + file + "\" -x", Command("notes"));
            // Folder commands put the path unquoted after the comma.
            Assert.Equal("explorer /root," + folder, Command("cme2-tests"));
        }

        [Fact]
        public void TheListLeavesOutBuiltInNamesAndKeysWithoutACommand()
        {
            // cmd has a command but is left out as a built-in name. nocommand has no command
            // subkey. Neither becomes a row.
            Registry.ClassesRoot.CreateSubKey(Shell + @"\cmd\command").SetValue("", "cmd.exe");
            Registry.ClassesRoot.CreateSubKey(Shell + @"\nocommand").SetValue("MUIVerb", "no command");
            Helpermethods.add_item("docs", folder);

            Assert.Equal(new[] { "docs" }, Rows());
        }

        [Fact]
        public void AddItemRefusesAnEmptyOrTakenName()
        {
            AddFileAndFolder();

            // A blank name raises one message box, whose caption is not checked. A taken name
            // raises the name-exists caption.
            Assert.Single(MessageBoxes.Close(() => Helpermethods.add_item(" ", folder)));
            Assert.Equal(new[] { CME_Part2.Properties.Resources.Helpermethods_Item_with_this_name_exist },
                MessageBoxes.Close(() => Helpermethods.add_item("notes", folder)));

            // The refused adds change neither the rows nor the existing notes command.
            Assert.Equal(new[] { "notes", "cme2-tests" }, Rows());
            Assert.Equal("\"" + file + "\" -x", Command("notes"));

            // A file that is not there is refused, and the dialog does not answer OK.
            var result = DialogResult.None;
            Assert.Equal(new[] { CME_Part2.Properties.Resources.EditFileDialog_File_not_found },
                MessageBoxes.Close(() => result = Submit(new CME_Part2.FileDialog(), "buttonAddFile", control =>
                {
                    control("textBoxName").Text = "missing";
                    control("textBoxPath").Text = Path.Combine(folder, "missing.txt");
                })));
            Assert.NotEqual(DialogResult.OK, result);
        }

        [Fact]
        public void EditingUnderANewNameReplacesTheShortcut()
        {
            AddFileAndFolder();

            // The trailing arguments mark an edit of the key cme2-tests. The shortcut is written
            // under docs and the old key is removed.
            Helpermethods.add_item("docs", folder, "", "", "folder", true, "cme2-tests");

            Assert.Equal(new[] { "notes", "docs" }, Rows());
            Assert.Equal("explorer /root," + folder, Command("docs"));
            Assert.Null(Registry.ClassesRoot.OpenSubKey(Shell + @"\cme2-tests"));

            // A new name that another shortcut has is refused, and that shortcut is kept.
            Assert.Equal(new[] { CME_Part2.Properties.Resources.Helpermethods_Item_with_this_name_exist },
                MessageBoxes.Close(() => Helpermethods.add_item("notes", folder, "", "", "folder", true, "docs")));
            Assert.Equal("\"" + file + "\" -x", Command("notes"));
            Assert.Equal(new[] { "notes", "docs" }, Rows());

            // Edit opens the folder dialog on the whole path, comma and all.
            var commas = Directory.CreateDirectory(Path.Combine(folder, "a,b")).FullName;
            // The command becomes "explorer /root,…\a,b". item_details must take everything after
            // the first comma, not just up to the next one.
            Helpermethods.add_item("commas", commas);
            Rows();
            listViewItems.CreateControl();
            listViewItems.Items.Cast<ListViewItem>().Single(item => item.Text == "commas").Selected = true;
            string shownPath = null;
            // item_details opens the edit dialog modally. This timer ticks inside that modal loop,
            // reads the path box and closes the dialog.
            using (var timer = new Timer { Interval = 50 })
            {
                timer.Tick += (sender, e) =>
                {
                    foreach (var dialog in Application.OpenForms.OfType<EditFolderDialog>().ToList())
                    {
                        shownPath = dialog.Controls.Find("textBoxPath", true).Single().Text;
                        dialog.Close();
                    }
                };
                timer.Start();
                Helpermethods.item_details(listViewItems);
            }
            Assert.Equal(commas, shownPath);
        }

        [Fact]
        public void DeleteItemRemovesTheShortcut()
        {
            AddFileAndFolder();

            Helpermethods.delete_item("notes");

            Assert.Equal(new[] { "cme2-tests" }, Rows());
            Assert.Null(Registry.ClassesRoot.OpenSubKey(Shell + @"\notes"));
        }

        [Fact]
        public void OptionsOnWritesTheScriptAndAddToKeysAndOffRemovesThem()
        {
            // The fixed place where the options dialog writes its script, under the common program
            // files folder.
            var script = Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles) +
                         @"\ZalroVia\Right Click Shortcuts Creator\AddToRightClickScript.vbs";

            // Turning the option on writes the script and an Add To Right Click verb for folders
            // and for all files.
            Submit(new OptionsDialog(), "buttonOK", control => ((CheckBox)control("checkBoxRightClick")).Checked = true);

            // The two arguments are the clicked path and the Folder or File word that each verb
            // passes.
            Assert.Contains("WScript.Arguments.Count = 2", File.ReadAllText(script));
            Assert.Equal("wscript \"" + script + "\" \"%1\" \"Folder\"",
                Registry.ClassesRoot.OpenSubKey(@"Directory\shell\Add To Right Click\command").GetValue(""));
            Assert.Equal("wscript \"" + script + "\" \"%1\" \"File\"",
                Registry.ClassesRoot.OpenSubKey(@"*\shell\Add To Right Click\command").GetValue(""));

            var shownChecked = false;
            // Reopening the dialog must show the option still on.
            Submit(new OptionsDialog(), "buttonOK", control => shownChecked = ((CheckBox)control("checkBoxRightClick")).Checked);
            Assert.True(shownChecked);
            // Turning it off removes the script and both verb keys.
            Submit(new OptionsDialog(), "buttonOK", control => ((CheckBox)control("checkBoxRightClick")).Checked = false);

            Assert.False(File.Exists(script));
            Assert.Null(Registry.ClassesRoot.OpenSubKey(@"Directory\shell\Add To Right Click"));
            Assert.Null(Registry.ClassesRoot.OpenSubKey(@"*\shell\Add To Right Click"));
        }
    }
}
