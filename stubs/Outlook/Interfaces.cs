// Stand-in for the Outlook object model (not the real Microsoft.Office.Interop.Outlook): only the types and members SpamBee calls.
using System.Collections;

namespace Microsoft.Office.Interop.Outlook
{
    public enum OlDefaultFolders
    {
        olFolderInbox = 6,
        olFolderJunk = 23
    }

    public enum OlWindowState
    {
        olMaximized = 0,
        olMinimized = 1,
        olNormalWindow = 2
    }

    public enum OlBodyFormat
    {
        olFormatUnspecified = 0,
        olFormatPlain = 1,
        olFormatHTML = 2,
        olFormatRichText = 3
    }

    public interface _Application
    {
        Explorers Explorers { get; }
        object ActiveWindow();
        NameSpace GetNamespace(string type);
    }

    /// <summary>
    /// The interop Application also inherits Outlook's application event interface; this stub
    /// inherits only _Application, so no Outlook event can be subscribed through it.
    /// </summary>
    public interface Application : _Application
    {
    }

    public interface Explorers
    {
        int Count { get; }
    }

    public interface Explorer
    {
        Selection Selection { get; }
        MAPIFolder CurrentFolder { get; set; }
    }

    public interface Inspector
    {
        object CurrentItem { get; }
        OlWindowState WindowState { get; set; }
    }

    public interface Selection : IEnumerable
    {
        int Count { get; }
        object this[object index] { get; }
    }

    public interface _MailItem
    {
        string Subject { get; }
        string Body { get; }
        string HTMLBody { get; }
        OlBodyFormat BodyFormat { get; }
        string EntryID { get; }
        bool UnRead { get; set; }
        bool Sent { get; }
        object Parent { get; }
        AddressEntry Sender { get; }
        string SenderEmailAddress { get; }
        string SenderName { get; }
        string ReplyRecipientNames { get; }
        Recipients Recipients { get; }
        Account SendUsingAccount { get; }
        PropertyAccessor PropertyAccessor { get; }
        object MAPIOBJECT { get; }
        void Save();
        object Move(MAPIFolder destFldr);
    }

    /// <summary>
    /// The interop MailItem also inherits the item event interface; this stub inherits only
    /// _MailItem.
    /// </summary>
    public interface MailItem : _MailItem
    {
    }

    public interface _RemoteItem
    {
        object MAPIOBJECT { get; }
    }

    public interface MAPIFolder
    {
        string Name { get; }
        string FullFolderPath { get; }
        Store Store { get; }
    }

    public interface Folder : MAPIFolder
    {
    }

    public interface Store
    {
        MAPIFolder GetDefaultFolder(OlDefaultFolders folderType);
    }

    public interface Recipients : IEnumerable
    {
        int Count { get; }
    }

    public interface Recipient
    {
        string Name { get; }
        string Address { get; }
        bool Resolve();
        bool Resolved { get; }
    }

    public interface Account
    {
        string SmtpAddress { get; }
        string UserName { get; }
        string DisplayName { get; }
    }

    public interface AddressEntry
    {
        string Name { get; }
        string Address { get; }
    }

    public interface NameSpace
    {
        MAPIFolder GetSharedDefaultFolder(Recipient recipient, OlDefaultFolders folderType);
    }

    public interface PropertyAccessor
    {
        object GetProperty(string schemaName);
    }
}
