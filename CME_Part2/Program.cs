using System;
using System.Windows.Forms;

namespace CME_Part2
{
    static class Program
    {
        /// <summary>
        /// Starts the right click shortcuts editor's main window.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(new Form1());
        }
    }
}
