// A stand-in for Lotus Notes' Domino objects (see Session.cs): a document and its items, read from
// the DXL <document> element. An item holds <text>, <textlist>, <number>, <datetime>,
// <datetimelist>, <richtext>, an <object><file name='...'><filedata>base64</filedata></file></object>
// for a $FILE attachment, or, in this stand-in's own form, <mime>: the text of a MIME message.
// Notes may split one MIME message over several items of the same name; their texts join in order.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using MimeKit;

namespace Domino
{
    public enum IT_TYPE
    {
        TEXT,
        NUMBERS,
        DATETIMES,
        RICHTEXT,
        ATTACHMENT,
        MIME_PART
    }

    public class NotesDocument
    {
        internal readonly XmlElement Element;
        private readonly NotesDatabase database;

        internal NotesDocument(NotesDatabase database, XmlElement element)
        {
            this.database = database;
            Element = element;
            XmlElement noteinfo = element.ChildNodes.OfType<XmlElement>().FirstOrDefault(e => e.LocalName == "noteinfo");
            NoteID = noteinfo == null ? String.Empty : noteinfo.GetAttribute("noteid");
            UniversalID = noteinfo == null ? String.Empty : noteinfo.GetAttribute("unid");
            Items = element.ChildNodes.OfType<XmlElement>().Where(e => e.LocalName == "item")
                .Select(e => NotesItem.Create(this, e)).ToArray();
        }

        internal NotesSession Session
        {
            get { return database.Session; }
        }

        public string NoteID { get; private set; }

        public string UniversalID { get; private set; }

        public NotesItem[] Items { get; private set; }

        /// <summary>The first item of that name (names ignore case), or null.</summary>
        public NotesItem GetFirstItem(string name)
        {
            return Items.FirstOrDefault(i => i.Name.Equals(name, StringComparison.OrdinalIgnoreCase));
        }

        public object[] GetItemValue(string name)
        {
            NotesItem item = GetFirstItem(name);
            return item == null ? new object[0] : item.Values;
        }

        /// <summary>The $FILE attachment of that name, or null.</summary>
        public NotesEmbeddedObject GetAttachment(string fileName)
        {
            return Items.Where(i => i.type == IT_TYPE.ATTACHMENT)
                .SelectMany(i => i.Elements("file"))
                .Where(f => f.GetAttribute("name") == fileName)
                .Select(f => new NotesEmbeddedObject(fileName, Convert.FromBase64String(f.InnerText.Trim())))
                .FirstOrDefault();
        }

        /// <summary>The root entity of a MIME item; null while the session converts MIME, or for an item that holds none.</summary>
        public NotesMIMEEntity GetMIMEEntity(string name)
        {
            MimeMessage message = Session.ConvertMime ? null : MimeOf(name);
            return message == null ? null : new NotesMIMEEntity(message.Body, null);
        }

        internal MimeMessage MimeOf(string name)
        {
            string[] parts = Items.Where(i => i.type == IT_TYPE.MIME_PART && i.Name.Equals(name, StringComparison.OrdinalIgnoreCase))
                .Select(i => i.Element.InnerText).ToArray();
            if (parts.Length == 0)
            {
                return null;
            }
            return MimeMessage.Load(new MemoryStream(Encoding.UTF8.GetBytes(String.Concat(parts).TrimStart())));
        }
    }

    public class NotesItem
    {
        internal readonly XmlElement Element;
        protected readonly NotesDocument Document;

        internal NotesItem(NotesDocument document, XmlElement element, IT_TYPE type)
        {
            Document = document;
            Element = element;
            Name = element.GetAttribute("name");
            this.type = type;
        }

        internal static NotesItem Create(NotesDocument document, XmlElement element)
        {
            XmlElement value = element.ChildNodes.OfType<XmlElement>().FirstOrDefault();
            switch (value == null ? String.Empty : value.LocalName)
            {
                case "richtext":
                    return new NotesRichTextItem(document, element);
                case "object":
                    return new NotesItem(document, element, IT_TYPE.ATTACHMENT);
                case "mime":
                    return new NotesItem(document, element, IT_TYPE.MIME_PART);
                case "number":
                case "numberlist":
                    return new NotesItem(document, element, IT_TYPE.NUMBERS);
                case "datetime":
                case "datetimelist":
                    return new NotesItem(document, element, IT_TYPE.DATETIMES);
                default:
                    return new NotesItem(document, element, IT_TYPE.TEXT);
            }
        }

        public string Name { get; private set; }

        public IT_TYPE type { get; private set; }

        /// <summary>The values: strings, numbers, dates; for $FILE the file's name.</summary>
        public object[] Values
        {
            get
            {
                switch (type)
                {
                    case IT_TYPE.ATTACHMENT:
                        return Elements("file").Select(f => (object)f.GetAttribute("name")).ToArray();
                    case IT_TYPE.NUMBERS:
                        return Leaves("number").Select(v => (object)Double.Parse(v, CultureInfo.InvariantCulture)).ToArray();
                    case IT_TYPE.DATETIMES:
                        return Leaves("datetime").Select(v => (object)ParseDateTime(v)).ToArray();
                    case IT_TYPE.TEXT:
                        return Leaves("text").Select(v => (object)v.Replace("\n", "\r\n")).ToArray();
                    default:
                        return new object[] { Text };
                }
            }
        }

        /// <summary>The values as text, several joined by ";".</summary>
        public virtual string Text
        {
            get
            {
                if (type == IT_TYPE.MIME_PART)
                {
                    MimeMessage message = Document.Session.ConvertMime ? Document.MimeOf(Name) : null;
                    return message == null ? String.Empty : (message.TextBody ?? message.HtmlBody ?? String.Empty).Replace("\r\n", "\n").Replace("\n", "\r\n");
                }
                return String.Join(";", Values.Select(v => v is DateTime ? ((DateTime)v).ToString(CultureInfo.CurrentCulture) : Convert.ToString(v, CultureInfo.CurrentCulture)));
            }
        }

        public int ValueLength
        {
            get { return Encoding.UTF8.GetByteCount(Text); }
        }

        /// <summary>The DXL elements of that name inside the item.</summary>
        internal IEnumerable<XmlElement> Elements(string name)
        {
            return Element.GetElementsByTagName(name, NotesDXLExporter.Namespace).OfType<XmlElement>();
        }

        protected IEnumerable<string> Leaves(string name)
        {
            return Elements(name).Select(e => e.InnerText);
        }

        /// <summary>DXL writes 20240105T093000,00+01 or 20240105; the zone is left aside.</summary>
        private static DateTime ParseDateTime(string value)
        {
            value = value.Trim();
            return value.Length >= 15 && value[8] == 'T'
                ? DateTime.ParseExact(value.Substring(0, 15), "yyyyMMdd'T'HHmmss", CultureInfo.InvariantCulture)
                : DateTime.ParseExact(value.Substring(0, 8), "yyyyMMdd", CultureInfo.InvariantCulture);
        }
    }

    public class NotesRichTextItem : NotesItem
    {
        internal NotesRichTextItem(NotesDocument document, XmlElement element)
            : base(document, element, IT_TYPE.RICHTEXT)
        {
        }

        /// <summary>The paragraphs' text, a line each.</summary>
        public override string Text
        {
            get
            {
                return String.Join("\r\n", Leaves("par"));
            }
        }

        /// <summary>The attached files that the rich text's attachmentrefs name.</summary>
        public NotesEmbeddedObject[] EmbeddedObjects
        {
            get
            {
                return Elements("attachmentref")
                    .Select(a => Document.GetAttachment(a.GetAttribute("name"))).Where(o => o != null).ToArray();
            }
        }
    }

    public class NotesEmbeddedObject
    {
        private readonly byte[] content;

        internal NotesEmbeddedObject(string name, byte[] content)
        {
            Name = name;
            this.content = content;
        }

        public string Name { get; private set; }

        public void ExtractFile(string path)
        {
            File.WriteAllBytes(path, content);
        }
    }

    /// <summary>One entity of a MIME item, parsed by MimeKit.</summary>
    public class NotesMIMEEntity
    {
        private readonly MimeEntity entity;
        private readonly NotesMIMEEntity parent;

        internal NotesMIMEEntity(MimeEntity entity, NotesMIMEEntity parent)
        {
            this.entity = entity;
            this.parent = parent;
        }

        /// <summary>The major type: "multipart", "text", "image"...</summary>
        public string ContentType
        {
            get { return entity.ContentType.MediaType; }
        }

        /// <summary>The decoded text of a text part; empty for any other.</summary>
        public string ContentAsText
        {
            get
            {
                TextPart text = entity as TextPart;
                return text == null ? String.Empty : text.Text;
            }
        }

        /// <summary>MimeKit hands the content over decoded already.</summary>
        public void DecodeContent()
        {
        }

        public void GetContentAsText(NotesStream stream, bool decoded)
        {
            stream.Content.Append(ContentAsText);
        }

        public NotesMIMEEntity GetFirstChildEntity()
        {
            Multipart multipart = entity as Multipart;
            return multipart == null || multipart.Count == 0 ? null : new NotesMIMEEntity(multipart[0], this);
        }

        public NotesMIMEEntity GetNextSibling()
        {
            if (parent == null)
            {
                return null;
            }
            Multipart siblings = (Multipart)parent.entity;
            int next = siblings.IndexOf(entity) + 1;
            return next < siblings.Count ? new NotesMIMEEntity(siblings[next], parent) : null;
        }

        public NotesMIMEEntity GetParentEntity()
        {
            return parent;
        }
    }
}
