// Replaces the Aspose.Email.Mapi types that NsfToPstConvertor calls (see MailMessage.cs).
// A MapiMessage holds the MIME message built by MimeKit; .eml goes out as it is, .emlx with Apple
// Mail's byte count and property list around it, and .msg through MsgKit's EML to MSG converter.
// MapiContact and MapiCalendar hold what ConvertForm sets on them.
using System;
using System.IO;
using MimeKit;

namespace Aspose.Email.Mapi
{
    public class MapiMessage
    {
        private MapiMessage(MimeMessage mime)
        {
            Mime = mime;
        }

        internal MimeMessage Mime { get; private set; }

        public static MapiMessage FromMailMessage(MailMessage message, MapiConversionOptions options)
        {
            return new MapiMessage(message.ToMime());
        }

        public MailMessage ToMailMessage(MailConversionOptions options)
        {
            return new MailMessage(Mime);
        }

        /// <summary>What follows the message in an .emlx file: its flags as a property list, none set.</summary>
        private const string EmlxProperties = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n"
            + "<!DOCTYPE plist PUBLIC \"-//Apple//DTD PLIST 1.0//EN\" \"http://www.apple.com/DTDs/PropertyList-1.0.dtd\">\n"
            + "<plist version=\"1.0\">\n<dict>\n\t<key>flags</key>\n\t<integer>0</integer>\n</dict>\n</plist>\n";

        public void Save(string fileName, SaveOptions options)
        {
            using (FileStream file = File.Create(fileName))
            {
                if (options == SaveOptions.DefaultMsg)
                {
                    MemoryStream eml = new MemoryStream();
                    Mime.WriteTo(eml);
                    eml.Position = 0;
                    MsgKit.Converter.ConvertEmlToMsg(eml, file);
                }
                else if (options == SaveOptions.DefaultEmlx)
                {
                    MemoryStream eml = new MemoryStream();
                    Mime.WriteTo(new FormatOptions { NewLineFormat = NewLineFormat.Unix }, eml);
                    Write(file, eml.Length + "\n");
                    eml.WriteTo(file);
                    Write(file, EmlxProperties);
                }
                else
                {
                    Mime.WriteTo(file);
                }
            }
        }

        private static void Write(Stream file, string text)
        {
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(text);
            file.Write(bytes, 0, bytes.Length);
        }
    }

    public enum OutlookMessageFormat
    {
        Unicode
    }

    /// <summary>The conversion always keeps the addresses, dates and body as they were set.</summary>
    public class MapiConversionOptions
    {
        public OutlookMessageFormat Format { get; set; }
        public bool PreserveEmbeddedMessageFormat { get; set; }
        public bool PreserveOriginalAddresses { get; set; }
        public bool PreserveOriginalDates { get; set; }
        public bool PreserveSignature { get; set; }
        public bool UseBodyCompression { get; set; }
    }

    public class MailConversionOptions
    {
    }

    /// <summary>A contact or appointment that a PST folder takes.</summary>
    public interface IMapiMessageItem
    {
    }

    public class MapiContact : IMapiMessageItem
    {
        public MapiContact()
        {
            NameInfo = new ContactName();
            ProfessionalInfo = new ContactProfession();
            Telephones = new ContactTelephones();
            PhysicalAddresses = new ContactAddresses();
            ElectronicAddresses = new ContactElectronicAddresses();
            PersonalInfo = new ContactPersonalInfo();
        }

        public ContactName NameInfo { get; set; }
        public ContactProfession ProfessionalInfo { get; set; }
        public ContactTelephones Telephones { get; set; }
        public ContactAddresses PhysicalAddresses { get; set; }
        public ContactElectronicAddresses ElectronicAddresses { get; set; }
        public ContactPersonalInfo PersonalInfo { get; set; }
        public string[] Categories { get; set; }
    }

    public class ContactName
    {
        public string DisplayName { get; set; }
        public string GivenName { get; set; }
        public string MiddleName { get; set; }
        public string Surname { get; set; }
    }

    public class ContactProfession
    {
        public string Title { get; set; }
        public string CompanyName { get; set; }
        public string DepartmentName { get; set; }
    }

    public class ContactTelephones
    {
        public string MobileTelephoneNumber { get; set; }
        public string BusinessTelephoneNumber { get; set; }
        public string HomeTelephoneNumber { get; set; }
    }

    public class ContactAddresses
    {
        public ContactAddresses()
        {
            WorkAddress = new ContactAddress();
            HomeAddress = new ContactAddress();
        }

        public ContactAddress WorkAddress { get; set; }
        public ContactAddress HomeAddress { get; set; }
    }

    public class ContactAddress
    {
        public string Street { get; set; }
        public string City { get; set; }
        public string StateOrProvince { get; set; }
        public string PostalCode { get; set; }
        public string Country { get; set; }
    }

    public class ContactElectronicAddresses
    {
        public ContactElectronicAddresses()
        {
            BusinessFax = new ContactFax();
            HomeFax = new ContactFax();
        }

        public string Email1 { get; set; }
        public ContactFax BusinessFax { get; set; }
        public ContactFax HomeFax { get; set; }
    }

    public class ContactFax
    {
        public string FaxNumber { get; set; }
    }

    public class ContactPersonalInfo
    {
        public string BusinessHomePage { get; set; }
    }

    public class MapiCalendar : IMapiMessageItem
    {
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
    }
}
