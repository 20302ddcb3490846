/*
 * Modal form that collects a display name, a target file path, optional arguments and an optional
 * icon path, then passes them to add_item with type "file" to write a context-menu entry. The
 * Browse button fills the path and derives a default name from it, and Browse Icon fills the icon
 * field. The Add button carries DialogResult.OK, so its click handler checks the input first and
 * resets DialogResult to None whenever the form must stay open.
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
    public class FileDialog : Form
    {
        private TextBox textBoxPath;
        private Button buttonBrowse;
        private TextBox textBoxName;
        private TextBox textBoxArguments;
        private Label labelName;
        private Label labelPath;
        private Label labelArguments;
        private Button buttonAddFile;
        private Button buttonCancel;
        private OpenFileDialog openFileDialogBrowse;
        private Button buttonBrowseIcon;
        private TextBox textBoxIcon;
        private Label labelIconPath;
        private OpenFileDialog openFileDialogBrowseIcon;
        private IContainer components = null;

        public FileDialog()
        {
            InitializeComponent();
        }

        private void FileDialog_Load(object sender, EventArgs e)
        {
        }

        private void buttonBrowse_Click(object sender, EventArgs e)
        {
            if (openFileDialogBrowse.ShowDialog() == DialogResult.OK)
            {
                textBoxPath.Text = openFileDialogBrowse.FileName;
                // The suggested name is the file name without its extension, so "C:\Tools\app.exe"
                // gives "app".
                textBoxName.Text = name_extractor(openFileDialogBrowse.FileName, "file");
            }
        }

        private void buttonAddFile_Click(object sender, EventArgs e)
        {
            // An empty path passes this check, and add_item then shows its own warning once the
            // text is trimmed.
            if (textBoxPath.Text.Trim() != "" && !File.Exists(textBoxPath.Text.Trim()))
            {
                MessageBox.Show(Resources.EditFileDialog_Specified_file_not_found, Resources.EditFileDialog_File_not_found,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Add closes the dialog with OK unless the result is cleared, so it stays open for a
                // corrected path.
                DialogResult = DialogResult.None;
                return;
            }

            // The shell32.dll resource reference is not a plain file path and would fail
            // File.Exists, so it is exempt, as is an empty icon field.
            if (textBoxIcon.Text.Trim() != "" &&
                !textBoxIcon.Text.Trim().Contains("%SystemRoot%\\System32\\shell32.dll"))
                if (!File.Exists(textBoxIcon.Text.Trim()))
                {
                    var result = MessageBox.Show(Resources.EditFileDialog_Specified_icon_not_found,
                        Resources.EditFileDialog_Icon_not_found, MessageBoxButtons.YesNo,
                        MessageBoxIcon.Warning);
                    // Answering Yes keeps the missing icon path and goes on to add the item.
                    if (result == DialogResult.No)
                    {
                        DialogResult = DialogResult.None;
                        return;
                    }
                }


            // This runs only after the checks above pass, and the form then closes with the OK
            // result set on the Add button.
            add_item(textBoxName.Text, textBoxPath.Text, textBoxIcon.Text, textBoxArguments.Text, "file");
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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FileDialog));
            textBoxPath = new TextBox();
            buttonBrowse = new Button();
            textBoxName = new TextBox();
            textBoxArguments = new TextBox();
            labelName = new Label();
            labelPath = new Label();
            labelArguments = new Label();
            buttonAddFile = new Button();
            buttonCancel = new Button();
            openFileDialogBrowse = new OpenFileDialog();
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
            // textBoxArguments
            // 
            textBoxArguments.Location = new Point(90, 80);
            textBoxArguments.Name = "textBoxArguments";
            textBoxArguments.Size = new Size(395, 23);
            textBoxArguments.TabIndex = 3;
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
            // labelArguments
            // 
            labelArguments.AutoSize = true;
            labelArguments.Location = new Point(14, 82);
            labelArguments.Name = "labelArguments";
            labelArguments.Size = new Size(70, 16);
            labelArguments.TabIndex = 6;
            labelArguments.Text = "Arguments";
            // 
            // buttonAddFile
            // 
            buttonAddFile.DialogResult = DialogResult.OK;
            buttonAddFile.Image = (Image)resources.GetObject("buttonAddFile.Image");
            buttonAddFile.Location = new Point(251, 150);
            buttonAddFile.Name = "buttonAddFile";
            buttonAddFile.Size = new Size(114, 31);
            buttonAddFile.TabIndex = 7;
            buttonAddFile.Text = "Add";
            buttonAddFile.TextImageRelation = TextImageRelation.ImageBeforeText;
            buttonAddFile.UseVisualStyleBackColor = true;
            buttonAddFile.Click += new EventHandler(buttonAddFile_Click);
            // 
            // buttonCancel
            // 
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.Image = (Image)resources.GetObject("buttonCancel.Image");
            buttonCancel.Location = new Point(371, 150);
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
            buttonBrowseIcon.Location = new Point(371, 110);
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
            textBoxIcon.Location = new Point(90, 114);
            textBoxIcon.Name = "textBoxIcon";
            textBoxIcon.Size = new Size(275, 23);
            textBoxIcon.TabIndex = 10;
            // 
            // labelIconPath
            // 
            labelIconPath.AutoSize = true;
            labelIconPath.Location = new Point(15, 118);
            labelIconPath.Name = "labelIconPath";
            labelIconPath.Size = new Size(32, 16);
            labelIconPath.TabIndex = 9;
            labelIconPath.Text = "Icon";
            // 
            // openFileDialogBrowseIcon
            // 
            openFileDialogBrowseIcon.Filter = "Icon files(*.ico)|*.ico|All files|*.*";
            // 
            // FileDialog
            // 
            AutoScaleDimensions = new SizeF(7F, 16F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = buttonCancel;
            ClientSize = new Size(497, 194);
            Controls.Add(buttonBrowseIcon);
            Controls.Add(textBoxIcon);
            Controls.Add(labelIconPath);
            Controls.Add(buttonCancel);
            Controls.Add(buttonAddFile);
            Controls.Add(labelArguments);
            Controls.Add(labelPath);
            Controls.Add(labelName);
            Controls.Add(textBoxArguments);
            Controls.Add(textBoxName);
            Controls.Add(buttonBrowse);
            Controls.Add(textBoxPath);
            Font = new Font("Tahoma", 13F, FontStyle.Regular, GraphicsUnit.Pixel, 0);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FileDialog";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Add File Shortcut";
            Load += new EventHandler(FileDialog_Load);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
