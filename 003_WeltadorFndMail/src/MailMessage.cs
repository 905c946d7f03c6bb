using System.Collections.Generic;

namespace Weltador.Fnd.Mail
{
   /// <summary>
   /// An outgoing mail's attachments.
   /// </summary>
   public class MailMessage
   {
      public List<Attachment> Attachments { get; } = new List<Attachment>();
   }
}
