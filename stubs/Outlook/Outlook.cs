/*
 * STAND-IN for the Outlook interop assembly (Microsoft.Office.Interop.Outlook). Outlook is a host
 * program that is not on this machine; this assembly has only the members the agent calls.
 * MailItem.Display writes the composed mail (recipients, subject, body, attachments) as an .eml
 * file into the folder named by the environment setting OUTLOOK_STANDIN_OUTBOX (default: the
 * system temp folder), then raises Send and Close as a user who sends the mail would.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Microsoft.Office.Interop.Outlook
{
    public enum OlItemType { olMailItem = 0 }

    public delegate void ItemEvents_10_SendEventHandler(ref bool Cancel);
    public delegate void ItemEvents_10_CloseEventHandler(ref bool Cancel);

    public interface ItemEvents_10_Event
    {
        event ItemEvents_10_SendEventHandler Send;
        event ItemEvents_10_CloseEventHandler Close;
    }

    public class Application
    {
        public object CreateItem(OlItemType itemType) => new MailItem();
    }

    public class Attachments
    {
        internal readonly List<string> Paths = new List<string>();
        public void Add(object source) => Paths.Add((string)source);
    }

    public class MailItem : ItemEvents_10_Event
    {
        public string To { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
        public Attachments Attachments { get; } = new Attachments();
        public event ItemEvents_10_SendEventHandler Send;
        public event ItemEvents_10_CloseEventHandler Close;

        public void Display(object modal)
        {
            string outbox = Environment.GetEnvironmentVariable("OUTLOOK_STANDIN_OUTBOX");
            if (string.IsNullOrEmpty(outbox)) outbox = Path.GetTempPath();
            Directory.CreateDirectory(outbox);
            using (var mail = new System.Net.Mail.MailMessage("agent@localhost", string.IsNullOrEmpty(To) ? "user@localhost" : To))
            {
                mail.Subject = Subject;
                mail.Body = Body;
                foreach (string path in Attachments.Paths)
                    mail.Attachments.Add(new System.Net.Mail.Attachment(path));
                var smtp = new System.Net.Mail.SmtpClient
                {
                    DeliveryMethod = System.Net.Mail.SmtpDeliveryMethod.SpecifiedPickupDirectory,
                    PickupDirectoryLocation = outbox
                };
                smtp.Send(mail);
            }
            bool cancel = false;
            Send?.Invoke(ref cancel);
            Close?.Invoke(ref cancel);
        }
    }
}
