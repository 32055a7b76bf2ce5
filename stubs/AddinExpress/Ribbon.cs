// Stand-in for Add-in Express (not the real product): ribbon components, written from the add-in's calls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace AddinExpress.MSO
{
    [Flags]
    public enum ADXRibbons
    {
        msrOutlookMailRead = 1,
        msrOutlookMailCompose = 2,
        msrOutlookExplorer = 4
    }

    public enum ADXRibbonXControlSize
    {
        Regular,
        Large
    }

    /// <summary>
    /// Office's IRibbonControl also has a Tag property; this stub has only Context and Id.
    /// </summary>
    public interface IRibbonControl
    {
        object Context { get; }
        string Id { get; }
    }

    public delegate void ADXRibbonOnAction_EventHandler(object sender, IRibbonControl control, bool pressed);

    public abstract class ADXRibbonControl : Component
    {
        private string caption;
        private bool enabled = true;
        private bool visible = true;

        protected ADXRibbonControl()
        {
        }

        protected ADXRibbonControl(IContainer container)
        {
            container.Add(this);
        }

        // Raised when Enabled, Visible or Caption changes, so the host can redraw the control.
        public event EventHandler Changed;

        public string Caption
        {
            get { return caption; }
            set { Set(ref caption, value); }
        }

        public bool Enabled
        {
            get { return enabled; }
            set { Set(ref enabled, value); }
        }

        public bool Visible
        {
            get { return visible; }
            set { Set(ref visible, value); }
        }

        public string Id { get; set; }
        public string IdMso { get; set; }
        public string InsertAfterIdMso { get; set; }
        public ADXRibbons Ribbons { get; set; }
        public string Description { get; set; }
        public string ScreenTip { get; set; }
        public string SuperTip { get; set; }
        public ADXRibbonXControlSize Size { get; set; }
        public ImageList ImageList { get; set; }
        public int Image { get; set; } = -1;
        public Image Glyph { get; set; }
        public Color ImageTransparentColor { get; set; }
        public List<ADXRibbonControl> Controls { get; } = new List<ADXRibbonControl>();

        private void Set<T>(ref T field, T value)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
                return;
            field = value;
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }

    public abstract class ADXRibbonActionControl : ADXRibbonControl
    {
        protected ADXRibbonActionControl()
        {
        }

        protected ADXRibbonActionControl(IContainer container) : base(container)
        {
        }

        public event ADXRibbonOnAction_EventHandler OnClick;

        // Host API: a click on the control in the window given as context; ignored when disabled or hidden.
        public void Click(object context)
        {
            if (!Enabled || !Visible)
                return;
            ADXAddinModule.Guard(() => OnClick?.Invoke(this, new RibbonControl(Id, context), false));
        }

        private class RibbonControl : IRibbonControl
        {
            public RibbonControl(string id, object context)
            {
                Id = id;
                Context = context;
            }

            public object Context { get; }
            public string Id { get; }
        }
    }

    public class ADXRibbonTab : ADXRibbonControl
    {
        public ADXRibbonTab() { }
        public ADXRibbonTab(IContainer container) : base(container) { }
    }

    public class ADXRibbonGroup : ADXRibbonControl
    {
        public ADXRibbonGroup() { }
        public ADXRibbonGroup(IContainer container) : base(container) { }

        public bool AutoScale { get; set; }
        public bool CenterVertically { get; set; }
        public bool Shared { get; set; }
    }

    public class ADXRibbonBox : ADXRibbonControl
    {
        public ADXRibbonBox() { }
        public ADXRibbonBox(IContainer container) : base(container) { }
    }

    public class ADXRibbonMenu : ADXRibbonControl
    {
        public ADXRibbonMenu() { }
        public ADXRibbonMenu(IContainer container) : base(container) { }
    }

    public class ADXRibbonMenuSeparator : ADXRibbonControl
    {
        public ADXRibbonMenuSeparator() { }
        public ADXRibbonMenuSeparator(IContainer container) : base(container) { }
    }

    public class ADXRibbonContextMenu : ADXRibbonControl
    {
        public ADXRibbonContextMenu() { }
        public ADXRibbonContextMenu(IContainer container) : base(container) { }

        public List<string> ContextMenuNames { get; } = new List<string>();
    }

    public class ADXRibbonButton : ADXRibbonActionControl
    {
        public ADXRibbonButton() { }
        public ADXRibbonButton(IContainer container) : base(container) { }
    }

    public class ADXRibbonSplitButton : ADXRibbonActionControl
    {
        public ADXRibbonSplitButton() { }
        public ADXRibbonSplitButton(IContainer container) : base(container) { }
    }
}
