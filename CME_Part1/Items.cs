/*
 * Describes a context-menu item with six string properties, and adds or removes its entry under
 * the Explorer CommandStore\shell registry path through RegistryIOLM helpers. The static Create
 * builds its key from the itemName argument and never reads an instance's fields. Delete uses only
 * this instance's KeyName, so to remove an item a caller must first set KeyName to the itemName
 * passed to Create.
 */
using System;
using Microsoft.Win32;

namespace CME_Part1
{
    class Items
    {
        /// <summary>
        /// Delete uses this as the subkey name under CommandStore\shell; none of the other five
        /// fields are read by this class's registry code.
        /// </summary>
        private string keyName;
        private string name;
        private string arguments;
        private string location;
        private string icon;
        private string type;

        public string KeyName
        {
            get
            {
                return this.keyName;
            }
            set
            {
                this.keyName = value;
            }
        }

        public string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                this.name = value;
            }
        }

        public string Arguments
        {
            get
            {
                return this.arguments;
            }
            set
            {
                this.arguments = value;
            }
        }
        public string Location
        {
            get
            {
                return this.location;
            }
            set
            {
                this.location = value;
            }
        }
        public string Icon
        {
            get
            {
                return this.icon;
            }
            set
            {
                this.icon = value;
            }
        }
        public string Type
        {
            get
            {
                return this.type;
            }
            set
            {
                this.type = value;
            }
        }

        /// <summary>
        /// Makes three writes under CommandStore\shell\itemName: iconPath under the value name
        /// Icon, name under MUIVerb, and itemPath into the command subkey with a null value name.
        /// For itemName "Open", the last write goes to ...\shell\Open\command.
        /// </summary>
        public static bool Create(string name, string itemName, string itemPath, string iconPath)
        {
            //create key for item
            RegistryIOLM.RegistryValueWriter("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Explorer\\CommandStore\\shell\\" + itemName, iconPath, "Icon");
            RegistryIOLM.RegistryValueWriter("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Explorer\\CommandStore\\shell\\" + itemName, name, "MUIVerb");
            RegistryIOLM.RegistryValueWriter("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Explorer\\CommandStore\\shell\\" + itemName + "\\command", itemPath, null);

            // The result is true on every path, whatever the writes did.
            return true;
        }
        
        public bool Delete()
        {
            // KeyName must match the itemName used in Create. If KeyName is null or empty, the
            // path ends at shell\ itself.
            RegistryIOLM.RegistryKeyDelete("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Explorer\\CommandStore\\shell\\" + keyName);
            return true;
        }
    }
}
