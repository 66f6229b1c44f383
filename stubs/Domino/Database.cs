// A stand-in for Lotus Notes' Domino objects (see Session.cs): a database read from a DXL file,
// its views and folders, and a note collection of its documents.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace Domino
{
    public class NotesDatabase
    {
        internal readonly NotesSession Session;

        internal NotesDatabase(NotesSession session, string path)
        {
            Session = session;
            XmlDocument file = new XmlDocument();
            file.XmlResolver = null;
            file.Load(path);
            Title = file.DocumentElement.GetAttribute("title");
            Views = file.DocumentElement.ChildNodes.OfType<XmlElement>()
                .Where(e => e.LocalName == "view" || e.LocalName == "folder")
                .Select(e => new NotesView(this, e)).ToArray();
        }

        public string Title { get; private set; }

        /// <summary>The views and folders, in file order.</summary>
        public NotesView[] Views { get; private set; }

        /// <summary>The view or folder of that name, or null.</summary>
        public NotesView GetView(string name)
        {
            return Views.FirstOrDefault(v => v.Name == name);
        }

        public NotesDocument GetDocumentByID(string noteID)
        {
            return AllDocuments().FirstOrDefault(d => d.NoteID.Equals(noteID, StringComparison.OrdinalIgnoreCase));
        }

        public NotesNoteCollection CreateNoteCollection(bool selectAllFlag)
        {
            return new NotesNoteCollection(this, selectAllFlag);
        }

        /// <summary>Every document once, though several views may show it.</summary>
        internal IEnumerable<NotesDocument> AllDocuments()
        {
            return Views.SelectMany(v => v.Documents).GroupBy(d => d.NoteID).Select(g => g.First());
        }
    }

    public class NotesView
    {
        internal readonly List<NotesDocument> Documents;

        internal NotesView(NotesDatabase database, XmlElement element)
        {
            Name = element.GetAttribute("name");
            Documents = element.ChildNodes.OfType<XmlElement>().Where(e => e.LocalName == "document")
                .Select(e => new NotesDocument(database, e)).ToList();
        }

        public string Name { get; private set; }

        public int EntryCount
        {
            get { return Documents.Count; }
        }

        public NotesViewNavigator CreateViewNav(int cacheSize)
        {
            return new NotesViewNavigator(Documents);
        }
    }

    /// <summary>Walks a view's documents in file order; null past the last.</summary>
    public class NotesViewNavigator
    {
        private readonly List<NotesDocument> documents;

        internal NotesViewNavigator(List<NotesDocument> documents)
        {
            this.documents = documents;
        }

        public NotesViewEntry GetFirstDocument()
        {
            return Entry(0);
        }

        public NotesViewEntry GetNextDocument(NotesViewEntry entry)
        {
            return Entry(entry.Index + 1);
        }

        private NotesViewEntry Entry(int index)
        {
            return index < documents.Count ? new NotesViewEntry(documents[index], index) : null;
        }
    }

    public class NotesViewEntry
    {
        internal readonly int Index;

        internal NotesViewEntry(NotesDocument document, int index)
        {
            Document = document;
            Index = index;
        }

        public NotesDocument Document { get; private set; }
    }

    /// <summary>Its data notes are the database's documents; the stand-in holds no design notes.</summary>
    public class NotesNoteCollection
    {
        internal readonly NotesDatabase Database;
        private bool dataNotes;

        internal NotesNoteCollection(NotesDatabase database, bool selectAllFlag)
        {
            Database = database;
            dataNotes = selectAllFlag;
            Documents = new List<NotesDocument>();
        }

        internal List<NotesDocument> Documents { get; private set; }

        public bool SelectForms { get; set; }

        public void SelectAllDataNotes(bool selectorValue)
        {
            dataNotes = selectorValue;
        }

        public void SelectAllAdminNotes(bool selectorValue)
        {
        }

        public void SelectAllCodeElements(bool selectorValue)
        {
        }

        public void SelectAllDesignElements(bool selectorValue)
        {
        }

        public void SelectAllFormatElements(bool selectorValue)
        {
        }

        public void SelectAllIndexElements(bool selectorValue)
        {
        }

        public void BuildCollection()
        {
            Documents = dataNotes ? Database.AllDocuments().ToList() : new List<NotesDocument>();
        }
    }
}
