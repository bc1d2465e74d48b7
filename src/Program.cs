/*
 * Starts the Windows Forms application with frmMain as its main window, after scanning the command
 * line for a debug switch.
 */
using System;
using System.Windows.Forms;

namespace MetroidRando
{
    static class Program
    {
        private static bool _Debug = false;

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // Any argument equal to -d, in any letter case, turns Debug on; other arguments are
            // ignored.
            foreach (string arg in args)
            {
                if ("-d".Equals(arg, StringComparison.OrdinalIgnoreCase))
                {
                    _Debug = true;
                }
            }
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new frmMain());
        }

        public static bool Debug
        {
            get
            {
                return _Debug;
            }
        }
    }
}
