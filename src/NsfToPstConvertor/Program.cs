/*
 * Starts the Windows Forms application on MainForm and holds static helpers: shared flags and
 * messages, an HTML line-break collapser, and a Domino path that pulls attachments out of an NSF
 * database. The Domino steps chain by their types. GetFromNSFdb exports the whole database as a
 * DXL XmlDocument, and ParseKeys turns that document into Values pairs of file name and note ID.
 * GetDocuments then looks each pair up in an open NotesDatabase and writes the file, skipping any
 * path outside the output folder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Domino;
using System.Xml;
using System.Text;
using System.IO;

namespace NsfToPstConvertor
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm());
        }
        public static bool isFolder = true;
        public static bool isDemo = false;
        public static bool isUUID = true;
        public static bool isAllSelected = false;
        public static string MESSDemo = "Folder will get processed."+Environment.NewLine;
        public static string MESS = "Required Files Successfully created at desired location.";
        /// <summary>
        /// Returns no copies of "&lt;br /&gt;" with nothing between them; zero or a negative count
        /// gives an empty string, and getBR(3) gives "&lt;br /&gt;&lt;br /&gt;&lt;br /&gt;".
        /// </summary>
        public static string getBR(int no)
        {
            StringBuilder sb = new StringBuilder();
            for(int i=0;i<no;i++)
            {
                sb.Append("<br />");
            }
            return sb.ToString();
        }

        public static string getString(string TextBx)
        {
            // Splits on Environment.NewLine only, so runs of tags are collapsed within one line,
            // and lines broken by a bare "\n" stay together.
            string[] strs = TextBx.Split(new string[] { Environment.NewLine }, StringSplitOptions.None);
            StringBuilder sb = new StringBuilder();
            foreach (string str in strs)
            {
                string orig = str;
                // The passes go from ten tags down to three, and each replaces every
                // non-overlapping run with two. A run of 12 becomes 2+2=4 after the ten-pass, then
                // 2 at the four-pass. A run of 25 becomes 2+2+5=9, then 2 at the nine-pass.
                if (orig.Contains(getBR(10)))
                {
                    orig = orig.Replace(getBR(10), getBR(2));
                }
                if (orig.Contains(getBR(9)))
                {
                    orig = orig.Replace(getBR(9), getBR(2));
                }
                if (orig.Contains(getBR(8)))
                {
                    orig = orig.Replace(getBR(8), getBR(2));
                }
                if (orig.Contains(getBR(7)))
                {
                    orig = orig.Replace(getBR(7), getBR(2));
                }
                if (orig.Contains(getBR(6)))
                {
                    orig = orig.Replace(getBR(6), getBR(2));
                }
                if (orig.Contains(getBR(5)))
                {
                    orig = orig.Replace(getBR(5), getBR(2));
                }
                if (orig.Contains(getBR(4)))
                {
                    orig = orig.Replace(getBR(4), getBR(2));
                }
                if (orig.Contains(getBR(3)))
                {
                    orig = orig.Replace(getBR(3), getBR(2));
                }
                if (orig.Contains(getBR(2)))
                {
                    orig = orig.Replace(getBR(2), getBR(2));
                }
                // AppendLine adds a newline after every piece, so the result always ends with
                // Environment.NewLine even if the input did not.
                sb.AppendLine(orig);
            }
            return sb.ToString();
        }

        public static void GetDocuments(string fileName)
        {
            XmlDocument xd = GetFromNSFdb(fileName);
        }
        public static XmlDocument GetFromNSFdb(string strNSFdbName)
        {
            try
            {
                NotesSession s = null;
                //Initialize the session
                s = new NotesSession();
                s.Initialize("");
                //Get a handle to the NSF database
                NotesDatabase dbSession;
                dbSession = s.GetDatabase("", strNSFdbName, false);
                //Get a collection of the documents that we want to DXL dump
                NotesNoteCollection collection;
                collection = dbSession.CreateNoteCollection(true);
                collection.SelectAllAdminNotes(true);
                collection.SelectAllCodeElements(true);
                collection.SelectAllDataNotes(true);
                collection.SelectAllDesignElements(true);
                collection.SelectAllFormatElements(true);
                collection.SelectAllIndexElements(true);
                collection.SelectForms = true;
                // The Select calls only set what to include; BuildCollection, run after them,
                // fills the collection that Export reads.
                collection.BuildCollection();
                //Need to export the DXL
                NotesDXLExporter exporter = null;
                exporter = s.CreateDXLExporter();
                //Export the DXL content from the notes database into a string
                string strDXL;
                strDXL = exporter.Export(collection);
                //Remove the doctype line and namespace directives
                string strCleanDXL;
                // Dropping the DOCTYPE and the default namespace lets later lookups such as
                // TempDoc["database"] use plain element names; only this exact DOCTYPE text is
                // removed.
                strCleanDXL = strDXL.Replace("<!DOCTYPE database SYSTEM 'xmlschemas/domino_6_5_3.dtd'>", "").Replace("xmlns='http://www.lotus.com/dxl'", "");
                //Create and load an xml document and return
                System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                doc.XmlResolver = null;
                doc.LoadXml(strCleanDXL);
                return doc;
            }
            catch (Exception ex)
            {
                // Any failure, from session start to XML parsing, surfaces as an
                // InvalidOperationException that names the database and keeps the cause as
                // InnerException.
                throw new InvalidOperationException("The database " + strNSFdbName + " could not be exported as DXL.", ex);
            }
        }
        public static List<Values> ParseKeys(XmlDocument TempDoc, string strNSFdbName, out string DocumentName)
        {
            XmlNode doc = TempDoc["database"];
            DocumentName = doc.Attributes["title"].Value;
            List<Values> Keys = new List<Values>();
            // strNoteID lives outside the loop, so a note with no noteinfo noteid keeps the ID of
            // the previous note, or "" for the first note.
            string strNoteID = "", FileName = "";
            foreach (XmlNode tempNode in doc.ChildNodes)
            {
                if (!tempNode.HasChildNodes)
                    continue;
                foreach (XmlNode tempNode2 in tempNode.ChildNodes)
                {
                    if (tempNode2.Name.Equals("noteinfo", StringComparison.CurrentCultureIgnoreCase) && tempNode2.Attributes["noteid"] != null)
                    {
                        strNoteID = tempNode2.Attributes["noteid"].Value;
                        break;
                    }
                }
                foreach (XmlNode tempNode3 in tempNode.ChildNodes)
                {
                    // Only item elements named $FILE, in any case, that have children are searched
                    // for attachments.
                    if (!tempNode3.HasChildNodes || !tempNode3.Name.Equals("item", StringComparison.CurrentCultureIgnoreCase) || tempNode3.Attributes["name"] == null || !tempNode3.Attributes["name"].Value.Equals("$FILE", StringComparison.CurrentCultureIgnoreCase))
                        continue;
                    //now we get the name the names of the nodes
                    foreach (XmlNode tempNode4 in tempNode3.ChildNodes)
                    {
                        if (!tempNode4.Name.Equals("object", StringComparison.CurrentCultureIgnoreCase))
                            continue;
                        foreach (XmlNode tempNode5 in tempNode4.ChildNodes)
                        {
                            // Each file element adds one pair, so a note with three attachments
                            // yields three Values sharing its note ID.
                            if (tempNode5.Name.Equals("file", StringComparison.CurrentCultureIgnoreCase))
                            {
                                FileName = tempNode5.Attributes["name"].Value;
                                Values obj = new Values();
                                obj.Key = FileName;
                                obj.Value = strNoteID;
                                Keys.Add(obj);
                            }
                        }
                    }
                }
            }
            return Keys;
        }
        public static void GetDocuments(List<Values> Docs, string OutputDirectory, NotesDatabase dbNotes)
        {
            foreach (Values val in Docs)
            {
                // val.Key comes from the DXL file name, so it can contain path parts; the check
                // below skips any target that resolves outside OutputDirectory.
                string target = OutputDirectory + "/" + val.Key;
                if (!IsInsideFolder(OutputDirectory, target))
                    continue;
                // The note ID string picks the document and the file name picks the attachment;
                // ExtractFile then writes it to target.
                NotesDocument doc = dbNotes.GetDocumentByID(val.Value);
                NotesEmbeddedObject notesEO = doc.GetAttachment(val.Key);
                object[] ary = doc.GetItemValue("Body");
                notesEO.ExtractFile(target);
            }
        }
        private static bool IsInsideFolder(string baseDir, string target)
        {
            try
            {
                // Appending "/" makes the root end in a separator, so a sibling folder such as
                // "out2" does not pass as inside "out".
                string root = Path.GetFullPath(baseDir + "/");
                string full = Path.GetFullPath(target);
                // Requiring a longer path excludes the folder itself, and a key like "..\x.txt"
                // resolves to the parent folder and returns false. Path text that GetFullPath
                // rejects throws and also returns false.
                return full.Length > root.Length && full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
            }
            catch
            {
                return false;
            }
        }
    }
}
