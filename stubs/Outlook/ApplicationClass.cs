// Stand-in for the Outlook object model (not the real Microsoft.Office.Interop.Outlook): a mailbox read from a folder of .eml files.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using MimeKit;
using MimeKit.Text;

namespace Microsoft.Office.Interop.Outlook
{
    public class ApplicationClass : Application
    {
        readonly List<object> windows = new List<object>();
        object activeWindow;

        public ApplicationClass(string mailboxFolder)
        {
            Account = new AccountClass("alex.martin@example.org", "Alex Martin");
            Store = new StoreClass(this);
            Inbox = new FolderClass(this, "Inbox");
            Junk = new FolderClass(this, "Junk E-mail");
            foreach (string file in Directory.GetFiles(mailboxFolder, "*.eml").OrderBy(f => f, StringComparer.Ordinal))
                Inbox.Items.Add(new MailItemClass(this, Inbox, MimeMessage.Load(file), Path.GetFileName(file)));
        }

        public FolderClass Inbox { get; }
        public FolderClass Junk { get; }
        /// <summary>
        /// This event exists only in this stub. Outlook has no application-wide change event and
        /// instead raises ItemAdd, ItemChange and ItemRemove on each folder's Items.
        /// </summary>
        public event EventHandler ItemsChanged;

        public AccountClass Account { get; }
        public StoreClass Store { get; }
        public Explorers Explorers => new ExplorersClass(windows.OfType<ExplorerClass>().Count());

        public ExplorerClass NewExplorer()
        {
            var explorer = new ExplorerClass { CurrentFolder = Inbox };
            windows.Add(explorer);
            return explorer;
        }

        public InspectorClass NewInspector(MailItem item)
        {
            var inspector = new InspectorClass(item);
            windows.Add(inspector);
            return inspector;
        }

        public void CloseWindow(object window)
        {
            windows.Remove(window);
            if (activeWindow == window)
                activeWindow = windows.OfType<ExplorerClass>().LastOrDefault();
        }

        public object ActiveWindow() => activeWindow;

        public void SetActiveWindow(object window) => activeWindow = window;

        /// <summary>
        /// The type argument is ignored here; in Outlook, "MAPI" is the only supported type.
        /// </summary>
        public NameSpace GetNamespace(string type) => new NameSpaceClass(Store);

        internal void OnItemsChanged() => ItemsChanged?.Invoke(this, EventArgs.Empty);
    }

    public class ExplorersClass : Explorers
    {
        internal ExplorersClass(int count) => Count = count;

        public int Count { get; }
    }

    public class StoreClass : Store
    {
        readonly ApplicationClass app;

        internal StoreClass(ApplicationClass app) => this.app = app;

        /// <summary>
        /// Only Junk and Inbox are known here, and any other folder type gives null. Outlook
        /// returns the store's default folder of that type.
        /// </summary>
        public MAPIFolder GetDefaultFolder(OlDefaultFolders folderType) =>
            folderType == OlDefaultFolders.olFolderJunk ? app.Junk : folderType == OlDefaultFolders.olFolderInbox ? app.Inbox : null;
    }

    public class NameSpaceClass : NameSpace
    {
        readonly Store store;

        internal NameSpaceClass(Store store) => this.store = store;

        /// <summary>
        /// The recipient is ignored here and the user's own folder is returned. Outlook opens the
        /// other user's shared folder.
        /// </summary>
        public MAPIFolder GetSharedDefaultFolder(Recipient recipient, OlDefaultFolders folderType) => store.GetDefaultFolder(folderType);
    }

    public class AccountClass : Account
    {
        internal AccountClass(string smtpAddress, string userName)
        {
            SmtpAddress = smtpAddress;
            UserName = userName;
        }

        public string SmtpAddress { get; }
        public string UserName { get; }
        public string DisplayName => UserName;
    }

    public class FolderClass : Folder
    {
        readonly ApplicationClass app;

        internal FolderClass(ApplicationClass app, string name)
        {
            this.app = app;
            Name = name;
        }

        /// <summary>
        /// A plain list indexed from 0, whereas Outlook's Items collection is indexed from 1.
        /// </summary>
        public List<MailItemClass> Items { get; } = new List<MailItemClass>();
        public string Name { get; }
        public string FullFolderPath => "\\\\" + app.Account.SmtpAddress + "\\" + Name;
        public Store Store => app.Store;
    }

    public class MailItemClass : MailItem
    {
        readonly ApplicationClass app;
        readonly MimeMessage message;
        bool unRead = true;

        internal MailItemClass(ApplicationClass app, FolderClass folder, MimeMessage message, string fileName)
        {
            this.app = app;
            this.message = message;
            Parent = folder;
            using (var md5 = MD5.Create())
                EntryID = "00000000" + BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(fileName))).Replace("-", "");
        }

        public string Subject => message.Subject ?? "";
        public string Body => message.TextBody ?? HtmlToText(message.HtmlBody ?? "");
        public string HTMLBody => message.HtmlBody ?? "";
        public OlBodyFormat BodyFormat => message.HtmlBody != null ? OlBodyFormat.olFormatHTML : OlBodyFormat.olFormatPlain;
        public string EntryID { get; }
        /// <summary>
        /// Always true here; Outlook gives false for an item that has not been sent, such as a
        /// draft.
        /// </summary>
        public bool Sent => true;
        public object Parent { get; private set; }
        public object MAPIOBJECT => message;
        public Account SendUsingAccount => app.Account;
        public PropertyAccessor PropertyAccessor => new PropertyAccessorClass(message);

        public bool UnRead
        {
            get => unRead;
            set
            {
                unRead = value;
                app.OnItemsChanged();
            }
        }

        MailboxAddress From => message.From.Mailboxes.FirstOrDefault();
        public AddressEntry Sender => From == null ? null : new AddressEntryClass(From.Name, From.Address);
        public string SenderEmailAddress => From?.Address ?? "";
        public string SenderName => From?.Name ?? "";
        public string ReplyRecipientNames => string.Join("; ", message.ReplyTo.Mailboxes.Select(m => m.Name ?? m.Address));

        public Recipients Recipients =>
            new RecipientsClass(message.To.Mailboxes.Concat(message.Cc.Mailboxes).Select(m => new RecipientClass(m.Name, m.Address)));

        /// <summary>
        /// Only raises the change event and writes nothing back to the .eml file, unlike Outlook,
        /// which saves the item to its store.
        /// </summary>
        public void Save() => app.OnItemsChanged();

        // Outlook's plain-text rendering of an HTML body: the text, a line break per block, links as "text <url>".
        static string HtmlToText(string html)
        {
            var text = new StringBuilder();
            var tokenizer = new HtmlTokenizer(new StringReader(html));
            string href = null;
            bool hidden = false;
            while (tokenizer.ReadNextToken(out HtmlToken token))
            {
                if (token is HtmlDataToken data && !hidden)
                    text.Append(Regex.Replace(data.Data, @"\s+", " "));
                if (!(token is HtmlTagToken tag))
                    continue;
                if (tag.Name == "head" || tag.Name == "style" || tag.Name == "script")
                    hidden = !tag.IsEndTag;
                else if (tag.Name == "a" && !tag.IsEndTag)
                    href = tag.Attributes.FirstOrDefault(a => a.Name == "href")?.Value;
                else if (tag.Name == "a" && href != null)
                {
                    text.Append(" <" + href + ">");
                    href = null;
                }
                else if (Regex.IsMatch(tag.Name, "^(br|p|div|tr|li|h[1-6])$") && (tag.IsEndTag || tag.Name == "br"))
                    text.Append("\r\n");
            }
            return Regex.Replace(text.ToString(), @"[ \t]*\r\n[ \t]*", "\r\n").Trim();
        }

        public object Move(MAPIFolder destFldr)
        {
            var destination = (FolderClass)destFldr;
            ((FolderClass)Parent).Items.Remove(this);
            destination.Items.Add(this);
            Parent = destination;
            app.OnItemsChanged();
            return this;
        }
    }

    public class AddressEntryClass : AddressEntry
    {
        internal AddressEntryClass(string name, string address)
        {
            Name = string.IsNullOrEmpty(name) ? address : name;
            Address = address;
        }

        public string Name { get; }
        public string Address { get; }
    }

    public class RecipientClass : Recipient
    {
        internal RecipientClass(string name, string address)
        {
            Name = string.IsNullOrEmpty(name) ? address : name;
            Address = address;
        }

        public string Name { get; }
        public string Address { get; }
        public bool Resolved => !string.IsNullOrEmpty(Address);
        /// <summary>
        /// No address book lookup: any recipient with an address counts as resolved, whereas
        /// Outlook resolves names against the address book.
        /// </summary>
        public bool Resolve() => Resolved;
    }

    public class RecipientsClass : Recipients
    {
        readonly List<RecipientClass> recipients;

        internal RecipientsClass(IEnumerable<RecipientClass> recipients) => this.recipients = recipients.ToList();

        public int Count => recipients.Count;
        public IEnumerator GetEnumerator() => recipients.GetEnumerator();
    }

    public class PropertyAccessorClass : PropertyAccessor
    {
        const string TransportHeaders = "http://schemas.microsoft.com/mapi/proptag/0x007D001E";
        readonly MimeMessage message;

        internal PropertyAccessorClass(MimeMessage message) => this.message = message;

        public object GetProperty(string schemaName)
        {
            // Any other property throws here, whereas Outlook's PropertyAccessor reads MAPI
            // properties in general by their schema name.
            if (schemaName != TransportHeaders)
                throw new ArgumentException("Property not supported: " + schemaName);
            var headers = message.Body == null ? message.Headers : message.Headers.Concat(message.Body.Headers);
            return string.Concat(headers.Select(h => h.Field + ":" + Encoding.UTF8.GetString(h.RawValue)));
        }
    }

    public class SelectionClass : Selection
    {
        readonly List<MailItem> items;

        internal SelectionClass(IEnumerable<MailItem> items) => this.items = items.ToList();

        public int Count => items.Count;
        public object this[object index] => items[Convert.ToInt32(index) - 1];
        public IEnumerator GetEnumerator() => items.GetEnumerator();
    }

    public class ExplorerClass : Explorer, IWin32Window
    {
        MAPIFolder currentFolder;

        internal ExplorerClass()
        {
        }

        public IntPtr Handle { get; set; }
        public Selection Selection { get; private set; } = new SelectionClass(new MailItem[0]);

        public MAPIFolder CurrentFolder
        {
            get => currentFolder;
            set
            {
                currentFolder = value;
                Select();
            }
        }

        public void Select(params MailItem[] items) => Selection = new SelectionClass(items);
    }

    public class InspectorClass : Inspector, IWin32Window
    {
        internal InspectorClass(MailItem item) => CurrentItem = item;

        public IntPtr Handle { get; set; }
        public object CurrentItem { get; }
        public OlWindowState WindowState { get; set; } = OlWindowState.olNormalWindow;
    }
}
