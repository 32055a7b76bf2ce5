// Stand-in for Outlook (not the real product): the explorer and inspector windows.
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using AddinExpress.MSO;
using MimeKit;
using Microsoft.Office.Interop.Outlook;

namespace OutlookHost
{
    // A host window: the application's active window while it is active. Activate is raised when it becomes active,
    // also when shown (as Outlook activates the windows it opens, and as there may be no window manager), but not
    // when focus comes back from one of the add-in's windows it owns (in Outlook those are part of it).
    abstract class HostWindow : Form
    {
        static HostWindow lastActive;
        protected readonly Host host;
        bool active, ownedFormShown;

        protected HostWindow(Host host)
        {
            this.host = host;
            Size = new Size(1000, 650);
        }

        protected abstract object Window { get; }

        protected abstract void RaiseActivate();

        void BecomeActive()
        {
            if (active)
                return;
            active = true;
            bool fromOwnedForm = lastActive == this && (ownedFormShown || OwnedForms.Any(f => f.Visible));
            lastActive = this;
            host.App.SetActiveWindow(Window);
            if (!fromOwnedForm)
                RaiseActivate();
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            BecomeActive();
        }

        protected override void OnActivated(EventArgs e)
        {
            base.OnActivated(e);
            BecomeActive();
        }

        protected override void OnDeactivate(EventArgs e)
        {
            base.OnDeactivate(e);
            active = false;
            ownedFormShown = OwnedForms.Any(f => f.Visible);
        }

        protected static TextBox ReadingPane() =>
            new TextBox { Multiline = true, ReadOnly = true, TabStop = false, ScrollBars = ScrollBars.Vertical, Dock = DockStyle.Fill, BackColor = SystemColors.Window };
    }

    class ExplorerForm : HostWindow
    {
        readonly ExplorerClass explorer;
        readonly FolderClass[] folderItems;
        readonly ListBox folders = new ListBox { Dock = DockStyle.Left, Width = 170, IntegralHeight = false };
        readonly ListView list = new ListView { View = View.Details, FullRowSelect = true, MultiSelect = true, HideSelection = false, Dock = DockStyle.Fill };
        readonly TextBox pane = ReadingPane();
        readonly Font bold;
        bool refreshing, selectionPending, refreshPending;

        public ExplorerForm(Host host) : base(host)
        {
            explorer = host.App.NewExplorer();
            // Only Inbox and Junk are listed, whereas Outlook's folder pane shows every folder of
            // the mailbox.
            folderItems = new[] { host.App.Inbox, host.App.Junk };
            bold = new Font(list.Font, FontStyle.Bold);
            list.Columns.Add("From", 220);
            list.Columns.Add("Subject", 420);
            list.Columns.Add("Received", 140);
            var split = new SplitContainer { Dock = DockStyle.Fill, Orientation = Orientation.Horizontal, SplitterDistance = 260 };
            split.Panel1.Controls.Add(list);
            split.Panel2.Controls.Add(pane);
            var ribbon = new ToolStrip { GripStyle = ToolStripGripStyle.Hidden };
            host.AddRibbon(ribbon, ADXRibbons.msrOutlookExplorer, explorer);
            list.ContextMenuStrip = new ContextMenuStrip();
            list.ContextMenuStrip.Items.Add("Open", null, (s, e) => OpenSelected());
            host.AddContextMenus(list.ContextMenuStrip, ADXRibbons.msrOutlookExplorer, explorer);
            Controls.Add(split);
            Controls.Add(folders);
            Controls.Add(ribbon);

            explorer.Handle = Handle;
            RefreshList();
            folders.SelectedIndex = 0;
            folders.SelectedIndexChanged += (s, e) => SwitchFolder();
            list.SelectedIndexChanged += (s, e) =>
            {
                if (refreshing || selectionPending)
                    return;
                selectionPending = true;
                BeginInvoke((Action)CommitSelection);
            };
            list.ItemActivate += (s, e) => OpenSelected();
            host.App.ItemsChanged += OnItemsChanged;
        }

        protected override object Window => explorer;

        protected override void RaiseActivate() => host.Raise("ExplorerActivate", e => e.RaiseExplorerActivate(explorer));

        void OnItemsChanged(object sender, EventArgs e)
        {
            if (refreshPending || !IsHandleCreated)
                return;
            refreshPending = true;
            BeginInvoke((Action)RefreshList);
        }

        void SwitchFolder()
        {
            if (refreshing || folders.SelectedIndex < 0 || explorer.CurrentFolder == folderItems[folders.SelectedIndex])
                return;
            bool hadSelection = explorer.Selection.Count > 0;
            explorer.CurrentFolder = folderItems[folders.SelectedIndex];
            RefreshList();
            host.Raise("ExplorerFolderSwitch", e => e.RaiseExplorerFolderSwitch(explorer));
            if (hadSelection)
                RaiseSelectionChange(new MailItem[0]);
        }

        // The list of the current folder, keeping the selected mails that are still in it.
        void RefreshList()
        {
            refreshPending = false;
            refreshing = true;
            var folder = (FolderClass)explorer.CurrentFolder;
            var selected = explorer.Selection.Cast<MailItem>().ToList();
            Text = folder.Name + " - " + host.App.Account.SmtpAddress + " - Outlook stand-in";
            for (int i = 0; i < folderItems.Length; i++)
            {
                int unread = folderItems[i].Items.Count(m => m.UnRead);
                string label = folderItems[i].Name + (unread > 0 ? " (" + unread + ")" : "");
                if (i < folders.Items.Count)
                    folders.Items[i] = label;
                else
                    folders.Items.Add(label);
            }
            list.BeginUpdate();
            list.Items.Clear();
            // Rows keep the folder's list order, which starts as file-name order, whereas Outlook
            // by default sorts by received time, newest first.
            foreach (var mail in folder.Items)
            {
                // The Received column shows the message's Date header, which the sender sets,
                // whereas Outlook shows ReceivedTime, the time of delivery.
                var date = ((MimeMessage)mail.MAPIOBJECT).Date.LocalDateTime.ToString("g");
                var item = new ListViewItem(new[] { mail.SenderName, mail.Subject, date }) { Tag = mail };
                if (mail.UnRead)
                    item.Font = bold;
                list.Items.Add(item);
                item.Selected = selected.Contains(mail);
            }
            list.EndUpdate();
            folders.SelectedIndex = Array.IndexOf(folderItems, folder);
            refreshing = false;
            CommitSelection();
        }

        void CommitSelection()
        {
            selectionPending = false;
            var mails = list.SelectedItems.Cast<ListViewItem>().Select(i => (MailItem)i.Tag).ToArray();
            if (!mails.SequenceEqual(explorer.Selection.Cast<MailItem>()))
                RaiseSelectionChange(mails);
        }

        // Outlook raises SelectionChange for the message list, then again for the reading pane.
        void RaiseSelectionChange(MailItem[] mails)
        {
            explorer.Select(mails);
            host.Raise("ExplorerSelectionChange (list)", e => e.RaiseExplorerSelectionChange(explorer));
            pane.Text = mails.Length == 1 ? Host.Render(mails[0]) : mails.Length > 1 ? mails.Length + " items selected" : "";
            host.Raise("ExplorerSelectionChange (reading pane)", e => e.RaiseExplorerSelectionChange(explorer));
        }

        /// <summary>
        /// Opening a mail leaves its UnRead flag unchanged, whereas Outlook marks a mail read when
        /// it is opened.
        /// </summary>
        void OpenSelected()
        {
            foreach (var mail in explorer.Selection.Cast<MailItem>().ToList())
                new InspectorForm(host, mail).Show();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            foreach (var inspector in System.Windows.Forms.Application.OpenForms.OfType<InspectorForm>().ToList())
                inspector.Close();
            host.App.ItemsChanged -= OnItemsChanged;
            host.App.CloseWindow(explorer);
            host.Raise("ExplorerClose", ev => ev.RaiseExplorerClose(explorer));
            host.Raise("Quit", ev => ev.RaiseQuit());
            Console.WriteLine("DisconnectFromHost");
            host.Module.DisconnectFromHost();
            base.OnFormClosed(e);
        }
    }

    class InspectorForm : HostWindow
    {
        readonly InspectorClass inspector;
        readonly MailItem mail;

        public InspectorForm(Host host, MailItem mail) : base(host)
        {
            this.mail = mail;
            inspector = host.App.NewInspector(mail);
            Text = mail.Subject + " - Message";
            Size = new Size(800, 550);
            // The message is shown as plain text in a text box, whereas Outlook renders HTML mails
            // with their formatting.
            var body = ReadingPane();
            body.Text = Host.Render(mail);
            var ribbon = new ToolStrip { GripStyle = ToolStripGripStyle.Hidden };
            host.AddRibbon(ribbon, ADXRibbons.msrOutlookMailRead, inspector);
            Controls.Add(body);
            Controls.Add(ribbon);
            inspector.Handle = Handle;
        }

        protected override object Window => inspector;

        // Outlook raises InspectorActivate twice for one activation; the add-in acts on the second.
        protected override void RaiseActivate()
        {
            string folderName = ((MAPIFolder)mail.Parent).Name;
            for (int i = 0; i < 2; i++)
                host.Raise("InspectorActivate", e => e.RaiseInspectorActivate(inspector, folderName));
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            if (inspector != null)
                inspector.WindowState = WindowState == FormWindowState.Minimized ? OlWindowState.olMinimized
                    : WindowState == FormWindowState.Maximized ? OlWindowState.olMaximized : OlWindowState.olNormalWindow;
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            host.App.CloseWindow(inspector);
            Console.WriteLine("Inspector closed: " + mail.Subject);
            base.OnFormClosed(e);
        }
    }
}
