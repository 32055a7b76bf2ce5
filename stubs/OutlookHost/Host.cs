// Stand-in for Outlook (not the real product): raises the add-in's Outlook events and shows its ribbon controls as tool strip items.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using AddinExpress.MSO;
using MimeKit;
using Microsoft.Office.Interop.Outlook;

namespace OutlookHost
{
    class Host
    {
        static readonly string[] TabOrder = { "TabMail", "TabReadMessage", "TabFolder", "TabView" };

        public Host(ApplicationClass app, ADXAddinModule module)
        {
            App = app;
            Module = module;
        }

        public ApplicationClass App { get; }
        public ADXAddinModule Module { get; }

        public void Raise(string name, Action<ADXOutlookAppEvents> raise)
        {
            Console.WriteLine("Outlook event: " + name);
            foreach (var events in Module.GetComponents<ADXOutlookAppEvents>().ToList())
                raise(events);
        }

        // The groups of the add-in's tabs for that ribbon, in Outlook's tab order, each a label and its controls.
        public void AddRibbon(ToolStrip strip, ADXRibbons ribbon, object context)
        {
            // Outlook shows each tab as its own page; here the groups of all matching tabs run on
            // in one strip, ordered by TabOrder, and a tab missing from it gets index -1, which is
            // 4294967295 as uint, so it sorts last.
            var tabs = Module.GetComponents<ADXRibbonTab>().Where(t => t.Ribbons.HasFlag(ribbon))
                .OrderBy(t => (uint)Array.IndexOf(TabOrder, t.IdMso));
            foreach (var group in tabs.SelectMany(t => t.Controls).Where(g => g.Ribbons.HasFlag(ribbon)))
            {
                if (strip.Items.Count > 0)
                    strip.Items.Add(new ToolStripSeparator());
                strip.Items.Add(new ToolStripLabel(group.Caption) { ForeColor = System.Drawing.Color.Gray });
                foreach (var control in group.Controls.SelectMany(c => c is ADXRibbonBox ? c.Controls : new List<ADXRibbonControl> { c }))
                    strip.Items.Add(CreateItem(control, context, false));
            }
        }

        public void AddContextMenus(ContextMenuStrip menu, ADXRibbons ribbon, object context)
        {
            foreach (var contextMenu in Module.GetComponents<ADXRibbonContextMenu>().Where(m => m.Ribbons.HasFlag(ribbon)))
                menu.Items.AddRange(MenuItems(contextMenu, context));
        }

        ToolStripItem[] MenuItems(ADXRibbonControl parent, object context) =>
            parent.Controls.Select(c => CreateItem(c, context, true)).ToArray();

        ToolStripItem CreateItem(ADXRibbonControl control, object context, bool inMenu)
        {
            ToolStripItem item;
            if (control is ADXRibbonMenuSeparator)
                return new ToolStripSeparator();
            if (control is ADXRibbonSplitButton split)
            {
                var button = new ToolStripSplitButton();
                button.ButtonClick += (s, e) => Click(split, context);
                button.DropDownItems.AddRange(split.Controls.SelectMany(m => MenuItems(m, context)).ToArray());
                item = button;
            }
            else if (control is ADXRibbonMenu)
            {
                var button = inMenu ? (ToolStripDropDownItem)new ToolStripMenuItem() : new ToolStripDropDownButton();
                button.DropDownItems.AddRange(MenuItems(control, context));
                item = button;
            }
            else
            {
                item = inMenu ? (ToolStripItem)new ToolStripMenuItem() : new ToolStripButton();
                if (control is ADXRibbonActionControl action)
                    item.Click += (s, e) => Click(action, context);
            }
            item.ToolTipText = control.SuperTip ?? control.ScreenTip;
            if (control.ImageList != null && control.Image >= 0 && control.Image < control.ImageList.Images.Count)
                item.Image = control.ImageList.Images[control.Image];
            else if (control.Glyph != null && inMenu)
                item.Image = control.Glyph;
            Bind(item, control);
            return item;
        }

        static void Click(ADXRibbonActionControl control, object context)
        {
            Console.WriteLine("Ribbon click: " + control.Caption);
            control.Click(context);
        }

        // Follows the control's Caption, Enabled and Visible until the item is disposed with its window.
        static void Bind(ToolStripItem item, ADXRibbonControl control)
        {
            void Update()
            {
                item.Text = control.Caption;
                item.Enabled = control.Enabled;
                item.Available = control.Visible;
            }
            EventHandler changed = (s, e) =>
            {
                var owner = item.Owner;
                if (owner != null && owner.InvokeRequired)
                    owner.BeginInvoke((Action)Update);
                else
                    Update();
            };
            Update();
            control.Changed += changed;
            item.Disposed += (s, e) => control.Changed -= changed;
        }

        // The mail as the reading pane and the inspector show it.
        public static string Render(MailItem mail)
        {
            // Outlook shows HTML and rich text bodies formatted; this shows only the plain Body
            // below From, To, Subject and Date lines.
            var message = (MimeMessage)mail.MAPIOBJECT;
            return "From: " + message.From + "\r\nTo: " + message.To + "\r\nSubject: " + mail.Subject +
                   "\r\nDate: " + message.Date.LocalDateTime + "\r\n\r\n" + mail.Body.Replace("\r\n", "\n").Replace("\n", "\r\n");
        }
    }
}
