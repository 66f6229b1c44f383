// A stand-in for Lotus Notes' Domino objects, a host program that these machines lack.
// It holds only the types and members that NsfToPstConvertor calls. A database is a file in DXL,
// Domino's XML form: a <database title='...'> root whose <view name='...'> and <folder name='...'>
// elements hold the <document> elements shown in them. That nesting is this stand-in's own way of
// saying which view shows what; a document shown in several views is repeated with the same noteid.
using System.IO;
using System.Text;
using System.Xml;

namespace Domino
{
    public class NotesSession
    {
        /// <summary>True: a MIME Body reads as its text. False: GetMIMEEntity gives its entities.</summary>
        public bool ConvertMime { get; set; } = true;

        public void Initialize(string password)
        {
        }

        /// <summary>Opens the DXL file; there is no server, and a missing file is not created.</summary>
        public NotesDatabase GetDatabase(string server, string path, bool createOnFail = true)
        {
            return new NotesDatabase(this, path);
        }

        public NotesDXLExporter CreateDXLExporter()
        {
            return new NotesDXLExporter();
        }

        public NotesStream CreateStream()
        {
            return new NotesStream();
        }
    }

    /// <summary>Text that a MIME entity writes into.</summary>
    public class NotesStream
    {
        internal readonly StringBuilder Content = new StringBuilder();
    }

    /// <summary>Writes documents as DXL text the way Domino does: single quotes, a DOCTYPE line and the DXL namespace.</summary>
    public class NotesDXLExporter
    {
        public const string Namespace = "http://www.lotus.com/dxl";

        /// <summary>Pictures are held as gif, jpeg or png already, so there is nothing to convert.</summary>
        public bool ConvertNotesbitmapsToGIF { get; set; }

        public string Export(NotesDocument document)
        {
            return Write(document.Element);
        }

        public string Export(NotesNoteCollection collection)
        {
            XmlDocument xml = new XmlDocument();
            XmlElement root = xml.CreateElement("database", Namespace);
            root.SetAttribute("title", collection.Database.Title);
            xml.AppendChild(root);
            foreach (NotesDocument document in collection.Documents)
            {
                root.AppendChild(xml.ImportNode(document.Element, true));
            }
            return Write(root);
        }

        private static string Write(XmlElement root)
        {
            StringWriter text = new StringWriter();
            text.Write("<?xml version='1.0' encoding='utf-8'?>\r\n<!DOCTYPE " + root.LocalName + " SYSTEM 'xmlschemas/domino_6_5_3.dtd'>\r\n");
            XmlTextWriter writer = new XmlTextWriter(text);
            writer.QuoteChar = '\'';
            root.WriteTo(writer);
            writer.Flush();
            return text.ToString();
        }
    }
}
