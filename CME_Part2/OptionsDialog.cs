/*
 * Shows an options dialog that adds or removes an Explorer right-click entry named "Add To Right
 * Click". When OK is pressed with the box checked, it writes a VBScript under Common Program Files
 * and registers it under HKEY_CLASSES_ROOT for folders and for all files, passing the clicked path
 * and "Folder" or "File". When run, that script prompts for a name and stores a desktop-background
 * command that opens Explorer rooted at the clicked path. When the box is unchecked, OK deletes
 * the script and both registry keys, and on load the checkbox mirrors whether the folder key
 * exists.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace CME_Part2
{
    /// <summary>
    /// Options window of the application.
    /// </summary>
    public class OptionsDialog : Form
    {
        /// <summary>
        /// Its state when OK is pressed decides between installing and removing; the Load handler
        /// sets it from the registry.
        /// </summary>
        private CheckBox checkBoxRightClick;
        private Button buttonOK;
        private Button buttonCancel;
        private Label labelHeader;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Options window of the application.
        /// </summary>
        public OptionsDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Occurs when the Ok button is clicked.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            string commonFolder = Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles);
            // CreateDirectory also creates the missing "ZalroVia" parent folder.
            if (!Directory.Exists(commonFolder + @"\ZalroVia\Right Click Shortcuts Creator"))
                Directory.CreateDirectory(commonFolder + @"\ZalroVia\Right Click Shortcuts Creator");
            // The registered commands embed this exact path, so installing and removing must build
            // it the same way.
            string scriptPath = commonFolder + @"\ZalroVia\Right Click Shortcuts Creator\AddToRightClickScript.vbs";
            
            if (checkBoxRightClick.Checked)
            {
                //Right Click Inclusion
                var winVersion = Environment.OSVersion;
                // Passing false overwrites the file, so every OK with the box checked regenerates
                // the whole script.
                StreamWriter sw = new StreamWriter(scriptPath, false);
                // Script errors are skipped, so a failed registry read just leaves the variable
                // empty and execution continues.
                sw.WriteLine("On Error Resume Next");
                sw.WriteLine("Sub RegistryWrite(KeyName, ValueName, ValueData)");
                sw.WriteLine("Set WshShell = WScript.CreateObject(\"WScript.Shell\")");
                sw.WriteLine("WshShell.RegWrite KeyName & \"\\\" & ValueName, ValueData, \"REG_SZ\"");
                sw.WriteLine("End Sub");
                sw.WriteLine("Function RegistryRead(KeyName, ValueName)");
                sw.WriteLine("Set WshShell = WScript.CreateObject(\"WScript.Shell\")");
                sw.WriteLine("RegistryRead = WSHShell.RegRead(KeyName & \"\\\" & ValueName)");
                sw.WriteLine("End Function");
                // CommandLine is 1-based: CommandLine(2) reads Arguments(1), and asking past the
                // count ends the script with exit code 1.
                sw.WriteLine("Function CommandLine(Number)");
                sw.WriteLine("Set Arguments = WScript.Arguments");
                sw.WriteLine("If Number <= Arguments.Count Then");
                sw.WriteLine("CommandLine = Arguments(Number - 1)");
                sw.WriteLine("Else");
                sw.WriteLine("WScript.Quit(1)");
                sw.WriteLine("End If");
                sw.WriteLine("End Function");
                // Exactly two arguments marks the run started from Explorer, which relaunches the
                // script through "runas" with the same two arguments plus "noadmin"; the elevated
                // copy sees three arguments and takes the Else branch.
                sw.WriteLine("If WScript.Arguments.Count = 2 Then");
                sw.WriteLine("Set objShell = CreateObject(\"Shell.Application\")");
                sw.WriteLine("objShell.ShellExecute \"wscript.exe\", Chr(34) & _");
                sw.WriteLine("WScript.ScriptFullName & Chr(34) & \" \" & Chr(34) & CommandLine(1) &_");
                sw.WriteLine("Chr(34) & \" \" & Chr(34) & CommandLine(2) & Chr(34) & \" \" & Chr(34) & \"noadmin\" & Chr(34), \"\", \"runas\", 1");
                sw.WriteLine("Else");
                sw.WriteLine("Path = \"explorer /root,\" & CommandLine(1)");
                //Shortcut Name Selection
                sw.WriteLine("Dim pathArray,filePathArray");
                // The last backslash-separated part is the item name, e.g. C:\Tools\app.exe gives
                // app.exe.
                sw.WriteLine("pathArray = Split(CommandLine(1), \"\\\", -1, 1)");
                sw.WriteLine("FileName = pathArray(UBound(pathArray))");
                sw.WriteLine("NewCommand = pathArray(UBound(pathArray))");
                sw.WriteLine("If CommandLine(2) = \"File\" Then");
                // For files, only the text before the first dot is kept as the suggested name:
                // app.exe becomes app, and my.tool.exe becomes my.
                sw.WriteLine("filePathArray = Split(NewCommand, \".\", -1, 1)");
                sw.WriteLine("NewCommand =  filePathArray(LBound(filePathArray))");
                sw.WriteLine("End If");
                sw.WriteLine("If  CommandLine(2) = \"Folder\" Then");
                sw.WriteLine("NewCommand = InputBox(\"Enter name of the folder\", , NewCommand)");
                sw.WriteLine("Else");
                sw.WriteLine("NewCommand = InputBox(\"Enter name of the file\", , NewCommand)");
                sw.WriteLine("End If");
                // An empty name, including a cancelled InputBox, quits before anything is written
                // to the registry.
                sw.WriteLine("If NewCommand = \"\" Then");
                sw.WriteLine("WScript.Quit(1)");
                sw.WriteLine("End If");
                // The icon value is written only when the OS version is 6.1; on every other
                // version the command key gets no icon.
                if (winVersion.Version.Major == 6)
                {
                    if (winVersion.Version.Minor == 1) // Windows 7
                    {
                        sw.WriteLine("Set FSO = CreateObject(\"Scripting.FileSystemObject\")");
                        sw.WriteLine("If CommandLine(2) = \"Folder\" Then");
                        sw.WriteLine("Icon = \"%SystemRoot%\\System32\\shell32.dll,4\"");
                        sw.WriteLine("Else");
                        sw.WriteLine("Dim iconPath");
                        sw.WriteLine("iconPath = CommandLine(1)");
                        sw.WriteLine("Dim ext");
                        sw.WriteLine("ext = \".\" & FSO.GetExtensionName(FileName)");
                        sw.WriteLine("Dim extName");
                        // For non-.exe files, the icon is looked up through the extension's
                        // default value and then that class's DefaultIcon; an .exe keeps its own
                        // path as the icon.
                        sw.WriteLine("If Not ext = \".exe\" Then");
                        sw.WriteLine("extName = RegistryRead(\"HKEY_CLASSES_ROOT\\\" & ext, \"\")");
                        sw.WriteLine("iconPath = RegistryRead(\"HKEY_CLASSES_ROOT\\\" & extName & \"\\DefaultIcon\", \"\")");
                        sw.WriteLine("End If");
                        sw.WriteLine("If Not iconPath = CommandLine(1) Then");
                        sw.WriteLine("Icon = iconPath");
                        sw.WriteLine("Else");
                        sw.WriteLine("Icon = CommandLine(1)");
                        sw.WriteLine("End If");
                        sw.WriteLine("End If");
                        sw.WriteLine("Call RegistryWrite(\"HKEY_CLASSES_ROOT\\Directory\\Background\\shell\\\" & NewCommand, \"icon\", Icon)");
                    }
                }
                // Because the value name is empty, the joined path ends in a backslash, which
                // RegWrite treats as the key's default value.
                sw.WriteLine("Call RegistryWrite(\"HKEY_CLASSES_ROOT\\Directory\\Background\\shell\\\" & NewCommand & \"\\command\", \"\", Path)");
                // Write rather than WriteLine closes the outer If/Else and ends the file.
                sw.Write("End If");
                sw.Close();
                // With valueToSet left null, the command key's default value is set; %1 receives
                // the clicked item, and write failures are swallowed inside RegistryIO.
                RegistryIO.registry_value_writer(@"Directory\shell\Add To Right Click\command", "wscript \"" + scriptPath + "\" \"%1\" \"Folder\"");
                // The "*" class applies the entry to files of every type.
                RegistryIO.registry_value_writer(@"*\shell\Add To Right Click\command","wscript \"" + scriptPath + "\" \"%1\" \"File\"");
               
            }
            else
            {
                if (File.Exists(scriptPath))
                {
                    File.Delete(scriptPath);
                }
                // DeleteSubKeyTree removes the key together with its command subkey; it is skipped
                // when the key is absent.
                RegistryIO.registry_key_delete(@"Directory\shell\Add To Right Click");
                RegistryIO.registry_key_delete(@"*\shell\Add To Right Click");
            }
        }
        /// <summary>
        /// Occurs when the Cancel button is clicked.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e) { }
        /// <summary>
        /// Only the folder key is checked, and the box is only ever set to checked, never cleared,
        /// here.
        /// </summary>
        private void OptionsDialog_Load(object sender, EventArgs e)
        {
            if (RegistryIO.registry_exist_check(@"Directory\shell\Add To Right Click"))
            {
                checkBoxRightClick.Checked = true;

            }
        }
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// OK and Cancel carry DialogResult values, so the dialog closes after their Click handlers
        /// run.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OptionsDialog));
            this.checkBoxRightClick = new System.Windows.Forms.CheckBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.labelHeader = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // checkBoxRightClick
            // 
            this.checkBoxRightClick.AutoSize = true;
            this.checkBoxRightClick.Location = new System.Drawing.Point(14, 45);
            this.checkBoxRightClick.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.checkBoxRightClick.Name = "checkBoxRightClick";
            this.checkBoxRightClick.Size = new System.Drawing.Size(131, 20);
            this.checkBoxRightClick.TabIndex = 0;
            this.checkBoxRightClick.Text = "Add To Right Click";
            this.checkBoxRightClick.UseVisualStyleBackColor = true;
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Image = ((System.Drawing.Image)(resources.GetObject("buttonOK.Image")));
            this.buttonOK.Location = new System.Drawing.Point(300, 79);
            this.buttonOK.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(114, 31);
            this.buttonOK.TabIndex = 1;
            this.buttonOK.Text = "OK";
            this.buttonOK.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Image = ((System.Drawing.Image)(resources.GetObject("buttonCancel.Image")));
            this.buttonCancel.Location = new System.Drawing.Point(420, 79);
            this.buttonCancel.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(114, 31);
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // labelHeader
            // 
            this.labelHeader.AutoSize = true;
            this.labelHeader.Location = new System.Drawing.Point(14, 11);
            this.labelHeader.Name = "labelHeader";
            this.labelHeader.Size = new System.Drawing.Size(196, 16);
            this.labelHeader.TabIndex = 4;
            this.labelHeader.Text = "Right Click Context Menu Options";
            // 
            // OptionsDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(546, 123);
            this.Controls.Add(this.labelHeader);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.checkBoxRightClick);
            this.Font = new System.Drawing.Font("Tahoma", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OptionsDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Options";
            this.Load += new System.EventHandler(this.OptionsDialog_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
