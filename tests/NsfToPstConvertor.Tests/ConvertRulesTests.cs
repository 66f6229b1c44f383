using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using MimeKit;
using Xunit;

namespace NsfToPstConvertor.Tests
{
    /// <summary>The rules that ConvertForm's exports rest on.</summary>
    public class ConvertRulesTests
    {
        private static string ExportEml(string views, params string[] folders)
        {
            string output = TestDatabase.NewFolder();
            TestDatabase.Convert(TestDatabase.Write(views), output, output, folders, "rdEML");
            return output;
        }

        [Fact]
        public void FromFallsBackToINetFromThenToARawFromHeader()
        {
            string output = ExportEml(null, "($Inbox)\\", "Projects\\Alpha\\");

            MimeMessage withINetFrom = MimeMessage.Load(Path.Combine(output, "($Inbox)", "RICH.eml"));
            Assert.Equal("carol@acme.example", withINetFrom.From.Mailboxes.Single().Address);
            MimeMessage notesNameOnly = MimeMessage.Load(Path.Combine(output, "Projects", "Alpha", "ALPHA.eml"));
            Assert.Equal("CN=Dave Brown/O=Acme", notesNameOnly.Headers[HeaderId.From].Trim());
        }

        [Fact]
        public void FilesNamedBySubjectTakeEachMailsOwnSubject()
        {
            string mail = TestDatabase.Item("From", "alice@example.com") + TestDatabase.Item("Body", "text");
            string views = "<view name='($Inbox)'>" + TestDatabase.Document("50", "WITH", "Memo", TestDatabase.Item("Subject", "Plain"), mail)
                + TestDatabase.Document("54", "NONE1", "Memo", mail) + TestDatabase.Document("58", "NONE2", "Memo", mail) + "</view>";
            Program.isUUID = false;
            try
            {
                string output = ExportEml(views, "($Inbox)\\");

                string[] names = Directory.GetFiles(Path.Combine(output, "($Inbox)")).Select(f => System.Text.RegularExpressions.Regex.Replace(Path.GetFileName(f), "_[0-9a-f]{5}\\.", "_.")).OrderBy(n => n).ToArray();
                Assert.Equal(new[] { "Plain_.eml", "Subject Missing_.eml", "Subject Missing_.eml" }, names);
            }
            finally
            {
                Program.isUUID = true;
            }
        }

        [Fact]
        public void RichTextBecomesHtmlWithStyledSpansLinksTablesAndLinkedPictures()
        {
            string output = ExportEml(null, "($Inbox)\\");

            MimeMessage rich = MimeMessage.Load(Path.Combine(output, "($Inbox)", "RICH.eml"));
            string html = rich.HtmlBody;
            Assert.Contains("<span style=\"font-size:15px;font-family: Arial, Helvetica, sans-serif;font-weight:bold;color:blue;\">Figures</span>", html);
            Assert.Contains("<div style='margin-bottom:8px;'><a href=\"https://www.example.com/r\">report</a></div>", html);
            Assert.Contains("<tr><td><div style='margin-bottom:8px;'><span", html);
            Assert.DoesNotContain("<font", html);
            MimePart picture = rich.BodyParts.OfType<MimePart>().Single(p => p.ContentId != null);
            Assert.Contains("<img src=\"cid:" + picture.ContentId + "\"/>", html);
            Assert.Equal(TestDatabase.Gif, Convert.ToBase64String(((MemoryStream)DecodedCopy(picture)).ToArray()));
        }

        private static Stream DecodedCopy(MimePart part)
        {
            MemoryStream copy = new MemoryStream();
            part.Content.DecodeTo(copy);
            return copy;
        }

        [Fact]
        public void RepeatingAppointmentsSplitAndAMeetingInTwoViewsIsWrittenOnce()
        {
            string output = TestDatabase.NewFolder();
            string pst = Path.Combine(output, "out.pst");
            string views = "<view name='($Calendar)'>" + TestDatabase.Review + TestDatabase.Standup + "</view><folder name='Meetings'>" + TestDatabase.Review + "</folder>";
            TestDatabase.Convert(TestDatabase.Write(views), pst, output, new[] { "($Calendar)\\", "Meetings\\" }, "rdPST");

            XElement calendar = XDocument.Load(pst).Root.Elements("folder").Single(f => (string)f.Attribute("name") == "Calander");
            Assert.Equal(new[] { "Review 2024-01-15T10:00:00", "Standup 2024-01-16T09:00:00", "Standup 2024-01-23T09:00:00" },
                calendar.Elements("MapiCalendar").Select(a => a.Element("Subject").Value + " " + a.Element("StartDate").Value));
            Assert.Equal("2024-01-23T09:15:00", calendar.Elements("MapiCalendar").Last().Element("EndDate").Value);
        }

        [Fact]
        public void AttachmentNamedToLeaveTheTempFolderIsSkipped()
        {
            string views = "<view name='($Inbox)'>" + TestDatabase.Document("50", "ATTACH", "Memo", TestDatabase.Item("From", "alice@example.com"),
                TestDatabase.Item("Subject", "Files"), TestDatabase.File("..", "outside"), TestDatabase.File("ok.txt", "inside")) + "</view>";
            string output = ExportEml(views, "($Inbox)\\");

            MimeMessage message = MimeMessage.Load(Path.Combine(output, "($Inbox)", "ATTACH.eml"));
            Assert.Equal("ok.txt", message.Attachments.Single().ContentDisposition.FileName);
        }

        [Fact]
        public void BetweenStringsEndAtTheFirstClosingMarkerAfterTheStart()
        {
            ConvertForm form = new ConvertForm();
            Func<string, string, string, string, string> between = (method, text, first, last) =>
                (string)typeof(ConvertForm).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { text, first, last });

            Assert.Equal("12", between("getBetweenString", "<img src=\"cid:12\"/>", "cid:1", "\""));
            Assert.Equal("ab", between("getBetweenStringx", "<raw>ab</raw>", "<raw>", "</raw>"));
        }
    }
}
