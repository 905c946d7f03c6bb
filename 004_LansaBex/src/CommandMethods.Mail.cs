using System.Threading;
using System.Windows.Forms;
using Microsoft.Office.Interop.Outlook;

namespace LansaBex
{
    public partial class CommandMethods
    {
        // Composes a mail in Outlook and waits until the user has closed it.
        private void SendEmailUsingOutlook(string to, string subject, string body, string filename)
        {
            var outlookApp = new Microsoft.Office.Interop.Outlook.Application();
            outlookMessage = (MailItem)outlookApp.CreateItem(OlItemType.olMailItem);
            if (to != null)
                outlookMessage.To = to;
            outlookMessage.Subject = subject;
            outlookMessage.Body = body;
            if (filename != null)
            {
                foreach (string file in filename.Split(RS))
                    outlookMessage.Attachments.Add(new Weltador.Fnd.Mail.Attachment(AgentUtils.DefaultToDownloadFolder(file)).PathName);
            }
            mailWasSent = false;
            ((ItemEvents_10_Event)outlookMessage).Send += MailItem_onSend;
            ((ItemEvents_10_Event)outlookMessage).Close += MailItem_onClose;
            _context = new ApplicationContext();
            using (var closed = new ManualResetEvent(false))
            {
                _context.ThreadExit += (s, e) => closed.Set();
                outlookMessage.Display(false);
                closed.WaitOne();
            }
            logger.log("Mail was sent: " + mailWasSent);
        }
    }
}
