using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

// WinForms under Mono is not safe to drive from two threads at once.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace NsfToPstConvertor.Tests
{
    /// <summary>A small database in the Domino stand-in's DXL form, and ways to reach ConvertForm's fields.</summary>
    static class TestDatabase
    {
        public const string Gif = "R0lGODlhAQABAIAAAAAAAP///yH5BAEAAAAALAAAAAABAAEAAAIBRAA7";

        public static string Item(string name, string value)
        {
            return "<item name='" + name + "'><text>" + value + "</text></item>";
        }

        public static string Document(string noteid, string unid, string form, params string[] items)
        {
            return "<document><noteinfo noteid='" + noteid + "' unid='" + unid + "'/>" + Item("Form", form) + String.Concat(items) + "</document>";
        }

        public static string File(string name, string text)
        {
            return "<item name='$FILE'><object><file name='" + name + "'><filedata>" + System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(text)) + "</filedata></file></object></item>";
        }

        public static readonly string Review = Document("30", "REVIEW", "Appointment", Item("Subject", "Review"),
            "<item name='StartDateTime'><datetime>20240115T100000,00+01</datetime></item><item name='EndDateTime'><datetime>20240115T110000,00+01</datetime></item>");

        public static readonly string Standup = Document("34", "STANDUP", "Appointment", Item("Subject", "Standup"),
            "<item name='StartDateTime'><datetimelist><datetime>20240116T090000</datetime><datetime>20240123T090000</datetime></datetimelist></item>"
            + "<item name='EndDateTime'><datetimelist><datetime>20240116T091500</datetime><datetime>20240123T091500</datetime></datetimelist></item>");

        public static readonly string Views =
            "<view name='($Inbox)'>"
            + Document("10", "RICH", "Memo", Item("From", "CN=Carol Jones/O=Acme"), Item("INetFrom", "carol@acme.example"), Item("SendTo", "bob@example.com"),
                Item("Subject", "Rich"), "<item name='PostedDate'><datetime>20240105T093000,00+01</datetime></item>",
                "<item name='Body'><richtext><pardef id='1'/><par def='1'><run><font size='10pt' style='bold' color='blue'/>Figures</run></par>"
                + "<par def='1'><urllink href='https://www.example.com/r'><run><font/>report</run></urllink></par>"
                + "<table><tablerow><tablecell><par def='1'><run><font/>North</run></par></tablecell><tablecell><par def='1'><run><font/>42</run></par></tablecell></tablerow></table>"
                + "<par def='1'><picture><gif>" + Gif + "</gif></picture></par></richtext></item>")
            + Document("14", "MIME", "Memo", Item("MIME_Version", "1.0"), Item("From", "alice@example.com"), Item("SendTo", "bob@example.com"),
                Item("CopyTo", "carol@acme.example"), Item("Subject", "Mime"),
                "<item name='Body'><mime><![CDATA[Content-Type: multipart/alternative; boundary=\"b\"\n\n--b\nContent-Type: text/plain\n\nplain news\n--b\nContent-Type: text/html\n\n<p>html news</p>\nFrom the desk\n--b--\n]]></mime></item>")
            + Document("18", "PLAIN", "Memo", Item("From", "alice@example.com"), Item("SendTo", "bob@example.com;dave@example.com"), Item("Subject", "Plain"),
                "<item name='Body'><text>line one\nFrom here on</text></item>", File("report.txt", "quarterly report"))
            + "</view><folder name='Projects'>"
            + Document("20", "SMTP", "Memo", Item("MIME_Version", "1.0"), Item("From", "relay@example.net"), Item("SendTo", "bob@example.com"), Item("Subject", "Smtp"),
                "<item name='Body'><mime><![CDATA[Content-Type: text/plain\n\nfirst half ]]></mime></item><item name='Body'><mime><![CDATA[second half\n]]></mime></item>")
            + "</folder><folder name='Projects\\Alpha'>"
            + Document("24", "ALPHA", "Memo", Item("From", "CN=Dave Brown/O=Acme"), Item("SendTo", "CN=Bob Smith/O=Acme"), Item("Subject", "Alpha"),
                "<item name='Body'><text>kick-off</text></item>")
            + "</folder><view name='($Calendar)'>" + Review
            + Standup
            + "</view><view name='($Contacts)'>"
            + Document("40", "ALICE", "Person", Item("FirstName", "Alice"), Item("LastName", "Walker"), Item("CompanyName", "Example Ltd"),
                Item("MailAddress", "alice@example.com"), Item("OfficeCity", "London"), Item("OfficeFaxPhoneNumber", "+44 20 0001"))
            + "</view>";

        /// <summary>Writes the database into a new folder and gives its path.</summary>
        public static string Write(string views = null)
        {
            string folder = NewFolder();
            string path = Path.Combine(folder, "test.nsf");
            System.IO.File.WriteAllText(path, "<?xml version='1.0' encoding='utf-8'?><database xmlns='http://www.lotus.com/dxl' title='Test Mail'>" + (views ?? Views) + "</database>");
            return path;
        }

        public static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "nsf-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        public static T Field<T>(object target, string name)
        {
            return (T)target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(target);
        }

        /// <summary>
        /// Runs Convert Now as the form holds it after Browse: the radio buttons checked,
        /// the output in txtOutput and the log folder set. Waits for the log's last line.
        /// </summary>
        public static ConvertForm Convert(string database, string output, string logFolder, string[] folders, params string[] radios)
        {
            ConvertForm form = new ConvertForm();
            form.GNSF = database;
            form.arr_Selected_Folders = folders.ToList();
            foreach (string radio in radios)
            {
                Field<RadioButton>(form, radio).Checked = true;
            }
            Field<TextBox>(form, "txtOutput").Text = output;
            typeof(ConvertForm).GetField("OutputLocationLogs", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(form, logFolder);
            form.convertButton_Click(null, EventArgs.Empty);
            for (int i = 0; i < 600 && !Log(logFolder).EndsWith("Ends Logs"); i++)
            {
                Thread.Sleep(100);
            }
            return form;
        }

        public static string Log(string logFolder)
        {
            string file = Directory.GetFiles(logFolder, "LogFile*.txt").FirstOrDefault();
            return file == null ? String.Empty : System.IO.File.ReadAllText(file);
        }
    }
}
