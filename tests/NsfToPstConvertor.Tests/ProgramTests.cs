using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using Xunit;

namespace NsfToPstConvertor.Tests
{
    public class ProgramTests
    {
        [Fact]
        public void ExtractsEveryAttachmentIntoTheFolderAndSkipsANameThatLeavesIt()
        {
            string database = TestDatabase.Write("<view name='($Inbox)'>"
                + TestDatabase.Document("60", "ONE", "Memo", TestDatabase.File("a.txt", "first file"))
                + TestDatabase.Document("64", "TWO", "Memo", TestDatabase.File("b.txt", "second file"), TestDatabase.File("../escape.txt", "outside"))
                + "</view><folder name='Copies'>" + TestDatabase.Document("60", "ONE", "Memo", TestDatabase.File("a.txt", "first file")) + "</folder>");
            string folder = Path.Combine(Path.GetDirectoryName(database), "files");
            Directory.CreateDirectory(folder);

            XmlDocument dxl = Program.GetFromNSFdb(database);
            string title;
            List<Values> keys = Program.ParseKeys(dxl, database, out title);
            Domino.NotesSession session = new Domino.NotesSession();
            session.Initialize("");
            Program.GetDocuments(keys, folder, session.GetDatabase("", database, false));

            Assert.Equal("Test Mail", title);
            Assert.Equal(new[] { "a.txt:60", "b.txt:64", "../escape.txt:64" }, keys.Select(k => k.Key + ":" + k.Value));
            Assert.Equal("first file", File.ReadAllText(Path.Combine(folder, "a.txt")));
            Assert.Equal("second file", File.ReadAllText(Path.Combine(folder, "b.txt")));
            Assert.Equal(2, Directory.GetFiles(folder).Length);
            Assert.False(File.Exists(Path.Combine(Path.GetDirectoryName(database), "escape.txt")));
        }
    }
}
