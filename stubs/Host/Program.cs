// Stands in for the AlsaVel IDE: starts the host on one document.
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using com.quavanex.alsavel.codegen.Infra.Interfaces;

namespace com.quavanex.alsavel.codegen.Infra.Host
{
    internal static class Program
    {
        [STAThread]
        private static int Main(string[] iArgs)
        {
            if (iArgs.Length != 1)
            {
                Console.Error.WriteLine("usage: Host.exe FILE");
                return 2;
            }
            Application.EnableVisualStyles();
            Application.ThreadException += delegate(object iSender, ThreadExceptionEventArgs iEvent)
            {
                Console.Error.WriteLine(iEvent.Exception);
                VSDMessaging.ShowErrorMessage(iEvent.Exception.Message);
            };
            HostForm form;
            try
            {
                form = new HostForm(Path.GetFullPath(iArgs[0]));
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex);
                VSDMessaging.ShowErrorMessage(ex.Message);
                return 1;
            }
            Application.Run(form);
            return 0;
        }
    }
}
