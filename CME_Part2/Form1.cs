/*
 * Main window that lists the shortcut entries in a single-selection list view. It rebuilds that
 * list with listview_items_generator on load and after each add or delete. A folder entry takes
 * its name from the chosen path, and a file entry goes through FileDialog. Edit and Delete act
 * only on a selected row, and Options opens its own dialog without rebuilding the list.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using static CME_Part2.Helpermethods;

namespace CME_Part2
{
    /// <summary>
    /// Main window: the right click shortcuts of the desktop and folder background menu.
    /// </summary>
    public class Form1 : Form
    {
        private ListView listViewItems;
        private Button buttonAddFile;
        private Button buttonAddFolder;
        private Button buttonEdit;
        private Button buttonDelete;
        private Button buttonOptions;
        private FolderBrowserDialog folderBrowserAddFolder;
        private IContainer components = null;

        public Form1()
        {
            InitializeComponent();
        }

        private void Form1_Load(object sender, EventArgs e)
        {
            listview_items_generator(listViewItems);
        }

        private void buttonAddFile_Click(object sender, EventArgs e)
        {
            // The list is rebuilt after the file dialog closes, whether or not anything was added.
            using (FileDialog fileDialog = new FileDialog())
                fileDialog.ShowDialog();
            listview_items_generator(listViewItems);
        }

        private void buttonAddFolder_Click(object sender, EventArgs e)
        {
            if (folderBrowserAddFolder.ShowDialog() == DialogResult.OK)
            {
                add_item(name_extractor(folderBrowserAddFolder.SelectedPath), folderBrowserAddFolder.SelectedPath);
                listview_items_generator(listViewItems);
            }
        }

        private void buttonEdit_Click(object sender, EventArgs e)
        {
            // With no row selected the click does nothing; item_details is handed the whole list
            // view, not the row.
            if (listViewItems.SelectedItems.Count > 0)
                item_details(listViewItems);
        }

        private void buttonDelete_Click(object sender, EventArgs e)
        {
            if (listViewItems.SelectedItems.Count > 0)
            {
                // MultiSelect is false, so index 0 is the only selected row; its displayed text is
                // passed as the name of the entry to delete.
                delete_item(listViewItems.SelectedItems[0].Text);
                listview_items_generator(listViewItems);
            }
        }

        private void buttonOptions_Click(object sender, EventArgs e)
        {
            using (OptionsDialog optionsDialog = new OptionsDialog())
                optionsDialog.ShowDialog();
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
            listViewItems = new ListView();
            buttonAddFile = new Button();
            buttonAddFolder = new Button();
            buttonEdit = new Button();
            buttonDelete = new Button();
            buttonOptions = new Button();
            folderBrowserAddFolder = new FolderBrowserDialog();
            SuspendLayout();
            // 
            // listViewItems
            // 
            listViewItems.HideSelection = false;
            listViewItems.Location = new Point(12, 12);
            listViewItems.MultiSelect = false;
            listViewItems.Name = "listViewItems";
            listViewItems.Size = new Size(300, 300);
            listViewItems.TabIndex = 0;
            listViewItems.View = View.List;
            // 
            // buttonAddFile
            // 
            buttonAddFile.Location = new Point(324, 12);
            buttonAddFile.Name = "buttonAddFile";
            buttonAddFile.Size = new Size(114, 31);
            buttonAddFile.TabIndex = 1;
            buttonAddFile.Text = "Add File";
            buttonAddFile.UseVisualStyleBackColor = true;
            buttonAddFile.Click += new EventHandler(buttonAddFile_Click);
            // 
            // buttonAddFolder
            // 
            buttonAddFolder.Location = new Point(324, 49);
            buttonAddFolder.Name = "buttonAddFolder";
            buttonAddFolder.Size = new Size(114, 31);
            buttonAddFolder.TabIndex = 2;
            buttonAddFolder.Text = "Add Folder";
            buttonAddFolder.UseVisualStyleBackColor = true;
            buttonAddFolder.Click += new EventHandler(buttonAddFolder_Click);
            // 
            // buttonEdit
            // 
            buttonEdit.Location = new Point(324, 86);
            buttonEdit.Name = "buttonEdit";
            buttonEdit.Size = new Size(114, 31);
            buttonEdit.TabIndex = 3;
            buttonEdit.Text = "Edit";
            buttonEdit.UseVisualStyleBackColor = true;
            buttonEdit.Click += new EventHandler(buttonEdit_Click);
            // 
            // buttonDelete
            // 
            buttonDelete.Location = new Point(324, 123);
            buttonDelete.Name = "buttonDelete";
            buttonDelete.Size = new Size(114, 31);
            buttonDelete.TabIndex = 4;
            buttonDelete.Text = "Delete";
            buttonDelete.UseVisualStyleBackColor = true;
            buttonDelete.Click += new EventHandler(buttonDelete_Click);
            // 
            // buttonOptions
            // 
            buttonOptions.Location = new Point(324, 281);
            buttonOptions.Name = "buttonOptions";
            buttonOptions.Size = new Size(114, 31);
            buttonOptions.TabIndex = 5;
            buttonOptions.Text = "Options";
            buttonOptions.UseVisualStyleBackColor = true;
            buttonOptions.Click += new EventHandler(buttonOptions_Click);
            // 
            // Form1
            // 
            AutoScaleDimensions = new SizeF(7F, 16F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(450, 324);
            Controls.Add(listViewItems);
            Controls.Add(buttonAddFile);
            Controls.Add(buttonAddFolder);
            Controls.Add(buttonEdit);
            Controls.Add(buttonDelete);
            Controls.Add(buttonOptions);
            Font = new Font("Tahoma", 13F, FontStyle.Regular, GraphicsUnit.Pixel, 0);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            Name = "Form1";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Right Click Shortcuts";
            Load += new EventHandler(Form1_Load);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
