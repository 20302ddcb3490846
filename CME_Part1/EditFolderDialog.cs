/*
 * Edits one folder entry of a cascading menu. The constructor stores the menu index and the
 * entry's name, path and icon, and the Load handler copies them into the text boxes. The Browse
 * buttons fill the path and name, or the icon path. Apply checks what was typed and then writes
 * the entry through CascadingMenu.CascadingMenus[index].AddItem. Setting DialogResult to None when
 * a check fails keeps the dialog open. Cancel closes the dialog and writes nothing.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CME_Part1
{
    public class EditFolderDialog : Form
    {
        private Button buttonCancel;
        private Button buttonAddFolder;
        private Label labelPath;
        private Label labelName;
        private TextBox textBoxName;
        private Button buttonBrowse;
        private TextBox textBoxPath;
        private FolderBrowserDialog folderBrowserBrowse;
        private Button buttonBrowseIcon;
        private TextBox textBoxIcon;
        private Label labelIconPath;
        private OpenFileDialog openFileDialogBrowseIcon;
        /// <summary>
        /// Position of the owning menu in CascadingMenu.CascadingMenus, read only when Apply writes
        /// the entry.
        /// </summary>
        private readonly int _cascadingMenuIndex;
        private readonly string _command;
        private readonly string _icon;
        private readonly string _name;
        /// <summary>
        /// Holds the name the entry had when the dialog opened, so AddItem still receives it after
        /// the user edits textBoxName.
        /// </summary>
        private readonly string _previousName;
        private IContainer components = null;

        /// <summary>
        /// The values are only stored here; EditFolderDialogLoad puts them into the text boxes.
        /// </summary>
        public EditFolderDialog(int index, string name, string command, string icon)
        {
            _cascadingMenuIndex = index;
            _name = name;
            _previousName = name;
            _command = command;
            _icon = icon;
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(EditFolderDialog));
            buttonCancel = new Button();
            buttonAddFolder = new Button();
            labelPath = new Label();
            labelName = new Label();
            textBoxName = new TextBox();
            buttonBrowse = new Button();
            textBoxPath = new TextBox();
            folderBrowserBrowse = new FolderBrowserDialog();
            buttonBrowseIcon = new Button();
            textBoxIcon = new TextBox();
            labelIconPath = new Label();
            openFileDialogBrowseIcon = new OpenFileDialog();
            SuspendLayout();
            // 
            // buttonCancel
            // 
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.Image = (Image)resources.GetObject("buttonCancel.Image");
            buttonCancel.Location = new Point(360, 117);
            buttonCancel.Margin = new Padding(3, 4, 3, 4);
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Size = new Size(114, 31);
            buttonCancel.TabIndex = 26;
            buttonCancel.Text = "Cancel";
            buttonCancel.TextImageRelation = TextImageRelation.ImageBeforeText;
            buttonCancel.UseVisualStyleBackColor = true;
            // 
            // buttonAddFolder
            // 
            buttonAddFolder.DialogResult = DialogResult.OK;
            buttonAddFolder.Image = (Image)resources.GetObject("buttonAddFolder.Image");
            buttonAddFolder.Location = new Point(240, 117);
            buttonAddFolder.Margin = new Padding(3, 4, 3, 4);
            buttonAddFolder.Name = "buttonAddFolder";
            buttonAddFolder.Size = new Size(114, 31);
            buttonAddFolder.TabIndex = 25;
            buttonAddFolder.Text = "Apply";
            buttonAddFolder.TextImageRelation = TextImageRelation.ImageBeforeText;
            buttonAddFolder.UseVisualStyleBackColor = true;
            buttonAddFolder.Click += ButtonAddFolderClick;
            // 
            // labelPath
            // 
            labelPath.AutoSize = true;
            labelPath.Location = new Point(12, 46);
            labelPath.Name = "labelPath";
            labelPath.Size = new Size(33, 16);
            labelPath.TabIndex = 23;
            labelPath.Text = "Path";
            // 
            // labelName
            // 
            labelName.AutoSize = true;
            labelName.Location = new Point(12, 11);
            labelName.Name = "labelName";
            labelName.Size = new Size(41, 16);
            labelName.TabIndex = 22;
            labelName.Text = "Name";
            // 
            // textBoxName
            // 
            textBoxName.Location = new Point(89, 8);
            textBoxName.Margin = new Padding(3, 4, 3, 4);
            textBoxName.Name = "textBoxName";
            textBoxName.Size = new Size(385, 23);
            textBoxName.TabIndex = 20;
            // 
            // buttonBrowse
            // 
            buttonBrowse.Image = (Image)resources.GetObject("buttonBrowse.Image");
            buttonBrowse.Location = new Point(360, 39);
            buttonBrowse.Margin = new Padding(3, 4, 3, 4);
            buttonBrowse.Name = "buttonBrowse";
            buttonBrowse.Size = new Size(114, 31);
            buttonBrowse.TabIndex = 19;
            buttonBrowse.Text = "Browse";
            buttonBrowse.TextImageRelation = TextImageRelation.ImageBeforeText;
            buttonBrowse.UseVisualStyleBackColor = true;
            buttonBrowse.Click += ButtonBrowseClick;
            // 
            // textBoxPath
            // 
            textBoxPath.Location = new Point(89, 43);
            textBoxPath.Margin = new Padding(3, 4, 3, 4);
            textBoxPath.Name = "textBoxPath";
            textBoxPath.Size = new Size(265, 23);
            textBoxPath.TabIndex = 18;
            // 
            // buttonBrowseIcon
            // 
            buttonBrowseIcon.Image = (Image)resources.GetObject("buttonBrowseIcon.Image");
            buttonBrowseIcon.Location = new Point(360, 78);
            buttonBrowseIcon.Margin = new Padding(3, 4, 3, 4);
            buttonBrowseIcon.Name = "buttonBrowseIcon";
            buttonBrowseIcon.Size = new Size(114, 31);
            buttonBrowseIcon.TabIndex = 29;
            buttonBrowseIcon.Text = "Browse Icon";
            buttonBrowseIcon.TextImageRelation = TextImageRelation.ImageBeforeText;
            buttonBrowseIcon.UseVisualStyleBackColor = true;
            buttonBrowseIcon.Click += ButtonBrowseIconClick;
            // 
            // textBoxIcon
            // 
            textBoxIcon.Location = new Point(89, 82);
            textBoxIcon.Margin = new Padding(3, 4, 3, 4);
            textBoxIcon.Name = "textBoxIcon";
            textBoxIcon.Size = new Size(265, 23);
            textBoxIcon.TabIndex = 28;
            // 
            // labelIconPath
            // 
            labelIconPath.AutoSize = true;
            labelIconPath.Location = new Point(12, 85);
            labelIconPath.Name = "labelIconPath";
            labelIconPath.Size = new Size(32, 16);
            labelIconPath.TabIndex = 27;
            labelIconPath.Text = "Icon";
            // 
            // openFileDialogBrowseIcon
            // 
            openFileDialogBrowseIcon.Filter = "Icon files(*.ico)|*.ico|All files|*.*";
            // 
            // EditFolderDialog
            // 
            AutoScaleDimensions = new SizeF(7F, 16F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = buttonCancel;
            ClientSize = new Size(486, 159);
            Controls.Add(buttonBrowseIcon);
            Controls.Add(textBoxIcon);
            Controls.Add(labelIconPath);
            Controls.Add(buttonCancel);
            Controls.Add(buttonAddFolder);
            Controls.Add(labelPath);
            Controls.Add(labelName);
            Controls.Add(textBoxName);
            Controls.Add(buttonBrowse);
            Controls.Add(textBoxPath);
            Font = new Font("Tahoma", 13F, FontStyle.Regular, GraphicsUnit.Pixel, 0);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Margin = new Padding(3, 4, 3, 4);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "EditFolderDialog";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Edit Folder Shortcut";
            Load += EditFolderDialogLoad;
            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>
        /// The button's DialogResult is OK, so the form closes after this handler unless it sets
        /// DialogResult back to None.
        /// </summary>
        private void ButtonAddFolderClick(object sender, EventArgs e)
        {
            // An empty or blank path skips the existence check, so such an entry can still be
            // saved.
            if (textBoxPath.Text.Trim() != "")
            {
                if (!System.IO.Directory.Exists(textBoxPath.Text.Trim()))
                {
                    MessageBox.Show(Properties.Resources.EditFolderDialog_Specified_folder_not_found,
                        Properties.Resources.EditFolderDialog_Folder_not_found, MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                    DialogResult = DialogResult.None;
                    return;
                }
            }

            if (textBoxIcon.Text.Trim() != "")
            {
                // An icon path containing the shell32 location skips the file check; File.Exists
                // would take the %SystemRoot% text literally.
                if (textBoxIcon.Text.Trim().Contains(@"%SystemRoot%\System32\shell32.dll"))
                {
                }
                else
                {
                    if (!System.IO.File.Exists(textBoxIcon.Text.Trim()))
                    {
                        // A missing icon is only a warning: Yes keeps the path and saves, No
                        // returns to the dialog.
                        var dr = MessageBox.Show(Properties.Resources.EditFileDialog_Specified_icon_not_found,
                            Properties.Resources.EditFileDialog_Icon_not_found, MessageBoxButtons.YesNo,
                            MessageBoxIcon.Warning);
                        if (dr == DialogResult.No)
                        {
                            DialogResult = DialogResult.None;
                            return;
                        }
                    }
                }
            }

            // Reached only when the path check passed and the icon was accepted; the text box
            // contents are passed untrimmed.
            CascadingMenu.CascadingMenus[_cascadingMenuIndex].AddItem(textBoxName.Text, textBoxPath.Text,
                textBoxIcon.Text, "", "folder", true, _previousName);
        }

        private void ButtonBrowseClick(object sender, EventArgs e)
        {
            if (folderBrowserBrowse.ShowDialog() == DialogResult.OK)
            {
                textBoxPath.Text = folderBrowserBrowse.SelectedPath;
                // The name defaults to the last path segment, e.g. C:\Users\Docs gives Docs.
                textBoxName.Text = Helpermethods.NameExtractor(folderBrowserBrowse.SelectedPath);
            }
        }

        private void ButtonBrowseIconClick(object sender, EventArgs e)
        {
            if (openFileDialogBrowseIcon.ShowDialog() == DialogResult.OK)
            {
                textBoxIcon.Text = openFileDialogBrowseIcon.FileName;
            }
        }

        private void EditFolderDialogLoad(object sender, EventArgs e)
        {
            textBoxName.Text = _name;
            textBoxPath.Text = _command;
            textBoxIcon.Text = _icon;
        }
    }
}
