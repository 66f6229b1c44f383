// Replaces the Aspose.Email storage types that NsfToPstConvertor calls (see MailMessage.cs).
// MboxrdStorageWriter writes a real mboxrd file. PersonalStorage is a plain stand-in: no served
// package writes Outlook's PST format, so it writes a readable XML file of the folder tree with,
// in each folder, every message as its EML text and every contact and appointment with its fields.
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using System.Xml.Serialization;
using Aspose.Email.Mapi;
using MimeKit;

namespace Aspose.Email.Storage.Pst
{
    public enum FileFormatVersion
    {
        Unicode
    }

    public enum StandardIpmFolder
    {
        Contacts,
        Appointments
    }

    public class PersonalStorage : IDisposable
    {
        private readonly string path;
        private readonly XDocument file;

        private PersonalStorage(string path, FileFormatVersion version)
        {
            this.path = path;
            XElement root = new XElement("pst", new XAttribute("format", version));
            file = new XDocument(root);
            file.Save(path);
            RootFolder = new FolderInfo(root);
        }

        public static PersonalStorage Create(string path, FileFormatVersion version)
        {
            return new PersonalStorage(path, version);
        }

        public FolderInfo RootFolder { get; private set; }

        public FolderInfo CreatePredefinedFolder(string name, StandardIpmFolder kind)
        {
            FolderInfo folder = RootFolder.AddSubFolder(name);
            folder.Element.SetAttributeValue("kind", kind);
            return folder;
        }

        /// <summary>Writes everything out.</summary>
        public void Dispose()
        {
            file.Save(path);
        }
    }

    public class FolderInfo
    {
        internal readonly XElement Element;

        internal FolderInfo(XElement element)
        {
            Element = element;
        }

        /// <summary>The subfolder of that name, or null.</summary>
        public FolderInfo GetSubFolder(string name)
        {
            XElement folder = Element.Elements("folder").FirstOrDefault(f => (string)f.Attribute("name") == name);
            return folder == null ? null : new FolderInfo(folder);
        }

        public FolderInfo AddSubFolder(string name)
        {
            XElement folder = new XElement("folder", new XAttribute("name", name));
            Element.Add(folder);
            return new FolderInfo(folder);
        }

        public void AddMessage(MapiMessage message)
        {
            Element.Add(new XElement("message", new XCData(message.Mime.ToString())));
        }

        /// <summary>Keeps a copy of the item as it is now.</summary>
        public void AddMapiMessageItem(IMapiMessageItem item)
        {
            XDocument copy = new XDocument();
            using (var writer = copy.CreateWriter())
            {
                new XmlSerializer(item.GetType()).Serialize(writer, item);
            }
            copy.Root.RemoveAttributes();
            Element.Add(copy.Root);
        }
    }
}

namespace Aspose.Email.Storage.Mbox
{
    public abstract class MboxStorageWriter : IDisposable
    {
        public abstract void WriteMessage(MailMessage message);

        public abstract void Dispose();
    }

    /// <summary>
    /// Writes messages in mboxrd form: each after a "From sender date" line, and every line that
    /// starts with any number of ">" and then "From " gets one more ">".
    /// </summary>
    public class MboxrdStorageWriter : MboxStorageWriter
    {
        private static readonly Encoding Bytes = Encoding.GetEncoding("iso-8859-1");
        private static readonly Regex FromLine = new Regex("^>*From ");
        private readonly StreamWriter writer;

        /// <summary>Creates the file; the writer owns it, so leaveOpen has nothing to keep open.</summary>
        public MboxrdStorageWriter(string path, bool leaveOpen)
        {
            writer = new StreamWriter(File.Create(path), Bytes);
            writer.NewLine = "\n";
        }

        public override void WriteMessage(MailMessage message)
        {
            MimeMessage mime = message.ToMime();
            MailboxAddress sender = mime.From.Mailboxes.FirstOrDefault();
            DateTime date = mime.Date.UtcDateTime;
            writer.WriteLine("From " + (sender == null ? "MAILER-DAEMON" : sender.Address) + " "
                + date.ToString("ddd MMM ", System.Globalization.CultureInfo.InvariantCulture) + date.Day.ToString().PadLeft(2)
                + date.ToString(" HH:mm:ss yyyy", System.Globalization.CultureInfo.InvariantCulture));
            MemoryStream text = new MemoryStream();
            mime.WriteTo(new FormatOptions { NewLineFormat = NewLineFormat.Unix }, text);
            foreach (string line in Bytes.GetString(text.ToArray()).TrimEnd('\n').Split('\n'))
            {
                writer.WriteLine(FromLine.IsMatch(line) ? ">" + line : line);
            }
            writer.WriteLine();
        }

        public override void Dispose()
        {
            writer.Dispose();
        }
    }
}
