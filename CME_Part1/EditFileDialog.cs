/*
 * Shows an existing file entry of one cascading menu for editing and writes the edited values back
 * through that menu's AddItem. The constructor only stores the menu index and the entry's values.
 * InitializeComponent builds the controls, and the Load handler copies the stored values into the
 * text boxes before the form first appears. Browse picks a new target and also resets the name
 * from it, while Browse Icon only sets the icon path. Apply checks the path and icon and, when
 * they pass, hands the box texts plus the name the entry had on opening to AddItem.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CME_Part1
{
    /// <summary>
    /// Dialog for editing an existing file shortcut of one cascading menu, identified by the
    /// menu's index into CascadingMenus.
    /// </summary>
    public class EditFileDialog : Form
    {
        private Button buttonCancel;
        private Button buttonAddFile;
        private Label labelPath;
        private Label labelName;
        private Label labelArguments;
        private TextBox textBoxName;
        private Button buttonBrowse;
        private TextBox textBoxPath;
        private TextBox textBoxArguments;
        private OpenFileDialog openFileDialogBrowse;
        private Button buttonBrowseIcon;
        private TextBox textBoxIcon;
        private Label labelIconPath;
        private OpenFileDialog openFileDialogBrowseIcon;
        /// <summary>
        /// Position of the edited menu in CascadingMenu.CascadingMenus, read unchanged on Apply, so
        /// it names a different menu if that list is reordered while the dialog is open.
        /// </summary>
        private readonly int _cascadingMenuIndex;
        private readonly string _command;
        private readonly string _arguments;
        private readonly string _icon;
        private readonly string _name;
        /// <summary>
        /// Passed as AddItem's last argument on Apply, and unaffected by any edits made in the name
        /// box.
        /// </summary>
        private readonly string _previousName;
        private IContainer components = null;

        public EditFileDialog(int index, string name, string command, string arguments, string icon)
        {
            _cascadingMenuIndex = index;
            _name = name;
            _previousName = name;
            _command = command;
            _arguments = arguments;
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
            var resources = new ComponentResourceManager(typeof(EditFileDialog));
            buttonCancel = new Button();
            buttonAddFile = new Button();
            labelPath = new Label();
            labelName = new Label();
            labelArguments = new Label();
            textBoxName = new TextBox();
            buttonBrowse = new Button();
            textBoxPath = new TextBox();
            textBoxArguments = new TextBox();
            openFileDialogBrowse = new OpenFileDialog();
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
            buttonCancel.Location = new Point(360, 152);
            buttonCancel.Margin = new Padding(3, 4, 3, 4);
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Size = new Size(114, 31);
            buttonCancel.TabIndex = 26;
            buttonCancel.Text = "Cancel";
            buttonCancel.TextImageRelation = TextImageRelation.ImageBeforeText;
            buttonCancel.UseVisualStyleBackColor = true;
            // 
            // buttonAddFile
            // 
            buttonAddFile.DialogResult = DialogResult.OK;
            buttonAddFile.Image = (Image)resources.GetObject("buttonAddFile.Image");
            buttonAddFile.Location = new Point(240, 152);
            buttonAddFile.Margin = new Padding(3, 4, 3, 4);
            buttonAddFile.Name = "buttonAddFile";
            buttonAddFile.Size = new Size(114, 31);
            buttonAddFile.TabIndex = 25;
            buttonAddFile.Text = "Apply";
            buttonAddFile.TextImageRelation = TextImageRelation.ImageBeforeText;
            buttonAddFile.UseVisualStyleBackColor = true;
            buttonAddFile.Click += ButtonAddFileClick;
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
            // labelArguments
            // 
            labelArguments.AutoSize = true;
            labelArguments.Location = new Point(12, 85);
            labelArguments.Name = "labelArguments";
            labelArguments.Size = new Size(70, 16);
            labelArguments.TabIndex = 24;
            labelArguments.Text = "Arguments";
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
            // textBoxArguments
            // 
            textBoxArguments.Location = new Point(89, 82);
            textBoxArguments.Margin = new Padding(3, 4, 3, 4);
            textBoxArguments.Name = "textBoxArguments";
            textBoxArguments.Size = new Size(385, 23);
            textBoxArguments.TabIndex = 21;
            // 
            // buttonBrowseIcon
            // 
            buttonBrowseIcon.Image = (Image)resources.GetObject("buttonBrowseIcon.Image");
            buttonBrowseIcon.Location = new Point(360, 113);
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
            textBoxIcon.Location = new Point(89, 117);
            textBoxIcon.Margin = new Padding(3, 4, 3, 4);
            textBoxIcon.Name = "textBoxIcon";
            textBoxIcon.Size = new Size(265, 23);
            textBoxIcon.TabIndex = 28;
            // 
            // labelIconPath
            // 
            labelIconPath.AutoSize = true;
            labelIconPath.Location = new Point(12, 120);
            labelIconPath.Name = "labelIconPath";
            labelIconPath.Size = new Size(32, 16);
            labelIconPath.TabIndex = 27;
            labelIconPath.Text = "Icon";
            // 
            // openFileDialogBrowseIcon
            // 
            openFileDialogBrowseIcon.Filter = "Icon files(*.ico)|*.ico|All files|*.*";
            // 
            // EditFileDialog
            // 
            AutoScaleDimensions = new SizeF(7F, 16F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = buttonCancel;
            ClientSize = new Size(486, 194);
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
            Margin = new Padding(3, 4, 3, 4);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "EditFileDialog";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Edit File Shortcut";
            Load += EditFileDialogLoad;
            ResumeLayout(false);
            PerformLayout();
        }

        private void ButtonAddFileClick(object sender, EventArgs e)
        {
            // An empty path skips the existence check, and AddItem then shows its own warning.
            if (textBoxPath.Text.Trim() != "" && !System.IO.File.Exists(textBoxPath.Text.Trim()))
            {
                MessageBox.Show(Properties.Resources.EditFileDialog_Specified_file_not_found,
                    Properties.Resources.EditFileDialog_File_not_found, MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                // Setting None overrides the OK that the button assigned before Click was raised,
                // so the dialog stays open for correction.
                DialogResult = DialogResult.None;
                return;
            }

            // A shell32 resource reference carries an icon index, so it is not checked as a file.
            if (textBoxIcon.Text.Trim() != "" &&
                !textBoxIcon.Text.Trim().Contains(@"%SystemRoot%\System32\shell32.dll") &&
                !System.IO.File.Exists(textBoxIcon.Text.Trim()))
            {
                // Yes accepts the missing icon and falls through to AddItem, while No keeps the
                // dialog open.
                var dr = MessageBox.Show(Properties.Resources.EditFileDialog_Specified_icon_not_found,
                    Properties.Resources.EditFileDialog_Icon_not_found, MessageBoxButtons.YesNo,
                    MessageBoxIcon.Warning);
                if (dr == DialogResult.No)
                {
                    DialogResult = DialogResult.None;
                    return;
                }
            }

            // The untrimmed box texts are passed on, while the checks above use trimmed copies.
            CascadingMenu.CascadingMenus[_cascadingMenuIndex].AddItem(textBoxName.Text, textBoxPath.Text,
                textBoxIcon.Text, textBoxArguments.Text, "file", true, _previousName);
        }

        private void ButtonBrowseClick(object sender, EventArgs e)
        {
            if (openFileDialogBrowse.ShowDialog() == DialogResult.OK)
            {
                textBoxPath.Text = openFileDialogBrowse.FileName;
                // Choosing a file replaces any name typed so far with one derived from the chosen
                // path.
                textBoxName.Text = Helpermethods.NameExtractor(openFileDialogBrowse.FileName, "file");
            }
        }

        private void ButtonBrowseIconClick(object sender, EventArgs e)
        {
            if (openFileDialogBrowseIcon.ShowDialog() == DialogResult.OK)
            {
                textBoxIcon.Text = openFileDialogBrowseIcon.FileName;
            }
        }

        /// <summary>
        /// Runs once before the dialog is first shown, after InitializeComponent has created the
        /// boxes it fills.
        /// </summary>
        private void EditFileDialogLoad(object sender, EventArgs e)
        {
            textBoxName.Text = _name;
            textBoxPath.Text = _command;
            textBoxArguments.Text = _arguments;
            textBoxIcon.Text = _icon;
        }
    }
}
