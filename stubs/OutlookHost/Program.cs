// Stand-in for Outlook (not the real product): loads the SpamBee add-in by its ProgId and opens an explorer on a folder of .eml files.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using AddinExpress.MSO;
using Microsoft.Office.Interop.Outlook;

namespace OutlookHost
{
    static class Program
    {
        const string AddinProgId = "SpamBeeOutlookAddin.AddinModule";

        // Usage: OutlookHost.exe [folder of .eml files]   (default: the mailbox folder beside the program)
        [STAThread]
        static int Main(string[] args)
        {
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            string mailbox = args.Length > 0 ? args[0] : Path.Combine(folder, "mailbox");
            if (!Directory.Exists(mailbox))
            {
                Console.Error.WriteLine("No such mailbox folder: " + mailbox);
                return 1;
            }

            System.Windows.Forms.Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
            System.Windows.Forms.Application.ThreadException += (s, e) => Console.Error.WriteLine("Unhandled: " + e.Exception);
            System.Windows.Forms.Application.EnableVisualStyles();

            var app = new ApplicationClass(mailbox);
            Console.WriteLine("Mailbox " + mailbox + ": " + app.Inbox.Items.Count + " mails");
            var module = LoadAddin(Path.Combine(folder, "SpamBeeOutlookAddin.dll"));
            var host = new Host(app, module);
            var explorer = new ExplorerForm(host);
            if (!(SynchronizationContext.Current is WindowsFormsSynchronizationContext))
                SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            Console.WriteLine("ConnectToHost");
            module.ConnectToHost(app);
            System.Windows.Forms.Application.Run(explorer);
            return 0;
        }

        /// <summary>
        /// Outlook finds a COM add-in through its registration. Here the DLL beside the program is
        /// loaded directly, and the type carrying the ProgId is created by reflection without any
        /// registration.
        /// </summary>
        static ADXAddinModule LoadAddin(string path)
        {
            var assembly = Assembly.LoadFrom(path);
            Type[] types;
            try
            {
                types = assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                types = e.Types.Where(t => t != null).ToArray();
            }
            var type = types.First(t => t.GetCustomAttributes(typeof(ProgIdAttribute), false)
                .Any(a => ((ProgIdAttribute)a).Value == AddinProgId));
            Console.WriteLine("Add-in " + type.FullName + " from " + path);
            return (ADXAddinModule)Activator.CreateInstance(type);
        }
    }
}
