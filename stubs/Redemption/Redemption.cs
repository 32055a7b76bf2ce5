// Stand-in for Redemption (not the real product): SafeMailItem.SaveAs as SpamBee calls it, writing the mail as RFC 822 text.
using System;
using MimeKit;
using Microsoft.Office.Interop.Outlook;

namespace Redemption
{
    public static class RedemptionLoader
    {
        public static SafeMailItem new_SafeMailItem() => new SafeMailItem();
    }

    public class SafeMailItem
    {
        const int olRFC822 = 1031;

        public object Item { get; set; }

        public void SaveAs(string path, int type)
        {
            if (type != olRFC822)
                throw new NotSupportedException("SaveAs type " + type);
            ((MimeMessage)((MailItem)Item).MAPIOBJECT).WriteTo(path);
        }
    }
}
