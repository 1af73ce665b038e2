// Stand-in for the application's shell: the start. It opens the host window, which builds and
// loads the simulation module through the composite-UI container.
using System;
using System.IO;
using System.Windows.Forms;

namespace LANNOLOR.Amelia.Shell
{
    public static class Program
    {
        /// <summary>Usage: LANNOLOR.Amelia.Shell.exe [project file].</summary>
        [STAThread]
        public static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.Run(new ShellForm(args.Length > 0 ? Path.GetFullPath(args[0]) : string.Empty));
        }
    }
}
