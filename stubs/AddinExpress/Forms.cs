// Stand-in for Add-in Express (not the real product): Outlook regions as owned windows, written from the add-in's calls.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Forms;
using AddinExpress.MSO;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace AddinExpress.OL
{
    public enum ADXRegionState { Normal, Minimized, Hidden }

    [Flags]
    public enum ADXOlExplorerItemTypes { NULL = 0, olMailItem = 1, olContactItem = 2, olTaskItem = 4, olAppointmentItem = 8 }

    [Flags]
    public enum ADXOlInspectorItemTypes { NULL = 0, olMail = 1, olContact = 2, olTask = 4, olAppointment = 8 }

    public enum ADXOlCachingStrategy { None, acsOutlookItemSpecific }

    [Flags]
    public enum ADXOlExplorerAllowedDropRegions { ER_NORTH = 1, ER_EAST = 2, ER_WEST = 4, ER_SOUTH = 8, ER_RIBBON = 16 }

    /// <summary>
    /// This stub declares only two explorer layouts, while Add-in Express defines several more
    /// places for an explorer region, such as beside or below the folder and reading panes.
    /// </summary>
    public enum ADXOlExplorerLayout { WebViewPane, exlRibbon }

    [Flags]
    public enum ADXOlInspectorAllowedDropRegions { NORTH = 1, EAST = 2, WEST = 4, SOUTH = 8, RIBBON = 16 }

    public enum ADXOlInspectorLayout { inlBanner, inlRibbon }

    public enum ADXOlInspectorMode { Read }

    public enum ADXOlSplitterBehavior { splDefault, splNone }

    public enum ADXRegionBorderStyle { None, Single }

    public class ErrorEventArgs : EventArgs
    {
        public ErrorEventArgs(Exception exception)
        {
            Exception = exception;
        }

        public Exception Exception { get; }
    }

    /// <summary>
    /// In this stub a region is an ordinary top-level window owned by the Outlook window, while
    /// Add-in Express embeds the form inside the Outlook window itself.
    /// </summary>
    public class ADXOlForm : Form
    {
        private ADXRegionState regionState;

        public delegate void AfterFormShow_EventHandler();

        public event AfterFormShow_EventHandler ADXAfterFormShow;

        public ADXRegionState RegionState
        {
            get { return regionState; }
            set
            {
                regionState = value;
                // Only Hidden has an effect in this stub: it hides a visible window. Minimized
                // leaves the window as it is, unlike Add-in Express, which shows a minimized
                // region collapsed, and Normal does not show a hidden window again.
                if (value == ADXRegionState.Hidden && Visible)
                    Hide();
            }
        }

        // a region is part of the Outlook window: showing it leaves the focus where it is
        protected override bool ShowWithoutActivation
        {
            get { return true; }
        }

        internal void RaiseAfterFormShow()
        {
            ADXAfterFormShow?.Invoke();
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (Visible)
                RaiseAfterFormShow();
        }
    }

    public class ADXOlFormsManager : Component
    {
        public ADXOlFormsManager()
        {
            Items = new ADXOlFormsCollection(this);
        }

        public ADXOlFormsManager(IContainer container) : this()
        {
            container.Add(this);
        }

        public delegate void OnComponentInitialize_EventHandler();

        public delegate void Error_EventHandler(object sender, ErrorEventArgs args);

        public event OnComponentInitialize_EventHandler OnInitialize;

        public event Error_EventHandler OnError;

        public ADXOlFormsCollection Items { get; }

        internal ADXAddinModule Owner { get; private set; }

        public void SetOwner(ADXAddinModule owner)
        {
            Owner = owner;
        }

        internal void RaiseInitialize()
        {
            OnInitialize?.Invoke();
        }

        // Returns false when nobody listens, so the caller rethrows.
        internal bool RaiseError(Exception e)
        {
            if (OnError == null)
                return false;
            OnError(this, new ErrorEventArgs(e));
            return true;
        }
    }

    public class ADXOlFormsCollection : Collection<ADXOlFormsCollectionItem>
    {
        private readonly ADXOlFormsManager manager;

        internal ADXOlFormsCollection(ADXOlFormsManager manager)
        {
            this.manager = manager;
        }

        protected override void InsertItem(int index, ADXOlFormsCollectionItem item)
        {
            item.Manager = manager;
            base.InsertItem(index, item);
        }
    }

    public class ADXOlFormsCollectionItem : Component
    {
        private readonly List<KeyValuePair<object, ADXOlForm>> instances = new List<KeyValuePair<object, ADXOlForm>>();

        public ADXOlFormsCollectionItem()
        {
        }

        public ADXOlFormsCollectionItem(IContainer container)
        {
            container.Add(this);
        }

        public bool AlwaysShowHeader { get; set; }
        public ADXOlCachingStrategy Cached { get; set; }
        public bool CloseButton { get; set; }
        public ADXRegionState DefaultRegionState { get; set; }
        public bool Enabled { get; set; } = true;
        public ADXOlExplorerAllowedDropRegions ExplorerAllowedDropRegions { get; set; }
        public ADXOlExplorerItemTypes ExplorerItemTypes { get; set; }
        public ADXOlExplorerLayout ExplorerLayout { get; set; }
        public string FormClassName { get; set; }
        public ADXOlInspectorAllowedDropRegions InspectorAllowedDropRegions { get; set; }
        public ADXOlInspectorItemTypes InspectorItemTypes { get; set; }
        public ADXOlInspectorLayout InspectorLayout { get; set; }
        public ADXOlInspectorMode InspectorMode { get; set; }
        public bool IsDragDropAllowed { get; set; }
        public bool IsHiddenStateAllowed { get; set; } = true;
        public bool IsMinimizedStateAllowed { get; set; } = true;
        public bool IsNormalStateAllowed { get; set; } = true;
        public ADXRegionBorderStyle RegionBorder { get; set; }
        public ADXOlSplitterBehavior Splitter { get; set; }
        public int SplitterSize { get; set; } = 5;
        public bool UseOfficeThemeForBackground { get; set; }

        public int FormInstanceCount
        {
            get { return instances.Count; }
        }

        internal ADXOlFormsManager Manager { get; set; }

        private ADXAddinModule Module
        {
            get { return Manager?.Owner ?? ADXAddinModule.CurrentInstance; }
        }

        public ADXOlForm FormInstances(int index)
        {
            return instances[index].Value;
        }

        public ADXOlForm GetForm(object window)
        {
            foreach (var instance in instances)
                if (Equals(instance.Key, window))
                    return instance.Value;
            return null;
        }

        public ADXOlForm GetCurrentForm()
        {
            var application = Module?.HostApplication as Outlook._Application;
            return application == null ? null : GetForm(application.ActiveWindow());
        }

        public void ApplyTo(object window)
        {
            if (!Enabled || window == null)
                return;
            bool explorer = window is Outlook.Explorer;
            if (explorer ? ExplorerItemTypes == ADXOlExplorerItemTypes.NULL
                : !(window is Outlook.Inspector) || InspectorItemTypes == ADXOlInspectorItemTypes.NULL)
                return;
            try
            {
                var form = GetForm(window);
                if (form != null && form.GetType().FullName != FormClassName)
                {
                    Drop(form);
                    form.Dispose();
                    form = null;
                }
                if (form == null)
                    form = Create(window);
                if (DefaultRegionState == ADXRegionState.Hidden)
                    return;
                form.RegionState = DefaultRegionState;
                bool wasVisible = form.Visible;
                form.Show();
                if (wasVisible)
                    form.RaiseAfterFormShow();
            }
            catch (Exception e)
            {
                if (Manager == null || !Manager.RaiseError(e))
                    throw;
            }
        }

        private ADXOlForm Create(object window)
        {
            var type = Module?.GetType().Assembly.GetType(FormClassName ?? "");
            if (type == null)
                throw new TypeLoadException("Form class not found: " + FormClassName);
            var form = (ADXOlForm)Activator.CreateInstance(type);
            form.RegionState = DefaultRegionState;
            var handle = (window as IWin32Window)?.Handle ?? IntPtr.Zero;
            if (handle != IntPtr.Zero)
                form.Owner = Control.FromHandle(handle)?.FindForm();
            form.FormClosed += (sender, e) => Drop(form);
            form.Disposed += (sender, e) => Drop(form);
            instances.Add(new KeyValuePair<object, ADXOlForm>(window, form));
            return form;
        }

        private void Drop(ADXOlForm form)
        {
            instances.RemoveAll(instance => instance.Value == form);
        }
    }
}
