using System.IO;
using System.Linq;
using System.Xml.Linq;
using MimeKit;
using Xunit;

namespace NsfToPstConvertor.Tests
{
    public class ExportTests
    {
        private static readonly string[] Mail = { "($Inbox)\\", "Projects\\", "Projects\\Alpha\\" };

        private static MimeMessage Eml(string path)
        {
            return MimeMessage.Load(path);
        }

        [Fact]
        public void ExportTypeButtonsChangeTheLabelAndShowTheMboxTypeForMboxOnly()
        {
            using (ConvertForm form = new ConvertForm())
            {
                form.Show();
                TestDatabase.Field<System.Windows.Forms.RadioButton>(form, "rdMBox").PerformClick();
                Assert.True(TestDatabase.Field<System.Windows.Forms.GroupBox>(form, "grpMBox").Visible);
                Assert.Equal("*** MBOX File Format option will extract MBox(s) Files from the NSF File", TestDatabase.Field<System.Windows.Forms.Label>(form, "lblTypeOfNSF").Text);

                TestDatabase.Field<System.Windows.Forms.RadioButton>(form, "rdMSG").PerformClick();
                Assert.False(TestDatabase.Field<System.Windows.Forms.GroupBox>(form, "grpMBox").Visible);
                Assert.Equal("*** MSG File Format option will extract MSG(s) Files from the NSF File", TestDatabase.Field<System.Windows.Forms.Label>(form, "lblTypeOfNSF").Text);
            }
        }

        [Fact]
        public void EmlFilesPerViewNamedByUniversalID()
        {
            string output = TestDatabase.NewFolder();
            TestDatabase.Convert(TestDatabase.Write(), output, output, Mail, "rdEML");

            MimeMessage plain = Eml(Path.Combine(output, "($Inbox)", "PLAIN.eml"));
            Assert.Equal("Plain", plain.Subject);
            Assert.Equal(new[] { "bob@example.com", "dave@example.com" }, plain.To.Mailboxes.Select(m => m.Address));
            Assert.Contains("line one<br />From here on", plain.HtmlBody);
            Assert.Equal("quarterly report", ((MimePart)plain.Attachments.Single()).Content.Open().ReadToEnd());
            Assert.Equal("report.txt", plain.Attachments.Single().ContentDisposition.FileName);

            MimeMessage mime = Eml(Path.Combine(output, "($Inbox)", "MIME.eml"));
            Assert.Contains("<p>html news</p>", mime.HtmlBody);
            Assert.Equal("carol@acme.example", mime.Cc.Mailboxes.Single().Address);
            Assert.Contains("first half second half", Eml(Path.Combine(output, "Projects", "SMTP.eml")).HtmlBody);
            Assert.True(File.Exists(Path.Combine(output, "Projects", "Alpha", "ALPHA.eml")));
        }

        [Fact]
        public void PstHoldsMailFoldersContactsAndAppointments()
        {
            string output = TestDatabase.NewFolder();
            string pst = Path.Combine(output, "out.pst");
            TestDatabase.Convert(TestDatabase.Write(), pst, output, new[] { "($Inbox)\\", "Projects\\Alpha\\", "($Contacts)\\", "($Calendar)\\" }, "rdPST");

            XElement root = XDocument.Load(pst).Root;
            XElement inbox = root.Elements("folder").Single(f => (string)f.Attribute("name") == "Inbox");
            Assert.Equal(3, inbox.Elements("message").Count());
            Assert.Contains("Subject: Alpha", root.Elements("folder").Single(f => (string)f.Attribute("name") == "Projects").Element("folder").Element("message").Value);
            XElement contact = root.Elements("folder").Single(f => (string)f.Attribute("name") == "Contacts").Element("MapiContact");
            Assert.Equal("Alice Walker", contact.Element("NameInfo").Element("DisplayName").Value);
            Assert.Equal("+44 20 0001", contact.Element("ElectronicAddresses").Element("BusinessFax").Element("FaxNumber").Value);
            Assert.Equal(3, root.Elements("folder").Single(f => (string)f.Attribute("name") == "Calander").Elements("MapiCalendar").Count());
        }

        [Fact]
        public void EmlxFilesHoldTheMessageLengthTheMessageAndItsProperties()
        {
            string output = TestDatabase.NewFolder();
            TestDatabase.Convert(TestDatabase.Write(), output, output, new[] { "($Inbox)\\" }, "rdEMLx");

            byte[] emlx = File.ReadAllBytes(Path.Combine(output, "($Inbox)", "MIME.emlx"));
            int lineEnd = System.Array.IndexOf(emlx, (byte)'\n');
            int length = int.Parse(System.Text.Encoding.ASCII.GetString(emlx, 0, lineEnd));
            Assert.Equal("Mime", MimeMessage.Load(new MemoryStream(emlx, lineEnd + 1, length)).Subject);
            Assert.Equal("plist", XDocument.Parse(System.Text.Encoding.UTF8.GetString(emlx, lineEnd + 1 + length, emlx.Length - lineEnd - 1 - length)).Root.Name);
            Assert.Equal(3, Directory.GetFiles(Path.Combine(output, "($Inbox)"), "*.emlx").Length);
        }

        [Fact]
        public void MsgFilesConvertBackWithSenderSubjectAndAttachment()
        {
            string output = TestDatabase.NewFolder();
            TestDatabase.Convert(TestDatabase.Write(), output, output, new[] { "($Inbox)\\" }, "rdMSG");

            string eml = Path.Combine(output, "back.eml");
            MsgKit.Converter.ConvertMsgToEml(Path.Combine(output, "($Inbox)", "PLAIN.msg"), eml);
            MimeMessage back = Eml(eml);
            Assert.Equal("Plain", back.Subject);
            Assert.Equal("alice@example.com", back.From.Mailboxes.Single().Address);
            Assert.Equal("report.txt", back.Attachments.Single().ContentDisposition.FileName);
        }

        [Fact]
        public void SingleMboxHoldsEverySelectedFolder()
        {
            string output = TestDatabase.NewFolder();
            string mbox = Path.Combine(output, "all.mbox");
            TestDatabase.Convert(TestDatabase.Write(), mbox, output, Mail, "rdMBox", "rdSingle");

            MimeParser parser = new MimeParser(File.OpenRead(mbox), MimeFormat.Mbox);
            System.Collections.Generic.List<string> subjects = new System.Collections.Generic.List<string>();
            while (!parser.IsEndOfStream)
            {
                subjects.Add(parser.ParseMessage().Subject);
            }
            Assert.Equal(new[] { "Rich", "Mime", "Plain", "Smtp", "Alpha" }, subjects);
            Assert.Contains("\n>From the desk", File.ReadAllText(mbox));
        }

        [Fact]
        public void MultipleMboxWritesOneFilePerFolder()
        {
            string output = TestDatabase.NewFolder();
            TestDatabase.Convert(TestDatabase.Write(), output, output, Mail, "rdMBox");

            Assert.True(File.Exists(Path.Combine(output, "($Inbox)", "($Inbox).mbox")));
            Assert.True(File.Exists(Path.Combine(output, "Projects", "Projects.mbox")));
            Assert.Contains("Subject: Alpha", File.ReadAllText(Path.Combine(output, "Projects", "Alpha", "Alpha.mbox")));
        }

        [Fact]
        public void StatusLineAndLogFollowTheRun()
        {
            string output = TestDatabase.NewFolder();
            Directory.CreateDirectory(Path.Combine(output, "Projects", "Alpha", "ALPHA.eml"));
            ConvertForm form = TestDatabase.Convert(TestDatabase.Write(), output, output, new[] { "Missing\\", "Projects\\Alpha\\" }, "rdEML");

            Assert.Equal("All Messages Processed", TestDatabase.Field<System.Windows.Forms.TextBox>(form, "lblMess").Text);
            string log = TestDatabase.Log(output);
            Assert.StartsWith("Start Logging...", log);
            Assert.Contains("NullReferenceException", log);
            Assert.Contains("ALPHA.eml", log);
            Assert.EndsWith("Ends Logs", log);
        }
    }

    static class StreamText
    {
        public static string ReadToEnd(this Stream stream)
        {
            return new StreamReader(stream).ReadToEnd();
        }
    }
}
