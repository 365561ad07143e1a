// Stand-in for Microsoft Word: WordHost.exe [document.txt] opens the document (or none) with the add-in loaded.
using System;
using System.Windows.Forms;

namespace WordHost
{
    public static class Program
    {
        [STAThread]
        public static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.Run(new HostWindow(args.Length > 0 ? args[0] : null));
        }
    }
}
