// Stand-in for Add-in Express (not the real product): the add-in module, written from the add-in's calls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using AddinExpress.OL;

namespace AddinExpress.MSO
{
    [Flags]
    public enum ADXOfficeHostApp
    {
        ohaExcel = 1,
        ohaWord = 2,
        ohaOutlook = 4,
        ohaPowerPoint = 8
    }

    public delegate void ADXEvents_EventHandler(object sender, EventArgs e);

    public delegate void ADXError_EventHandler(ADXErrorEventArgs e);

    public class ADXErrorEventArgs : EventArgs
    {
        public ADXErrorEventArgs(Exception error)
        {
            ADXError = error;
        }

        public Exception ADXError { get; }

        public bool Handled { get; set; }
    }

    public class ADXAddinModule : Component
    {
        public ADXAddinModule()
        {
            CurrentInstance = this;
        }

        public static ADXAddinModule CurrentInstance { get; private set; }

        public object HostApplication { get; private set; }

        public string AddinName { get; set; }

        public ADXOfficeHostApp SupportedApps { get; set; }

        public event ADXEvents_EventHandler AddinInitialize;
        public event ADXEvents_EventHandler AddinStartupComplete;
        public event ADXEvents_EventHandler AddinBeginShutdown;
        public event ADXError_EventHandler OnError;

        public virtual IContainer GetContainer()
        {
            return null;
        }

        public virtual void UninstallControls()
        {
        }

        // COM registration has no meaning outside Office.
        public static void ADXRegister(Type t)
        {
        }

        public static void ADXUnregister(Type t)
        {
        }

        // Host API: load order of Add-in Express (initialize, forms managers, startup complete).
        public void ConnectToHost(object hostApplication)
        {
            CurrentInstance = this;
            HostApplication = hostApplication;
            Guard(() => AddinInitialize?.Invoke(this, EventArgs.Empty));
            foreach (var manager in GetComponents<ADXOlFormsManager>().Where(m => m.Owner == this).ToList())
                Guard(manager.RaiseInitialize);
            Guard(() => AddinStartupComplete?.Invoke(this, EventArgs.Empty));
        }

        public void DisconnectFromHost()
        {
            Guard(() => AddinBeginShutdown?.Invoke(this, EventArgs.Empty));
        }

        public IEnumerable<T> GetComponents<T>()
        {
            var container = GetContainer();
            return container == null ? Enumerable.Empty<T>() : container.Components.OfType<T>();
        }

        public void RaiseError(Exception e)
        {
            var args = new ADXErrorEventArgs(e);
            OnError?.Invoke(args);
            if (!args.Handled)
                Console.Error.WriteLine(e);
        }

        // Runs an add-in handler; its exceptions go to the current module's OnError.
        internal static void Guard(Action handler)
        {
            try
            {
                handler();
            }
            catch (Exception e)
            {
                if (CurrentInstance == null)
                    throw;
                CurrentInstance.RaiseError(e);
            }
        }
    }
}
