/*
 * Shows the name, folder and icon passed to the constructor in three text boxes once the form
 * loads. The user can replace the folder or the icon through the browse dialogs, and Apply writes
 * the box contents back with add_item. The constructor stores its arguments in readonly fields
 * before InitializeComponent runs, and only the Load handler copies them into the boxes. Apply
 * first refuses a non-blank path that is not an existing directory and keeps the dialog open.
 * Otherwise it hands add_item the old name along with the new values, so the edited entry is
 * replaced rather than added beside it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using static CME_Part2.Helpermethods;
using CME_Part2.Properties;

namespace CME_Part2
{
    /// <summary>
    /// Edits the name, folder and icon of an existing folder entry. Apply is the form's OK button.
    /// </summary>
    public class EditFolderDialog : Form
    {
        private TextBox textBoxPath;
        private Button buttonBrowse;
        private TextBox textBoxName;
        private Label labelName;
        private Label labelPath;
        private Button buttonAddFolder;
        private Button buttonCancel;
        private FolderBrowserDialog folderBrowserBrowse;
        private Button buttonBrowseIcon;
        private TextBox textBoxIcon;
        private Label labelIconPath;
        private OpenFileDialog openFileDialogBrowseIcon;
        /// <summary>
        /// The entry's name when the dialog opened. textBoxName may be changed by the user, so this
        /// value, not the box, is what add_item receives as the name to replace.
        /// </summary>
        private readonly string previousName;
        private readonly string path;
        private readonly string icon;
        private IContainer components = null;

        public EditFolderDialog(string name, string path, string icon)
        {
            previousName = name;
            this.path = path;
            this.icon = icon;
            InitializeComponent();
        }

        private void EditFolderDialog_Load(object sender, EventArgs e)
        {
            textBoxName.Text = previousName;
            textBoxPath.Text = path;
            textBoxIcon.Text = icon;
        }

        private void buttonBrowse_Click(object sender, EventArgs e)
        {
            if (folderBrowserBrowse.ShowDialog() == DialogResult.OK)
            {
                textBoxPath.Text = folderBrowserBrowse.SelectedPath;
                // Picking a folder overwrites any name typed so far with one derived from the new
                // path.
                textBoxName.Text = name_extractor(folderBrowserBrowse.SelectedPath);
            }
        }

        private void buttonAddFolder_Click(object sender, EventArgs e)
        {
            // A blank or all-space path skips the existence check and goes straight on to
            // add_item.
            if (textBoxPath.Text.Trim() != "" && !Directory.Exists(textBoxPath.Text.Trim()))
            {
                MessageBox.Show(Resources.EditFolderDialog_Specified_folder_not_found, Resources.EditFolderDialog_Folder_not_found,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Apply's DialogResult is OK, which would close the form once this handler
                // returns; setting None keeps it open so the user can correct the path.
                DialogResult = DialogResult.None;
                return;
            }

            // The name the entry had when the dialog opened is replaced by the one in the box.
            add_item(textBoxName.Text, textBoxPath.Text, textBoxIcon.Text, "", "folder", true, previousName);
        }

        private void buttonBrowseIcon_Click(object sender, EventArgs e)
        {
            if (openFileDialogBrowseIcon.ShowDialog() == DialogResult.OK)
                textBoxIcon.Text = openFileDialogBrowseIcon.FileName;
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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(EditFolderDialog));
            textBoxPath = new TextBox();
            buttonBrowse = new Button();
            textBoxName = new TextBox();
            labelName = new Label();
            labelPath = new Label();
            buttonAddFolder = new Button();
            buttonCancel = new Button();
            folderBrowserBrowse = new FolderBrowserDialog();
            buttonBrowseIcon = new Button();
            textBoxIcon = new TextBox();
            labelIconPath = new Label();
            openFileDialogBrowseIcon = new OpenFileDialog();
            SuspendLayout();
            // 
            // textBoxPath
            // 
            textBoxPath.Location = new Point(90, 47);
            textBoxPath.Name = "textBoxPath";
            textBoxPath.Size = new Size(275, 23);
            textBoxPath.TabIndex = 0;
            // 
            // buttonBrowse
            // 
            buttonBrowse.Image = (Image)resources.GetObject("buttonBrowse.Image");
            buttonBrowse.Location = new Point(371, 43);
            buttonBrowse.Name = "buttonBrowse";
            buttonBrowse.Size = new Size(114, 31);
            buttonBrowse.TabIndex = 1;
            buttonBrowse.Text = "Browse";
            buttonBrowse.TextImageRelation = TextImageRelation.ImageBeforeText;
            buttonBrowse.UseVisualStyleBackColor = true;
            buttonBrowse.Click += new EventHandler(buttonBrowse_Click);
            // 
            // textBoxName
            // 
            textBoxName.Location = new Point(90, 15);
            textBoxName.Name = "textBoxName";
            textBoxName.Size = new Size(395, 23);
            textBoxName.TabIndex = 2;
            // 
            // labelName
            // 
            labelName.AutoSize = true;
            labelName.Location = new Point(15, 18);
            labelName.Name = "labelName";
            labelName.Size = new Size(41, 16);
            labelName.TabIndex = 4;
            labelName.Text = "Name";
            // 
            // labelPath
            // 
            labelPath.AutoSize = true;
            labelPath.Location = new Point(15, 50);
            labelPath.Name = "labelPath";
            labelPath.Size = new Size(33, 16);
            labelPath.TabIndex = 5;
            labelPath.Text = "Path";
            // 
            // buttonAddFolder
            // 
            buttonAddFolder.DialogResult = DialogResult.OK;
            buttonAddFolder.Image = (Image)resources.GetObject("buttonAddFolder.Image");
            buttonAddFolder.Location = new Point(251, 118);
            buttonAddFolder.Name = "buttonAddFolder";
            buttonAddFolder.Size = new Size(114, 31);
            buttonAddFolder.TabIndex = 7;
            buttonAddFolder.Text = "Apply";
            buttonAddFolder.TextImageRelation = TextImageRelation.ImageBeforeText;
            buttonAddFolder.UseVisualStyleBackColor = true;
            buttonAddFolder.Click += new EventHandler(buttonAddFolder_Click);
            // 
            // buttonCancel
            // 
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.Image = (Image)resources.GetObject("buttonCancel.Image");
            buttonCancel.Location = new Point(371, 118);
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Size = new Size(114, 31);
            buttonCancel.TabIndex = 8;
            buttonCancel.Text = "Cancel";
            buttonCancel.TextImageRelation = TextImageRelation.ImageBeforeText;
            buttonCancel.UseVisualStyleBackColor = true;
            // 
            // buttonBrowseIcon
            // 
            buttonBrowseIcon.Image = (Image)resources.GetObject("buttonBrowseIcon.Image");
            buttonBrowseIcon.Location = new Point(371, 78);
            buttonBrowseIcon.Name = "buttonBrowseIcon";
            buttonBrowseIcon.Size = new Size(114, 31);
            buttonBrowseIcon.TabIndex = 11;
            buttonBrowseIcon.Text = "Browse Icon";
            buttonBrowseIcon.TextImageRelation = TextImageRelation.ImageBeforeText;
            buttonBrowseIcon.UseVisualStyleBackColor = true;
            buttonBrowseIcon.Click += new EventHandler(buttonBrowseIcon_Click);
            // 
            // textBoxIcon
            // 
            textBoxIcon.Location = new Point(90, 82);
            textBoxIcon.Name = "textBoxIcon";
            textBoxIcon.Size = new Size(275, 23);
            textBoxIcon.TabIndex = 10;
            // 
            // labelIconPath
            // 
            labelIconPath.AutoSize = true;
            labelIconPath.Location = new Point(15, 86);
            labelIconPath.Name = "labelIconPath";
            labelIconPath.Size = new Size(32, 16);
            labelIconPath.TabIndex = 9;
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
            ClientSize = new Size(497, 162);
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
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "EditFolderDialog";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Edit Folder Shortcut";
            Load += new EventHandler(EditFolderDialog_Load);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
