/*
 * Lets the user rename one cascading menu, picked by its index in CascadingMenu.CascadingMenus, or
 * change its icon. The constructor stores the index and current values, the Load handler puts them
 * into the boxes, and OK validates the name before calling that menu's EditMenu.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CME_Part1
{
    /// <summary>
    /// Dialog for renaming a cascading menu or changing its icon, identified by the menu's index
    /// into CascadingMenus.
    /// </summary>
    public class EditMenusDialog : Form
    {
        private Button buttonCancel;
        private Button buttonOK;
        private Label labelName;
        private TextBox textBoxName;
        private Button buttonBrowseIcon;
        private TextBox textBoxIcon;
        private Label labelIconPath;
        private OpenFileDialog openFileDialogBrowseIcon;
        private readonly int _cascadingMenuIndex;
        private readonly string _icon;
        private readonly string _name;
        private IContainer components = null;

        public EditMenusDialog(int index, string name, string icon)
        {
            _cascadingMenuIndex = index;
            _name = name;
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
            var resources = new ComponentResourceManager(typeof(EditMenusDialog));
            buttonCancel = new Button();
            buttonOK = new Button();
            labelName = new Label();
            textBoxName = new TextBox();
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
            buttonCancel.Location = new Point(360, 78);
            buttonCancel.Margin = new Padding(3, 4, 3, 4);
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Size = new Size(114, 31);
            buttonCancel.TabIndex = 26;
            buttonCancel.Text = "Cancel";
            buttonCancel.TextImageRelation = TextImageRelation.ImageBeforeText;
            buttonCancel.UseVisualStyleBackColor = true;
            // 
            // buttonOK
            // 
            buttonOK.DialogResult = DialogResult.OK;
            buttonOK.Image = (Image)resources.GetObject("buttonOK.Image");
            buttonOK.Location = new Point(240, 78);
            buttonOK.Margin = new Padding(3, 4, 3, 4);
            buttonOK.Name = "buttonOK";
            buttonOK.Size = new Size(114, 31);
            buttonOK.TabIndex = 25;
            buttonOK.Text = "OK";
            buttonOK.TextImageRelation = TextImageRelation.ImageBeforeText;
            buttonOK.UseVisualStyleBackColor = true;
            buttonOK.Click += ButtonOKClick;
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
            // buttonBrowseIcon
            // 
            buttonBrowseIcon.Image = (Image)resources.GetObject("buttonBrowseIcon.Image");
            buttonBrowseIcon.Location = new Point(360, 39);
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
            textBoxIcon.Location = new Point(89, 43);
            textBoxIcon.Margin = new Padding(3, 4, 3, 4);
            textBoxIcon.Name = "textBoxIcon";
            textBoxIcon.Size = new Size(265, 23);
            textBoxIcon.TabIndex = 28;
            // 
            // labelIconPath
            // 
            labelIconPath.AutoSize = true;
            labelIconPath.Location = new Point(12, 46);
            labelIconPath.Name = "labelIconPath";
            labelIconPath.Size = new Size(32, 16);
            labelIconPath.TabIndex = 27;
            labelIconPath.Text = "Icon";
            // 
            // openFileDialogBrowseIcon
            // 
            openFileDialogBrowseIcon.Filter = "Icon files(*.ico)|*.ico|All files|*.*";
            // 
            // EditMenusDialog
            // 
            AutoScaleDimensions = new SizeF(7F, 16F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = buttonCancel;
            ClientSize = new Size(486, 120);
            Controls.Add(buttonBrowseIcon);
            Controls.Add(textBoxIcon);
            Controls.Add(labelIconPath);
            Controls.Add(buttonCancel);
            Controls.Add(buttonOK);
            Controls.Add(labelName);
            Controls.Add(textBoxName);
            Font = new Font("Tahoma", 13F, FontStyle.Regular, GraphicsUnit.Pixel, 0);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Margin = new Padding(3, 4, 3, 4);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "EditMenusDialog";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Edit Cascading Menu";
            Load += EditMenusDialogLoad;
            ResumeLayout(false);
            PerformLayout();
        }

        private void ButtonOKClick(object sender, EventArgs e)
        {
            // A name of only whitespace counts as empty, and setting None below cancels the OK
            // that the button already assigned, keeping the dialog open.
            if (textBoxName.Text.Trim() == "")
            {
                MessageBox.Show(Properties.Resources.EditMenusDialog_give_a_name_to_new_cascading_menu,
                    Properties.Resources.EditMenusDialog_name_of_new_cascading_menu_missing, MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
                DialogResult = DialogResult.None;
                return;
            }

            // The name is trimmed before it is passed, while the icon path goes as typed and is
            // not checked for existence.
            CascadingMenu.CascadingMenus[_cascadingMenuIndex].EditMenu(textBoxName.Text.Trim(), textBoxIcon.Text);
        }

        private void ButtonBrowseIconClick(object sender, EventArgs e)
        {
            if (openFileDialogBrowseIcon.ShowDialog() == DialogResult.OK)
            {
                // Only a confirmed pick changes the box, and cancelling leaves the typed path.
                textBoxIcon.Text = openFileDialogBrowseIcon.FileName;
            }
        }

        private void EditMenusDialogLoad(object sender, EventArgs e)
        {
            textBoxName.Text = _name;
            textBoxIcon.Text = _icon;
        }
    }
}
