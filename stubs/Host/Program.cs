// Stand-in for the host program: starts the host example with the station file beside it.
using System;
using System.IO;
using System.Windows.Forms;
using DRAVEVIO.Robotics.RobotStudio.Environment;

namespace Host
{
    public static class Program
    {
        // Optional argument: the station file to open (default Station.xml beside Host.exe).
        [STAThread]
        public static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            HostApp host = new HostApp { Interactive = true };
            host.RegisterHostCommands();
            host.Open(args.Length > 0 ? args[0] : Path.Combine(folder, "Station.xml"));
            MainForm form = new MainForm(host);
            UIEnvironment.MainWindow = form;
            host.LoadAddIn(Path.Combine(folder, "CAMConverter.dll"));
            Application.Run(form);
        }
    }
}
