// Stand-in for Add-in Express (not the real product): Outlook application events, written from the add-in's calls.
using System;
using System.ComponentModel;

namespace AddinExpress.MSO
{
    public delegate void ADXOlInspector_EventHandler(object sender, object inspector, string folderName);

    public delegate void ADXOlExplorer_EventHandler(object sender, object explorer);

    public delegate void ADXOlPageChange_EventHandler(object sender, ADXOlPageChangeEventArgs e);

    public class ADXOlPageChangeEventArgs : EventArgs
    {
        public ADXOlPageChangeEventArgs(string pageName)
        {
            PageName = pageName;
        }

        public string PageName { get; }
    }

    public class ADXOutlookAppEvents : Component
    {
        public ADXOutlookAppEvents()
        {
        }

        public ADXOutlookAppEvents(IContainer container)
        {
            container.Add(this);
        }

        public event EventHandler Quit;
        public event ADXOlInspector_EventHandler InspectorActivate;
        public event ADXOlExplorer_EventHandler ExplorerActivate;
        public event ADXOlExplorer_EventHandler ExplorerFolderSwitch;
        public event ADXOlExplorer_EventHandler ExplorerClose;
        public event ADXOlExplorer_EventHandler ExplorerSelectionChange;
        public event ADXOlPageChange_EventHandler PageChange;

        // Host API: each raises its event; handler exceptions go to the module's OnError.
        public void RaiseQuit()
        {
            ADXAddinModule.Guard(() => Quit?.Invoke(this, EventArgs.Empty));
        }

        public void RaiseInspectorActivate(object inspector, string folderName)
        {
            ADXAddinModule.Guard(() => InspectorActivate?.Invoke(this, inspector, folderName));
        }

        public void RaiseExplorerActivate(object explorer)
        {
            ADXAddinModule.Guard(() => ExplorerActivate?.Invoke(this, explorer));
        }

        public void RaiseExplorerFolderSwitch(object explorer)
        {
            ADXAddinModule.Guard(() => ExplorerFolderSwitch?.Invoke(this, explorer));
        }

        public void RaiseExplorerClose(object explorer)
        {
            ADXAddinModule.Guard(() => ExplorerClose?.Invoke(this, explorer));
        }

        public void RaiseExplorerSelectionChange(object explorer)
        {
            ADXAddinModule.Guard(() => ExplorerSelectionChange?.Invoke(this, explorer));
        }

        public void RaisePageChange(string pageName)
        {
            ADXAddinModule.Guard(() => PageChange?.Invoke(this, new ADXOlPageChangeEventArgs(pageName)));
        }
    }
}
