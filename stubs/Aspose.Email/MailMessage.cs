// Replaces the Aspose.Email types that NsfToPstConvertor calls (that package is paid and not used).
// Written from ConvertForm's calls: a MailMessage and its parts become a MIME message through MimeKit.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Text;
using MimeKit;

namespace Aspose.Email
{
    public class MailMessage
    {
        private readonly MimeMessage converted;
        private string from;
        private string sender;

        public MailMessage()
        {
            Headers = new NameValueCollection();
            AlternateViews = new List<AlternateView>();
            Attachments = new AttachmentCollection();
        }

        internal MailMessage(MimeMessage converted) : this()
        {
            this.converted = converted;
        }

        /// <summary>Addresses separated by ";".</summary>
        public string To { get; set; }

        public string CC { get; set; }

        public string Bcc { get; set; }

        /// <summary>Throws FormatException for a value that is not an e-mail address.</summary>
        public string From
        {
            get { return from; }
            set { from = Address(value); }
        }

        public string Sender
        {
            get { return sender; }
            set { sender = Address(value); }
        }

        public NameValueCollection Headers { get; private set; }

        public string Subject { get; set; }

        public DateTime Date { get; set; }

        public string Body { get; set; }

        public string HtmlBody { get; set; }

        public bool IsBodyHtml { get; set; }

        /// <summary>Kept for the caller; the body parts are written in UTF-8.</summary>
        public Encoding BodyEncoding { get; set; }

        public bool IsDraft { get; set; }

        public List<AlternateView> AlternateViews { get; private set; }

        public AttachmentCollection Attachments { get; private set; }

        private static string Address(string value)
        {
            MailboxAddress mailbox;
            if (value != null && !(MailboxAddress.TryParse(value, out mailbox) && mailbox.Address.Contains("@")))
            {
                throw new FormatException("Not an e-mail address: " + value);
            }
            return value;
        }

        /// <summary>
        /// The MIME message: the HTML body (HtmlBody, else the last alternate view's), the plain Body,
        /// every view's linked resources as related parts, and the attachments. A header set twice
        /// keeps its last value; a raw From header stands only where no From address was set.
        /// </summary>
        internal MimeMessage ToMime()
        {
            if (converted != null)
            {
                return converted;
            }
            MimeMessage message = new MimeMessage();
            foreach (string name in Headers.AllKeys)
            {
                if (!(name.Equals("From", StringComparison.OrdinalIgnoreCase) && from != null))
                {
                    foreach (string value in Headers.GetValues(name))
                    {
                        message.Headers.Replace(name, value);
                    }
                }
            }
            if (from != null)
            {
                message.From.Add(MailboxAddress.Parse(from));
            }
            if (sender != null)
            {
                message.Sender = MailboxAddress.Parse(sender);
            }
            AddAddresses(message.To, To);
            AddAddresses(message.Cc, CC);
            AddAddresses(message.Bcc, Bcc);
            message.Subject = Subject ?? String.Empty;
            if (Date != default(DateTime))
            {
                message.Date = Date;
            }

            BodyBuilder builder = new BodyBuilder();
            AlternateView lastView = AlternateViews.LastOrDefault();
            builder.HtmlBody = IsBodyHtml && !String.IsNullOrEmpty(HtmlBody) ? HtmlBody : lastView == null ? null : lastView.Content;
            builder.TextBody = String.IsNullOrEmpty(Body) ? null : Body;
            foreach (LinkedResource resource in AlternateViews.SelectMany(v => v.LinkedResources))
            {
                builder.LinkedResources.Add(new MimePart(resource.MediaType)
                {
                    Content = new MimeContent(new MemoryStream(resource.Content)),
                    ContentId = resource.ContentId,
                    ContentTransferEncoding = ContentEncoding.Base64
                });
            }
            foreach (Attachment attachment in Attachments)
            {
                builder.Attachments.Add(attachment.Name, attachment.Content);
            }
            message.Body = builder.ToMessageBody();
            return message;
        }

        private static void AddAddresses(InternetAddressList list, string addresses)
        {
            foreach (string part in (addresses ?? String.Empty).Split(';').Select(a => a.Trim()).Where(a => a.Length > 0))
            {
                MailboxAddress mailbox;
                list.Add(MailboxAddress.TryParse(part, out mailbox) ? mailbox : new MailboxAddress(part, String.Empty));
            }
        }
    }

    public class AlternateView
    {
        private AlternateView(string content, Mime.ContentType contentType)
        {
            Content = content;
            ContentType = contentType;
            LinkedResources = new List<LinkedResource>();
        }

        public static AlternateView CreateAlternateViewFromString(string content, Mime.ContentType contentType)
        {
            return new AlternateView(content, contentType);
        }

        public static AlternateView CreateAlternateViewFromString(string content, Encoding contentEncoding, string mediaType)
        {
            return new AlternateView(content, new Mime.ContentType(mediaType));
        }

        internal string Content { get; private set; }

        public Mime.ContentType ContentType { get; private set; }

        public List<LinkedResource> LinkedResources { get; private set; }
    }

    /// <summary>A picture that the HTML shows by its content id; read in full when it is made.</summary>
    public class LinkedResource
    {
        public LinkedResource(Stream contentStream, string mediaType)
        {
            MemoryStream copy = new MemoryStream();
            contentStream.CopyTo(copy);
            Content = copy.ToArray();
            MediaType = mediaType;
        }

        public LinkedResource(string fileName, string mediaType)
        {
            Content = File.ReadAllBytes(fileName);
            MediaType = mediaType;
        }

        internal byte[] Content { get; private set; }

        internal string MediaType { get; private set; }

        public string ContentId { get; set; }

        /// <summary>Pictures are always written in base64.</summary>
        public Mime.TransferEncoding TransferEncoding { get; set; }
    }

    /// <summary>A file attached to a message; read in full when it is made.</summary>
    public class Attachment
    {
        public Attachment(string fileName)
        {
            Name = Path.GetFileName(fileName);
            Content = File.ReadAllBytes(fileName);
        }

        internal string Name { get; private set; }

        internal byte[] Content { get; private set; }
    }

    public class AttachmentCollection : List<Attachment>, IDisposable
    {
        public void Dispose()
        {
            Clear();
        }
    }

    public class SaveOptions
    {
        public static readonly SaveOptions DefaultEml = new SaveOptions();
        public static readonly SaveOptions DefaultEmlx = new SaveOptions();
        public static readonly SaveOptions DefaultMsg = new SaveOptions();
    }
}

namespace Aspose.Email.Mime
{
    public class ContentType
    {
        public ContentType(string mediaType)
        {
            MediaType = mediaType;
        }

        public string MediaType { get; private set; }

        public string CharSet { get; set; }
    }

    public enum TransferEncoding
    {
        Base64
    }
}
