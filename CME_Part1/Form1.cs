/*
 * Main editor window that lists cascading menus on the left and the items of the selected menu on
 * the right, and routes each button to CascadingMenu or Helpermethods. After a change it calls the
 * matching Helpermethods generator with both list views. Menu actions work on the single selected
 * row of listViewMenus, which is mapped to CascadingMenus by position. Each handler that uses
 * SelectedMenu first checks that a row is selected.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace CME_Part1
{
    /// <summary>
    /// Main window: the cascading menus on the left, the items of the selected menu on the right.
    /// </summary>
    public class Form1 : Form
    {
        private ListView listViewMenus;
        private ListView listViewItems;
        private TextBox textBoxMenuName;
        private Button buttonCreateMenu;
        private Button buttonEditMenu;
        private Button buttonDeleteMenu;
        private Button buttonAddFile;
        private Button buttonAddFolder;
        private Button buttonEditItem;
        private Button buttonDeleteItem;
        private OpenFileDialog openFileDialogAddFile;
        private FolderBrowserDialog folderBrowserAddFolder;
        private IContainer components = null;

        public Form1()
        {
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
            listViewMenus = new ListView();
            listViewItems = new ListView();
            textBoxMenuName = new TextBox();
            buttonCreateMenu = new Button();
            buttonEditMenu = new Button();
            buttonDeleteMenu = new Button();
            buttonAddFile = new Button();
            buttonAddFolder = new Button();
            buttonEditItem = new Button();
            buttonDeleteItem = new Button();
            openFileDialogAddFile = new OpenFileDialog();
            folderBrowserAddFolder = new FolderBrowserDialog();
            SuspendLayout();
            // 
            // listViewMenus
            // 
            listViewMenus.HideSelection = false;
            listViewMenus.Location = new Point(12, 12);
            listViewMenus.MultiSelect = false;
            listViewMenus.Name = "listViewMenus";
            listViewMenus.Size = new Size(240, 300);
            listViewMenus.TabIndex = 0;
            listViewMenus.View = View.List;
            listViewMenus.SelectedIndexChanged += ListViewMenusSelectedIndexChanged;
            // 
            // listViewItems
            // 
            listViewItems.HideSelection = false;
            listViewItems.Location = new Point(264, 12);
            listViewItems.MultiSelect = false;
            listViewItems.Name = "listViewItems";
            listViewItems.Size = new Size(240, 300);
            listViewItems.TabIndex = 1;
            listViewItems.View = View.List;
            // 
            // textBoxMenuName
            // 
            textBoxMenuName.Location = new Point(12, 322);
            textBoxMenuName.Name = "textBoxMenuName";
            textBoxMenuName.Size = new Size(120, 23);
            textBoxMenuName.TabIndex = 2;
            // 
            // buttonCreateMenu
            // 
            buttonCreateMenu.Location = new Point(138, 318);
            buttonCreateMenu.Name = "buttonCreateMenu";
            buttonCreateMenu.Size = new Size(114, 31);
            buttonCreateMenu.TabIndex = 3;
            buttonCreateMenu.Text = "Create Menu";
            buttonCreateMenu.UseVisualStyleBackColor = true;
            buttonCreateMenu.Click += ButtonCreateMenuClick;
            // 
            // buttonEditMenu
            // 
            buttonEditMenu.Location = new Point(12, 355);
            buttonEditMenu.Name = "buttonEditMenu";
            buttonEditMenu.Size = new Size(114, 31);
            buttonEditMenu.TabIndex = 4;
            buttonEditMenu.Text = "Edit Menu";
            buttonEditMenu.UseVisualStyleBackColor = true;
            buttonEditMenu.Click += ButtonEditMenuClick;
            // 
            // buttonDeleteMenu
            // 
            buttonDeleteMenu.Location = new Point(138, 355);
            buttonDeleteMenu.Name = "buttonDeleteMenu";
            buttonDeleteMenu.Size = new Size(114, 31);
            buttonDeleteMenu.TabIndex = 5;
            buttonDeleteMenu.Text = "Delete Menu";
            buttonDeleteMenu.UseVisualStyleBackColor = true;
            buttonDeleteMenu.Click += ButtonDeleteMenuClick;
            // 
            // buttonAddFile
            // 
            buttonAddFile.Location = new Point(264, 318);
            buttonAddFile.Name = "buttonAddFile";
            buttonAddFile.Size = new Size(114, 31);
            buttonAddFile.TabIndex = 6;
            buttonAddFile.Text = "Add File";
            buttonAddFile.UseVisualStyleBackColor = true;
            buttonAddFile.Click += ButtonAddFileClick;
            // 
            // buttonAddFolder
            // 
            buttonAddFolder.Location = new Point(390, 318);
            buttonAddFolder.Name = "buttonAddFolder";
            buttonAddFolder.Size = new Size(114, 31);
            buttonAddFolder.TabIndex = 7;
            buttonAddFolder.Text = "Add Folder";
            buttonAddFolder.UseVisualStyleBackColor = true;
            buttonAddFolder.Click += ButtonAddFolderClick;
            // 
            // buttonEditItem
            // 
            buttonEditItem.Location = new Point(264, 355);
            buttonEditItem.Name = "buttonEditItem";
            buttonEditItem.Size = new Size(114, 31);
            buttonEditItem.TabIndex = 8;
            buttonEditItem.Text = "Edit Item";
            buttonEditItem.UseVisualStyleBackColor = true;
            buttonEditItem.Click += ButtonEditItemClick;
            // 
            // buttonDeleteItem
            // 
            buttonDeleteItem.Location = new Point(390, 355);
            buttonDeleteItem.Name = "buttonDeleteItem";
            buttonDeleteItem.Size = new Size(114, 31);
            buttonDeleteItem.TabIndex = 9;
            buttonDeleteItem.Text = "Delete Item";
            buttonDeleteItem.UseVisualStyleBackColor = true;
            buttonDeleteItem.Click += ButtonDeleteItemClick;
            // 
            // Form1
            // 
            AutoScaleDimensions = new SizeF(7F, 16F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(516, 398);
            Controls.Add(listViewMenus);
            Controls.Add(listViewItems);
            Controls.Add(textBoxMenuName);
            Controls.Add(buttonCreateMenu);
            Controls.Add(buttonEditMenu);
            Controls.Add(buttonDeleteMenu);
            Controls.Add(buttonAddFile);
            Controls.Add(buttonAddFolder);
            Controls.Add(buttonEditItem);
            Controls.Add(buttonDeleteItem);
            Font = new Font("Tahoma", 13F, FontStyle.Regular, GraphicsUnit.Pixel, 0);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            Name = "Form1";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Cascading Menu Editor";
            Load += Form1Load;
            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>
        /// Reads SelectedItems[0], which throws when nothing is selected, so callers check the
        /// selection count first; it assumes row i of listViewMenus is CascadingMenus[i].
        /// </summary>
        private CascadingMenu SelectedMenu
        {
            get { return CascadingMenu.CascadingMenus[listViewMenus.SelectedItems[0].Index]; }
        }

        private void Form1Load(object sender, EventArgs e)
        {
            Helpermethods.ListviewMenusGenerator(listViewMenus, listViewItems);
        }

        /// <summary>
        /// Also fires when the selection is cleared, so the generator can run with no selected
        /// menu.
        /// </summary>
        private void ListViewMenusSelectedIndexChanged(object sender, EventArgs e)
        {
            Helpermethods.ListviewItemsGenerator(listViewMenus, listViewItems);
        }

        private void ButtonCreateMenuClick(object sender, EventArgs e)
        {
            CascadingMenu.CreateMenu(textBoxMenuName.Text);
            // The text box is passed as typed with no emptiness check here, and the menu list is
            // regenerated afterwards in every case.
            Helpermethods.ListviewMenusGenerator(listViewMenus, listViewItems);
        }

        private void ButtonEditMenuClick(object sender, EventArgs e)
        {
            if (listViewMenus.SelectedItems.Count > 0)
            {
                Helpermethods.MenuDetails(listViewMenus, listViewItems);
            }
        }

        private void ButtonDeleteMenuClick(object sender, EventArgs e)
        {
            if (listViewMenus.SelectedItems.Count > 0)
            {
                SelectedMenu.DeleteMenu();
                Helpermethods.ListviewMenusGenerator(listViewMenus, listViewItems);
            }
        }

        private void ButtonAddFileClick(object sender, EventArgs e)
        {
            // The && short-circuits, so the file picker opens only when a menu is selected.
            if (listViewMenus.SelectedItems.Count > 0 && openFileDialogAddFile.ShowDialog() == DialogResult.OK)
            {
                AddItem(openFileDialogAddFile.FileName, "file");
            }
        }

        private void ButtonAddFolderClick(object sender, EventArgs e)
        {
            if (listViewMenus.SelectedItems.Count > 0 && folderBrowserAddFolder.ShowDialog() == DialogResult.OK)
            {
                AddItem(folderBrowserAddFolder.SelectedPath, "folder");
            }
        }

        private void AddItem(string path, string type)
        {
            // New entries start with empty icon and arguments; the name is derived from the path
            // and the type string, which the two callers pass as "file" or "folder".
            SelectedMenu.AddItem(Helpermethods.NameExtractor(path, type), path, "", "", type);
            Helpermethods.ListviewItemsGenerator(listViewMenus, listViewItems);
        }

        private void ButtonEditItemClick(object sender, EventArgs e)
        {
            if (listViewMenus.SelectedItems.Count > 0 && listViewItems.SelectedItems.Count > 0)
            {
                Helpermethods.ItemDetails(listViewMenus, listViewItems);
            }
        }

        private void ButtonDeleteItemClick(object sender, EventArgs e)
        {
            if (listViewMenus.SelectedItems.Count > 0 && listViewItems.SelectedItems.Count > 0)
            {
                // Items are looked up by their display text, so with duplicate names the first
                // match is removed, and First throws if no item has that name.
                SelectedMenu.DeleteItem(SelectedMenu.Menuitems.First(item => item.Name == listViewItems.SelectedItems[0].Text));
                Helpermethods.ListviewItemsGenerator(listViewMenus, listViewItems);
            }
        }
    }
}
