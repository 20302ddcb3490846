using System;
using System.Windows.Forms;

namespace CME_Part1
{
    internal static class Program
    {
        /// <summary>
        /// Starts the cascading menu editor's main window.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(new Form1());
        }
    }
}
