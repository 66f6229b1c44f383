/*
 * Exports chosen folders (views) of a Notes database into a new PST, into EML, EMLx or MSG files,
 * or into MBox files, reading the database through the Domino COM classes and building output with
 * Aspose.Email. The form collects the export type, the MBox mode and the output location, and
 * convertButton_Click copies them into fields before starting Export_PST_EML_MBOX on a worker
 * thread. That worker walks every view named in arr_Selected_Folders document by document and
 * turns each one into a contact, a calendar item or a mail message according to its Form item.
 * Message bodies come from MIME parts, from plain text, or from a DXL export rewritten into HTML.
 * Progress reaches the controls only through SetValue, which moves the call onto the UI thread,
 * and exceptions are appended to a log file beside the output. GNSF and arr_Selected_Folders must
 * hold the database path and view names before a conversion starts.
 */
using Microsoft.CSharp.RuntimeBinder;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using System.Xml;

namespace NsfToPstConvertor
{
    public partial class ConvertForm : Form
    {
        #region PublicVariable
        /// <summary>
        /// Signature matching SetValue, so the worker thread can hand a call to SetValue to
        /// Control.Invoke and have it run again on the UI thread.
        /// </summary>
        private delegate void _SetValue(int type, string folder);
        /// <summary>
        /// Path of the Notes database. The export passes it as the file name to GetDatabase on both
        /// sessions, with an empty server name, so it must be set before Convert is clicked.
        /// </summary>
        public string GNSF = String.Empty;
        /// <summary>
        /// Lower-case token set in convertButton_Click: eml, emlx, msg, mbox or pst. The worker
        /// compares against these exact strings in every branch, so a new export type needs
        /// matching checks throughout Export_PST_EML_MBOX.
        /// </summary>
        public string FileType { get; set; }
        /// <summary>
        /// View names to export, each a backslash-separated folder path. The worker handles them in
        /// list order, and IsChecked compares tree node names to them by exact, case-sensitive
        /// match, so both sides must use the same spelling.
        /// </summary>
        public List<string> arr_Selected_Folders = new List<string>();
        /// <summary>
        /// Full path of the current run's log, rebuilt on every Convert click. Each logged
        /// exception is appended here, and failed writes are swallowed by the surrounding catch
        /// blocks, so an unusable log path does not stop the export.
        /// </summary>
        private string logFile = String.Empty;
        /// <summary>
        /// Folder taken from the Browse choice: the log file is created in it, and SetValue case -2
        /// opens it with Process.Start when the run ends.
        /// </summary>
        private string OutputLocationLogs = String.Empty;

        #endregion PublicVariable

        #region PrivateVariable

        private ArrayList arrMailsFolder = new ArrayList();
        /// <summary>
        /// Refers to the PST being written during a PST run, so ConvertForm_FormClosing can dispose
        /// it if the window closes; for the other formats it stays null.
        /// </summary>
        private Aspose.Email.Storage.Pst.PersonalStorage pst = null;
        /// <summary>
        /// Per-folder output directory for EML, EMLx, MSG and multiple-MBox runs, recomputed for
        /// each selected view as OutputFileName plus a backslash plus the view path.
        /// </summary>
        private string FinalOutputLocation = String.Empty;
        private string OutputLocation = String.Empty;
        private string DFolder = String.Empty;
        private string GlobalNSFFileName = String.Empty;
        private List<string> paths = new List<string>();
        /// <summary>
        /// Database read only by PopulateTreeView to get each view's entry count; it has to be
        /// opened before the tree is built.
        /// </summary>
        public Domino.NotesDatabase dbLOTUS = null;

        #endregion PrivateVariable

        #region Variables

        /// <summary>
        /// Running count of written items across all folders, incremented after each write and
        /// passed to SetValue, where it becomes the number in the progress message.
        /// </summary>
        private int incrTotal = 0;
        /// <summary>
        /// Set per document when its Form item is "person"; reset before the classification of each
        /// document, and read by several branches of the worker.
        /// </summary>
        public bool isContactMessage = false;
        /// <summary>
        /// Trimmed txtOutput value: the PST file or single MBox file to create, or the base
        /// directory under which per-folder directories are made for the other formats.
        /// </summary>
        private string OutputFileName = String.Empty;
        private Domino.NotesRichTextItem BODY = null;
        /// <summary>
        /// Side result of checkMime: true when the document has two or more items named Body. The
        /// worker reads it right after calling checkMime to choose the plain-text-to-HTML body
        /// path.
        /// </summary>
        private bool isSMTP = false;
        /// <summary>
        /// "single" or "multiple", copied from the radio buttons at Convert time. Single writes
        /// every folder into one MBox file; multiple writes one MBox file per folder.
        /// </summary>
        private string MBoxType = String.Empty;

        #endregion Variables

        /// <summary>
        /// Hash strings of start_end_subject for calendar items already written, used to skip
        /// duplicates. It is cleared only in ConvertForm_Load, so it spans every run made while the
        /// form stays open.
        /// </summary>
        private ArrayList arrDUP = new ArrayList();
        private string outType = String.Empty;
        /// <summary>
        /// Worker running Export_PST_EML_MBOX; convertButton_Click checks IsAlive on it so a second
        /// click cannot start a parallel export over the same fields.
        /// </summary>
        private Thread thread = null;

        public ConvertForm()
        {
            InitializeComponent();

            // Handles pending window messages once the controls exist, before the constructor
            // returns.
            Application.DoEvents();
        }

        /// <summary>
        /// Prepares a scratch folder and empties the calendar duplicate list; any exception is
        /// swallowed so the form opens regardless.
        /// </summary>
        private void ConvertForm_Load(object sender, EventArgs e)
        {
            try
            {
                this.Text = "Conversion Form";

                // Path.GetTempPath ends with a backslash, so this gives a folder such as
                // "...\Temp\EMLX\" directly under the user's temp directory.
                String TEMPFOLDER = Path.GetTempPath() + "EMLX\\";
                if (!Directory.Exists(TEMPFOLDER))
                {
                    Directory.CreateDirectory(TEMPFOLDER);
                }

                // Starting with an empty list means appointments seen by an earlier form instance
                // are not treated as duplicates.
                this.arrDUP.Clear();
            }
            catch { }
        }

        /// <summary>
        /// Returns true when key appears in arr_Selected_Folders. First throws when nothing matches
        /// and the catch turns that into false; a match on an empty key also gives false, because
        /// the found string is itself tested for emptiness.
        /// </summary>
        private bool IsChecked(string key)
        {
            try
            {
                IEnumerable<string> searchValue = arr_Selected_Folders.Where(stringToCheck => stringToCheck.Equals(key));
                return !String.IsNullOrEmpty(searchValue.First());
            }
            catch { }

            return false;
        }

        /// <summary>
        /// Sets the node's check box from IsChecked using its Name (the key), not its Text, then
        /// recurses into each child, so a whole subtree mirrors arr_Selected_Folders depth-first.
        /// </summary>
        private void CheckRecursive(TreeNode treeNode)
        {
            treeNode.Checked = IsChecked(treeNode.Name);

            foreach (TreeNode tn in treeNode.Nodes)
            {
                CheckRecursive(tn);
            }
        }

        /// <summary>
        /// Entry point for syncing a tree's check boxes with arr_Selected_Folders; it walks each
        /// root node through CheckRecursive.
        /// </summary>
        private void CallRecursive(TreeView treeView)
        {
            // Check each node recursively.
            TreeNodeCollection nodes = treeView.Nodes;
            foreach (TreeNode n in nodes)
            {
                CheckRecursive(n);
            }
        }

        /// <summary>
        /// Adds a node with key ParentFolder and text value, then chooses its icon by the first
        /// keyword the lower-cased, trimmed text contains, tested in the order contacts, calendar,
        /// tasks, journal, notes, rss, else index 0. "Team Notes" gets 5; "Contacts Calendar" gets
        /// 1 because contacts is tested first. An empty value adds nothing.
        /// </summary>
        public void AddNode(String ParentFolder, TreeNodeCollection nodes, String value, Aspose.Email.Storage.Pst.FolderInfo folderInfo, Int32 count)
        {
            try
            {
                if (value.Length > 0)
                {
                    // Nodes.Add appends, so the new node sits at Count - 1, which is the index
                    // every branch below uses to set its image.
                    nodes.Add(ParentFolder, value);

                    if (value.ToLower().Trim().Contains("contacts"))
                    {
                        // Image indexes follow the key order set in imageList1: 1 contact, 2
                        // calendar, 3 tasks, 4 journal, 5 notes, 6 rss.
                        nodes[nodes.Count - 1].ImageIndex = 1;
                    }
                    else if (value.ToLower().Trim().Contains("calendar"))
                    {
                        nodes[nodes.Count - 1].ImageIndex = 2;
                    }
                    else if (value.ToLower().Trim().Contains("tasks"))
                    {
                        nodes[nodes.Count - 1].ImageIndex = 3;
                    }
                    else if (value.ToLower().Trim().Contains("journal"))
                    {
                        nodes[nodes.Count - 1].ImageIndex = 4;
                    }
                    else if (value.ToLower().Trim().Contains("notes"))
                    {
                        nodes[nodes.Count - 1].ImageIndex = 5;
                    }
                    else if (value.ToLower().Trim().Contains("rss"))
                    {
                        nodes[nodes.Count - 1].ImageIndex = 6;
                    }
                    else
                    {
                        // Index 0 is the browse image, the default for folders matching none of
                        // the keywords.
                        nodes[nodes.Count - 1].ImageIndex = 0;
                    }
                }
            }
            catch
            {
            }
        }

        #region Methods

        /// <summary>
        /// Copies the UI choices into fields, creates the log file, then starts the worker on a new
        /// thread. The checked export radio button only decides FileType; all five cases run the
        /// same worker method.
        /// </summary>
        public void convertButton_Click(object sender, EventArgs e)
        {
            try
            {
                // A click while a conversion still runs is ignored: the worker reads the fields
                // set below.
                if (thread != null && thread.IsAlive)
                {
                    return;
                }
                // The worker sees only MBoxType, never the radio buttons; rdMultiple starts
                // checked, so the default mode is multiple.
                if (rdSingle.Checked)
                {
                    MBoxType = "single";
                }
                else { MBoxType = "multiple"; }

                // The output path is taken as typed or browsed; an empty value is not rejected
                // here and reaches the worker as it is.
                OutputFileName = txtOutput.Text.Trim();
                lblMess1.Text = String.Empty;

                // With OutputLocationLogs "D:\Out" this gives "D:\Out\LogFile3fa.txt", using the
                // first three characters of a new GUID. A drive root such as "D:\" yields
                // "D:\\LogFile…", and the next line collapses the doubled backslash.
                logFile = OutputLocationLogs + "\\LogFile" + Guid.NewGuid().ToString().Substring(0, 3) + ".txt";
                logFile = logFile.Replace("\\\\", "\\");

                try
                {
                    // WriteAllText creates or overwrites the log. A failure here is ignored, and
                    // the later appends are caught as well, so the export still runs without a
                    // log.
                    File.WriteAllText(logFile, "Start Logging..." + Environment.NewLine);
                }
                catch { }

                // Each branch differs only in FileType. When rdVCF or no option is checked, no
                // branch matches and no thread starts.
                if (rdEML.Checked)
                {
                    FileType = "eml";
                    thread = new Thread(Export_PST_EML_MBOX);
                    thread.Start();
                }
                else if (rdEMLx.Checked)
                {
                    FileType = "emlx";
                    thread = new Thread(Export_PST_EML_MBOX);
                    thread.Start();
                }
                else if (rdMSG.Checked)
                {
                    FileType = "msg";
                    thread = new Thread(Export_PST_EML_MBOX);
                    thread.Start();
                }
                else if (rdMBox.Checked)
                {
                    FileType = "mbox";
                    thread = new Thread(Export_PST_EML_MBOX);
                    thread.Start();
                }
                else if (rdPST.Checked)
                {
                    FileType = "pst";
                    thread = new Thread(Export_PST_EML_MBOX);
                    thread.Start();
                }
            }
            catch { }
        }

        /// <summary>
        /// Fills txtOutput with the kind of location the current export type needs: a .pst file
        /// name, a single .mbox file name, or a folder for multiple MBox and the per-message
        /// formats. The export type and MBox mode must therefore be chosen before browsing.
        /// </summary>
        public void btnBrowse_Click(object sender, EventArgs e)
        {
            if (rdPST.Checked)
            {
                DialogResult result = saveFileDialog1.ShowDialog();
                // Cancel leaves both txtOutput and the log folder as they were.
                if (result != DialogResult.Cancel)
                {
                    txtOutput.Text = saveFileDialog1.FileName;
                    // The log goes next to the chosen file, in its directory.
                    OutputLocationLogs = Path.GetDirectoryName(saveFileDialog1.FileName);
                }
            }
            else if (rdMBox.Checked)
            {
                // Single MBox mode needs one file name, so the MBox save dialog is used; multiple
                // mode needs a folder instead.
                if (rdSingle.Checked)
                {
                    DialogResult result = saveFileDialog2.ShowDialog();

                    if (result != DialogResult.Cancel)
                    {
                        txtOutput.Text = saveFileDialog2.FileName;
                        OutputLocationLogs = Path.GetDirectoryName(saveFileDialog2.FileName);
                    }
                }
                else
                {
                    // The dialog result is not checked here; txtOutput takes SelectedPath
                    // whichever button closed the dialog.
                    folderBrowserDialog1.ShowDialog();
                    txtOutput.Text = folderBrowserDialog1.SelectedPath;
                    OutputLocationLogs = folderBrowserDialog1.SelectedPath;
                }
            }
            else
            {
                // EML, EMLx and MSG write one file per message under per-view subfolders, so only
                // a base folder is asked for.
                folderBrowserDialog1.ShowDialog();
                txtOutput.Text = folderBrowserDialog1.SelectedPath;
                OutputLocationLogs = folderBrowserDialog1.SelectedPath;
            }
        }

        /// <summary>
        /// Hover styling: visual styles are turned off so BackColor can show GhostWhite. A sender
        /// that is not a Button makes the cast throw, which the catch swallows.
        /// </summary>
        private void button1_MouseEnter(object sender, EventArgs e)
        {
            try
            {
                Button btn = (Button)sender;
                btn.UseVisualStyleBackColor = false;
                btn.BackColor = Color.GhostWhite;
            }
            catch { }
        }

        /// <summary>
        /// Turning visual styles back on hides the custom BackColor again, restoring the normal
        /// look.
        /// </summary>
        private void button1_MouseLeave(object sender, EventArgs e)
        {
            try
            {
                Button btn = (Button)sender;
                btn.UseVisualStyleBackColor = true;
            }
            catch { }
        }

        /// <summary>
        /// Copies a node's check state to its direct children. When attached to a TreeView, each
        /// assignment raises AfterCheck again for that child, so the state cascades through every
        /// descendant.
        /// </summary>
        public void treeViewLeftMenu_AfterCheck(object sender, TreeViewEventArgs e)
        {
            try
            {
                foreach (TreeNode child in e.Node.Nodes)
                {
                    try
                    {
                        child.Checked = e.Node.Checked;
                    }
                    catch
                    { }
                }
            }
            catch { }
        }

        /// <summary>
        /// Disposes the PST held in pst. When no PST run has started pst is null, and the resulting
        /// exception is swallowed, so closing always continues.
        /// </summary>
        private void ConvertForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                pst.Dispose();
            }
            catch { }
        }

        /// <summary>
        /// Explanatory text for the complete-file choice, shown under the export options.
        /// </summary>
        private void rdCompleted_Click(object sender, EventArgs e)
        {
            lblSelectedOptions.Text = "*** Complete PST File means it will include all the folders and process complete PST file"
                                       + Environment.NewLine + "while creating the NSF file";
        }

        /// <summary>
        /// Explanatory text for the selected-folders choice.
        /// </summary>
        private void rdSelected_Click(object sender, EventArgs e)
        {
            lblSelectedOptions.Text = "*** Selected Folders means it will include all the folders which are checked in the treeview"
                                        + Environment.NewLine + "shown at the leftside of the form.";
        }

        /// <summary>
        /// Populates the tree.
        /// </summary>
        /// <param name="treeView">The tree view.</param>
        /// <param name="paths">The paths.</param>
        /// <param name="pathSeparator">The path separator.</param>
        public void PopulateTreeView(TreeNode treeView, IEnumerable<string> paths, char pathSeparator)
        {
            // lastNode is the parent under which the next segment of the current path is added;
            // null means the top level.
            TreeNode lastNode = null;
            foreach (string path in paths)
            {
                // EntryCount of the full path's view is read before splitting, so every node
                // created while adding this path, parents included, shows this one number.
                int folderCount = dbLOTUS.GetView(path).EntryCount;

                string subPathAgg = string.Empty;
                string rootPath = path;

                // Keys accumulate with a trailing separator: for "Inbox\Work" and '\\' the keys
                // are "Inbox\" then "Inbox\Work\", with texts "Inbox(n)" and "Work(n)".
                foreach (string subPath in rootPath.Split(pathSeparator))
                {
                    subPathAgg += subPath + pathSeparator;
                    // Find searches the whole tree by key, so a parent already added by an earlier
                    // path is reused rather than added twice.
                    TreeNode[] nodes = treeView.Nodes.Find(subPathAgg, true);
                    // No match adds the segment under lastNode, or at top level when lastNode is
                    // null; a match becomes the parent for the next segment. A parent first
                    // created by a longer path keeps that path's count in its text.
                    lastNode = nodes.Length == 0 ?
                        lastNode == null ?
                            treeView.Nodes.Add(subPathAgg, subPath + "(" + Convert.ToString(folderCount) + ")") :
                            lastNode.Nodes.Add(subPathAgg, subPath + "(" + Convert.ToString(folderCount) + ")") :
                        nodes[0];
                }

                // Resets so the next path starts again from the top level.
                lastNode = null;
            }
        }

        #endregion Methods

        /// <summary>
        /// Each export-type handler sets the help text; all but the MBox one hide the
        /// Single/Multiple group.
        /// </summary>
        private void rdPST_Click(object sender, EventArgs e)
        {
            lblTypeOfNSF.Text = "*** Convert to PST option will convert NSF file format to PST file format.";
            grpMBox.Visible = false;
        }

        private void rdEML_Click(object sender, EventArgs e)
        {
            lblTypeOfNSF.Text = "*** EML File Format option will extract EML(s) Files from the NSF File";
            grpMBox.Visible = false;
        }

        /// <summary>
        /// Only the MBox choice shows the Single/Multiple group, whose choice btnBrowse_Click and
        /// convertButton_Click both read.
        /// </summary>
        private void rdMBox_Click(object sender, EventArgs e)
        {
            grpMBox.Visible = true;
            lblTypeOfNSF.Text = "*** MBOX File Format option will extract MBox(s) Files from the NSF File";
        }

        /// <summary>
        /// Scans every item of the entry's document: any name containing "MIME_Version" makes the
        /// result true, and two or more items named Body set the isSMTP field. isSMTP is cleared
        /// once the document is fetched, so when that fetch throws, the value from the previous
        /// document remains.
        /// </summary>
        private bool checkMime(Domino.NotesViewEntry e1)
        {
            bool isMime = false;

            try
            {
                Domino.NotesDocument nsfDocument = e1.Document;
                isSMTP = false;
                int count = 0;
                try
                {
                    // Items is reached through dynamic binding; an item whose Name cannot be read
                    // is skipped by the inner catch without ending the scan.
                    foreach (Domino.NotesItem item in ((dynamic)nsfDocument).Items)
                    {
                        try
                        {
                            // Any item name containing "MIME_Version" marks the document as MIME.
                            if (item.Name.Contains("MIME_Version"))
                            {
                                isMime = true;
                            }
                            // The Body name is trimmed and compared case-sensitively, and each
                            // separate Body item adds one.
                            if (item.Name.Trim() == "Body")
                            {
                                count++;
                            }
                        }
                        catch
                        {
                        }
                    }
                    // Three Body items give count 3 and isSMTP true; a single Body item leaves it
                    // false.
                    if (count > 1)
                    {
                        isSMTP = true;
                    }
                }
                catch { }
            }
            catch { }

            return isMime;
        }

        /// <summary>
        /// Builds an inline HTML style attribute from the attributes of the run's first child:
        /// size, style, name and color. If that child is missing or anything else throws, the fixed
        /// fallback at the end is returned.
        /// </summary>
        private String GetStyle(XmlNode runChild)
        {
            try
            {
                StringBuilder style = new StringBuilder();
                var attrType = runChild.FirstChild;

                String fontSize = "18px";
                // Point size becomes pixels by 1.5: "10pt" gives 10 × 1.5 = 15, so "15px". A value
                // that is not a whole number, such as "10.5pt", makes Convert.ToInt32 throw and
                // the 18px default stays.
                try
                {
                    if (attrType.Attributes["size"] != null)
                    {
                        var actFontSizeStr = attrType.Attributes["size"].Value.Replace("pt", String.Empty);
                        var actFontSizeInt = (Convert.ToInt32(actFontSizeStr) * 1.5);
                        fontSize = Convert.ToInt32(actFontSizeInt).ToString() + "px";
                    }
                }
                catch
                { }

                String fontStyleStr = String.Empty;
                if (attrType.Attributes["style"] != null)
                {
                    fontStyleStr = attrType.Attributes["style"].Value;
                }
                // Only the exact values bold, underline and italic, in any case, are mapped to
                // CSS; any other style value is inserted unchanged.
                if (fontStyleStr.ToLower() == "bold")
                {
                    fontStyleStr = "font-weight:bold;";
                }
                else if (fontStyleStr.ToLower() == "underline")
                {
                    fontStyleStr = "text-decoration-line: underline;";
                }
                else if (fontStyleStr.ToLower() == "italic")
                {
                    fontStyleStr = "font-style:italic;";
                }

                // Without a name attribute the family defaults to Arial, Helvetica, sans-serif;
                // with one, that name alone is used.
                String fontFamilyStr = "font-family: Arial, Helvetica, sans-serif;";
                if (attrType.Attributes["name"] != null)
                {
                    fontFamilyStr = attrType.Attributes["name"].Value;
                    fontFamilyStr = "font-family:" + fontFamilyStr + ";";
                }

                //default color
                String fontColor = "black";
                if (attrType.Attributes["color"] != null)
                {
                    fontColor = attrType.Attributes["color"].Value;
                }
                // White text is turned to black, as is a missing color.
                if (fontColor.ToLower() == "white")
                {
                    fontColor = "black";
                }

                // Example result for size 10pt, bold, name Arial:
                // style="font-size:15px;font-family:Arial;font-weight:bold;color:black;".
                var returnVal = "style=\"font-size:" + fontSize + ";" + fontFamilyStr + fontStyleStr + "color:" + fontColor + ";\"";
                return returnVal;
            }
            catch { }
            // Fallback used when reading the run's attributes throws, for instance when it has no
            // child.
            return "style=\"font-size:18px;font-family:arial;color:black\"";
        }

        /// <summary>
        /// Builds a regex character class from Path.GetInvalidFileNameChars, escaped, and returns
        /// false when the name contains any of those characters.
        /// </summary>
        public static bool IsValidFilename(string testName)
        {
            Regex containsABadCharacter = new Regex("[" + Regex.Escape(new string(Path.GetInvalidFileNameChars())) + "]");
            if (containsABadCharacter.IsMatch(testName)) { return false; };
            return true;
        }

        /// <summary>
        /// Splits on every invalid file-name character and rejoins with "_", so "a/b:c" becomes
        /// "a_b_c" and "a//b" becomes "a__b", since the empty piece between the two slashes is
        /// kept.
        /// </summary>
        public string GetSafeFilename(string filename)
        {
            return string.Join("_", filename.Split(System.IO.Path.GetInvalidFileNameChars()));
        }

        /// <summary>
        /// Single entry point for progress UI: type -2 ends a run, -1 starts one, any other value
        /// is the item count to show.
        /// </summary>
        private void SetValue(int type, String folder)
        {
            try
            {
                // Any control of the form answers for the UI thread. From the worker, Invoke
                // re-enters SetValue on the UI thread and blocks the worker until it returns.
                if (progressBar1.InvokeRequired)
                {
                    _SetValue d = new _SetValue(SetValue);
                    this.Invoke(d, new object[] { type, folder });
                }
                else
                {
                    switch (type)
                    {
                        // Ends the run: hides both bars, shows completion and opens
                        // OutputLocationLogs with Process.Start. An empty or missing folder makes
                        // Process.Start throw, which the outer catch swallows after the message is
                        // already shown.
                        case -2:
                            progressBar1.Visible = false;
                            progressBar2.Visible = false;
                            lblMess.Text = "All Messages Processed";
                            Thread.Sleep(100);
                            Process.Start(OutputLocationLogs);
                            break;

                        // Starts the run: the marquee bar replaces the step bar, so progress shows
                        // as activity rather than as a fraction.
                        case -1:
                            progressBar1.Visible = false;
                            progressBar2.Visible = true;
                            lblMess.Visible = true;
                            lblMess.Text = "Processing...please wait...";
                            break;

                        // Any other value is the running count: 1 shows "1 message processed."
                        // with the folder appended only when non-empty; 5 with folder Inbox shows
                        // "5 messages processed.[Inbox]".
                        default:
                            if (type == 1)
                            {
                                if (folder.Trim() == String.Empty)
                                {
                                    lblMess.Text = type + " message processed.";
                                }
                                else
                                {
                                    lblMess.Text = type + " message processed.[" + folder + "]";
                                }
                            }
                            else
                            {
                                lblMess.Text = type + " messages processed.[" + folder + "]";
                            }
                            break;
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Runs on the worker thread. It opens output targets by FileType, opens the database
        /// through two sessions, and for each selected view walks both view navigators in step,
        /// classifies each document by its Form item, builds a contact, calendar item or message,
        /// writes it and reports the count. Exceptions are caught per document, per folder and for
        /// the whole run, and each is logged.
        /// </summary>
        private void Export_PST_EML_MBOX()
        {
            try
            {
                // These three are shared across every folder: outlookFolder is the PST folder the
                // next item goes to and is reassigned per folder and per document.
                Aspose.Email.Storage.Pst.PersonalStorage pstLocal = null;
                Aspose.Email.Storage.Pst.FolderInfo outlookFolder = null;
                Aspose.Email.Storage.Mbox.MboxStorageWriter mboxStorageWriter = null;
                // Switches the UI to the marquee before any slow Notes or file work begins.
                SetValue(-1, String.Empty);
                if (FileType == "pst")
                {
                    // A Unicode-format PST is created up front so each folder can be added to it
                    // as the loop reaches it. It is disposed after every folder is done, and
                    // through pst when the form closes, should the run stop before that.
                    pstLocal = Aspose.Email.Storage.Pst.PersonalStorage.Create(OutputFileName, Aspose.Email.Storage.Pst.FileFormatVersion.Unicode);
                    pst = pstLocal;
                    pstLocal.CreatePredefinedFolder("Contacts", Aspose.Email.Storage.Pst.StandardIpmFolder.Contacts);
                }
                else if (FileType == "mbox")
                {
                    // In single mode one writer serves every folder and is disposed after the
                    // loop; in multiple mode a writer is created per folder further down.
                    if (MBoxType == "single")
                    {
                        mboxStorageWriter = new Aspose.Email.Storage.Mbox.MboxrdStorageWriter(OutputFileName, false);
                    }
                }
                Domino.NotesSession session = null;
                session = new Domino.NotesSession();

                // Each NotesSession is initialized before GetDatabase is called on it.
                session.Initialize(string.Empty);
                try
                {
                    // With ConvertMime false, MIME bodies stay MIME entities rather than being
                    // turned into rich text, which the MIME branch later reads through
                    // GetMIMEEntity. Only the first session gets this setting, and a failure to
                    // set it is ignored.
                    session.ConvertMime = false;
                }
                catch
                {
                }

                Domino.NotesSession session2 = null;
                // A second session opens the same database separately; its documents supply
                // BodyText, while the first session's documents supply every other item and the
                // MIME body.
                session2 = new Domino.NotesSession();

                session2.Initialize(string.Empty);
                Domino.NotesDatabase database = session.GetDatabase(string.Empty, GNSF);
                Domino.NotesDatabase database2 = session2.GetDatabase(string.Empty, GNSF);

                Aspose.Email.Mapi.MapiCalendar mc = null;
                String Subject = String.Empty;

                // Each entry is a view name, processed in list order inside its own try, so a
                // failing view is logged and the next one still runs.
                foreach (string sFolder in arr_Selected_Folders)
                {
                    try
                    {
                        String directoryName = sFolder;

                        // A trailing backslash is dropped and blank names are skipped: "Inbox\"
                        // becomes "Inbox".
                        if (directoryName.EndsWith("\\"))
                            directoryName = directoryName.Substring(0, directoryName.Length - 1);
                        if (directoryName.Trim() == String.Empty)
                        {
                            continue;
                        }

                        if (FileType == "eml" || FileType == "emlx" || FileType == "msg")
                        {
                            // Per-message formats write into OutputFileName\view path, so nested
                            // views become nested directories: base D:\Out and view
                            // "Projects\Alpha" give D:\Out\Projects\Alpha.
                            FinalOutputLocation = OutputFileName + "\\" + directoryName;
                            if (!Directory.Exists(FinalOutputLocation))
                            {
                                Directory.CreateDirectory(FinalOutputLocation);
                            }
                        }
                        // Two navigators over the same view, one per session, advance together at
                        // the bottom of the loop; they stay aligned only while both list the same
                        // documents in the same order.
                        Domino.NotesView nsfview = database.GetView(directoryName);
                        Domino.NotesViewNavigator viewNav = nsfview.CreateViewNav(0);
                        Domino.NotesViewEntry docDom = viewNav.GetFirstDocument();
                        Domino.NotesView nsfview2 = database2.GetView(directoryName);
                        Domino.NotesViewNavigator viewNav2 = nsfview2.CreateViewNav(0);
                        Domino.NotesViewEntry docDom2 = viewNav2.GetFirstDocument();
                        String folderName = nsfview.Name;
                        try
                        {
                            // Only the last segment names the folder in progress messages and in
                            // the multiple-MBox file name: "Projects\Alpha" gives "Alpha".
                            if (folderName.Contains("\\"))
                            {
                                var folderKeyParts = folderName.Split('\\');
                                var folderKeyLastPart = folderKeyParts.Length - 1;
                                folderName = folderKeyParts[folderKeyLastPart].Trim();
                            }
                        }
                        catch
                        {
                            folderName = nsfview.Name;
                        }

                        // Classification flags are cleared per folder here and again per document
                        // below.
                        isContactMessage = false;
                        bool isCalenderItem = false;

                        if (FileType == "pst")
                        {
                            // The view path is mirrored as nested PST folders under the root. "($"
                            // and ")" are stripped from the whole path, then "(", ")" and "$" from
                            // each segment, so "($Inbox)" becomes "Inbox" and "Projects\Alpha"
                            // yields Projects, then Alpha beneath it.
                            directoryName = directoryName.Replace("($", String.Empty).Replace(")", String.Empty);
                            String[] subPathAgg = directoryName.Split('\\');
                            outlookFolder = pstLocal.RootFolder;
                            foreach (String sub in subPathAgg)
                            {
                                String tempString = sub;
                                tempString = tempString.Replace("(", String.Empty).Replace(")", String.Empty).Replace("$", String.Empty);
                                var foldern = outlookFolder.GetSubFolder(tempString);
                                // GetSubFolder returning null means the segment is missing and
                                // AddSubFolder creates it; otherwise the existing folder is
                                // reused, so running the same view twice does not duplicate
                                // folders.
                                outlookFolder = foldern != null ? outlookFolder.GetSubFolder(tempString) : outlookFolder.AddSubFolder(tempString);
                            }
                        }
                        if (FileType == "mbox")
                        {
                            if (MBoxType == "multiple")
                            {
                                FinalOutputLocation = OutputFileName + "\\" + directoryName;
                                if (!Directory.Exists(FinalOutputLocation))
                                {
                                    Directory.CreateDirectory(FinalOutputLocation);
                                }
                                // Multiple mode writes base\view path\last segment.mbox, for
                                // example D:\Out\Projects\Alpha\Alpha.mbox; this writer is
                                // disposed once the folder's documents are done.
                                mboxStorageWriter = new Aspose.Email.Storage.Mbox.MboxrdStorageWriter(FinalOutputLocation + "\\" + folderName + ".mbox", false);
                            }
                        }

                        // The loop follows the first navigator; GetNextDocument returns null after
                        // the last entry, which ends it.
                        while (docDom != null)
                        {
                            try
                            {
                                Subject = String.Empty;
                                // The second session's document at the same position supplies
                                // BodyText, the plain-text fallback for several body paths below.
                                Domino.NotesDocument nsfDocument = docDom2.Document;

                                String BodyText = String.Empty;
                                try
                                {
                                    // A missing Body item makes GetFirstItem return null, so .Text
                                    // throws and BodyText stays empty.
                                    BodyText = nsfDocument.GetFirstItem("Body").Text;
                                }
                                catch { }

                                bool bMime = false;
                                // checkMime runs before the body is built because it also
                                // refreshes isSMTP for this document.
                                bMime = checkMime(docDom);
                                Domino.NotesDocument doc = docDom.Document;
                                // Form decides the kind of item. A document without a Form item
                                // leaves form null, so reading form.Text throws into the
                                // per-document catch, which logs it and moves to the next entry.
                                Domino.NotesItem form = doc.GetFirstItem("Form");
                                bool bHasTranscript = false;
                                // Any item whose name contains "Transcript" with text "1" switches
                                // the message date source to StartDateTime and EndDateTime below.
                                foreach (Domino.NotesItem item in ((dynamic)doc).Items)
                                {
                                    try
                                    {
                                        if (item.Name.Contains("Transcript"))
                                        {
                                            if (item.Text == "1")
                                            {
                                                bHasTranscript = true;
                                            }
                                        }
                                    }
                                    catch
                                    {
                                    }
                                }
                                isCalenderItem = false;
                                isContactMessage = false;
                                // Compared case-insensitively after trimming: "Appointment" marks
                                // a calendar item and "Person" a contact; anything else is handled
                                // as a mail message.
                                if (form.Text.ToLower().Trim() == "appointment")
                                {
                                    isCalenderItem = true;
                                }
                                if (form.Text.ToLower().Trim() == "person")
                                {
                                    isContactMessage = true;
                                }

                                if (FileType == "pst")
                                {
                                    // In a PST, contacts and appointments leave the view's folder
                                    // for Contacts or Calander under the root, created when
                                    // missing. Because outlookFolder is reassigned, the next mail
                                    // document rebuilds its own folder path in the else branch.
                                    if (isContactMessage)
                                    {
                                        try
                                        {
                                            outlookFolder = pstLocal.RootFolder.GetSubFolder("Contacts");
                                            if (outlookFolder == null)
                                            {
                                                outlookFolder = pstLocal.CreatePredefinedFolder("Contacts", Aspose.Email.Storage.Pst.StandardIpmFolder.Contacts);
                                            }
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    else if (isCalenderItem)
                                    {
                                        try
                                        {
                                            // The folder name is used exactly as "Calander", both
                                            // to look it up and to create it, so every appointment
                                            // of the run lands in the same folder.
                                            outlookFolder = pstLocal.RootFolder.GetSubFolder("Calander");
                                            if (outlookFolder == null)
                                            {
                                                outlookFolder = pstLocal.CreatePredefinedFolder("Calander", Aspose.Email.Storage.Pst.StandardIpmFolder.Appointments);
                                            }
                                        }
                                        catch { }
                                    }
                                    else
                                    {
                                        try
                                        {
                                            // Mail documents resolve the view's folder path again
                                            // each time, because a contact or appointment just
                                            // before may have pointed outlookFolder elsewhere.
                                            directoryName = directoryName.Replace("($", String.Empty).Replace(")", String.Empty);
                                            String[] subPathAgg = directoryName.Split('\\');
                                            outlookFolder = pstLocal.RootFolder;

                                            foreach (String sub in subPathAgg)
                                            {
                                                String tempString = sub;
                                                tempString = tempString.Replace("(", String.Empty).Replace(")", String.Empty).Replace("$", String.Empty);
                                                var foldern = outlookFolder.GetSubFolder(tempString);
                                                outlookFolder = foldern != null ? outlookFolder.GetSubFolder(tempString) : outlookFolder.AddSubFolder(tempString);
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            try
                                            {
                                                File.AppendAllText(logFile, ex.ToString());
                                            }
                                            catch
                                            {
                                            }
                                        }
                                    }
                                }

                                // Both a contact and a message object are created for every
                                // document; only the one matching the document's kind is filled
                                // and written.
                                Aspose.Email.Mapi.MapiContact c = new Aspose.Email.Mapi.MapiContact();

                                Aspose.Email.MailMessage oMsg = new Aspose.Email.MailMessage();

                                if (isContactMessage)
                                {
                                    if (FileType == "pst")
                                    {
                                        try
                                        {
                                            // Display name: FullName wins when present; otherwise
                                            // FirstName, MiddleInitial and LastName are joined by
                                            // spaces, so "First", "M" and "Last" give "First M
                                            // Last".
                                            bool isDisplayname = false;
                                            try
                                            {
                                                // Each contact field follows the same pattern: read
                                                // the item, skip it when missing or empty, and keep
                                                // any failure inside its own try so one bad item
                                                // leaves the rest of the contact intact.
                                                var fullNameItem = doc.GetFirstItem("FullName");
                                                if (fullNameItem != null)
                                                {
                                                    if (fullNameItem.Text != String.Empty)
                                                    {
                                                        c.NameInfo.DisplayName = fullNameItem.Text;
                                                        isDisplayname = true;
                                                    }
                                                }
                                            }
                                            catch
                                            { }

                                            string Displayname = String.Empty;

                                            try
                                            {
                                                var firstNameItem = doc.GetFirstItem("FirstName");
                                                if (firstNameItem != null)
                                                {
                                                    if (firstNameItem.Text != String.Empty)
                                                    {
                                                        c.NameInfo.GivenName = firstNameItem.Text;
                                                        Displayname += (firstNameItem.Text.Trim() + " ");
                                                    }
                                                }
                                            }
                                            catch { }

                                            try
                                            {
                                                var Categories = doc.GetFirstItem("Categories");
                                                if (Categories != null)
                                                {
                                                    if (Categories.ValueLength > 0)
                                                    {
                                                        // The item's Text returns all its values as one
                                                        // string, which is stored as a single category.
                                                        c.Categories = new string[] { Categories.Text };
                                                    }
                                                }
                                            }
                                            catch { }

                                            try
                                            {
                                                var MiddleInitialItem = doc.GetFirstItem("MiddleInitial");
                                                if (MiddleInitialItem != null)
                                                {
                                                    if (MiddleInitialItem.Text != String.Empty)
                                                    {
                                                        c.NameInfo.MiddleName = MiddleInitialItem.Text;
                                                        Displayname += (MiddleInitialItem.Text.Trim() + " ");
                                                    }
                                                }
                                            }
                                            catch { }

                                            try
                                            {
                                                var lastNameItem = doc.GetFirstItem("LastName");
                                                if (lastNameItem != null)
                                                {
                                                    if (lastNameItem.Text != String.Empty)
                                                    {
                                                        c.NameInfo.Surname = lastNameItem.Text;
                                                        Displayname += lastNameItem.Text.Trim();
                                                    }
                                                }
                                            }
                                            catch { }

                                            try
                                            {
                                                // The assembled name is used only when no FullName
                                                // was applied; trimming drops the trailing space
                                                // left when LastName is missing.
                                                if (!isDisplayname)
                                                {
                                                    c.NameInfo.DisplayName = Displayname.Trim();
                                                }
                                            }
                                            catch { }

                                            try
                                            {
                                                var JobTitleItem = doc.GetFirstItem("JobTitle");
                                                if (JobTitleItem != null)
                                                {
                                                    if (JobTitleItem.Text != String.Empty)
                                                    {
                                                        // JobTitle and Title both fill
                                                        // ProfessionalInfo.Title; Title is read later, so it
                                                        // wins when both are set.
                                                        c.ProfessionalInfo.Title = JobTitleItem.Text.Trim();
                                                    }
                                                }
                                            }
                                            catch { }

                                            try
                                            {
                                                var CellPhoneNumberItem = doc.GetFirstItem("CellPhoneNumber");
                                                if (CellPhoneNumberItem != null)
                                                {
                                                    if (CellPhoneNumberItem.Text != String.Empty)
                                                    {
                                                        c.Telephones.MobileTelephoneNumber = CellPhoneNumberItem.Text;
                                                    }
                                                }
                                            }
                                            catch { }

                                            try
                                            {
                                                var OfficeCityItem = doc.GetFirstItem("OfficeCity");
                                                if (OfficeCityItem != null)
                                                {
                                                    if (OfficeCityItem.Text != String.Empty)
                                                    {
                                                        // The Office* items fill the work address, while
                                                        // City, Country, Zip, State and StreetAddress below
                                                        // fill the home address.
                                                        c.PhysicalAddresses.WorkAddress.City = OfficeCityItem.Text;
                                                    }
                                                }
                                            }
                                            catch { }

                                            try
                                            {
                                                var EmailAddressItem = doc.GetFirstItem("MailAddress");
                                                if (EmailAddressItem != null)
                                                {
                                                    if (EmailAddressItem.Text != String.Empty)
                                                    {
                                                        c.ElectronicAddresses.Email1 = EmailAddressItem.Text;
                                                    }
                                                }
                                            }
                                            catch { }

                                            try
                                            {
                                                var TitleItem = doc.GetFirstItem("Title");
                                                if (TitleItem != null)
                                                {
                                                    if (TitleItem.Text != String.Empty)
                                                    {
                                                        c.ProfessionalInfo.Title = TitleItem.Text;
                                                    }
                                                }
                                            }
                                            catch { }

                                            try
                                            {
                                                var CompanyNameItem = doc.GetFirstItem("CompanyName");
                                                if (CompanyNameItem != null)
                                                {
                                                    if (CompanyNameItem.Text != String.Empty)
                                                    {
                                                        c.ProfessionalInfo.CompanyName = CompanyNameItem.Text;
                                                    }
                                                }
                                            }
                                            catch { }

                                            try
                                            {
                                                var OfficeCountryItem = doc.GetFirstItem("OfficeCountry");
                                                if (OfficeCountryItem != null)
                                                {
                                                    if (OfficeCountryItem.Text != String.Empty)
                                                    {
                                                        c.PhysicalAddresses.WorkAddress.Country = OfficeCountryItem.Text;
                                                    }
                                                }
                                            }
                                            catch { }

                                            try
                                            {
                                                var OfficeZipItem = doc.GetFirstItem("OfficeZip");
                                                if (OfficeZipItem != null)
                                                {
                                                    if (OfficeZipItem.Text != String.Empty)
                                                    {
                                                        c.PhysicalAddresses.WorkAddress.PostalCode = OfficeZipItem.Text.Trim();
                                                    }
                                                }
                                            }
                                            catch { }

                                            try
                                            {
                                                var OfficeStateItem = doc.GetFirstItem("OfficeState");
                                                if (OfficeStateItem != null)
                                                {
                                                    if (OfficeStateItem.Text != String.Empty)
                                                    {
                                                        c.PhysicalAddresses.WorkAddress.StateOrProvince = OfficeStateItem.Text.Trim();
                                                    }
                                                }
                                            }
                                            catch { }

                                            try
                                            {
                                                var OfficeStreetAddressItem = doc.GetFirstItem("OfficeStreetAddress");
                                                if (OfficeStreetAddressItem != null)
                                                {
                                                    if (OfficeStreetAddressItem.Text != String.Empty)
                                                    {
                                                        c.PhysicalAddresses.WorkAddress.Street = OfficeStreetAddressItem.Text.Trim();
                                                    }
                                                }
                                            }
                                            catch { }

                                            try
                                            {
                                                var OfficeFaxPhoneNumberItem = doc.GetFirstItem("OfficeFaxPhoneNumber");
                                                if (OfficeFaxPhoneNumberItem != null)
                                                {
                                                    if (OfficeFaxPhoneNumberItem.Text != String.Empty)
                                                    {
                                                        c.ElectronicAddresses.BusinessFax.FaxNumber = OfficeFaxPhoneNumberItem.Text.Trim();
                                                    }
                                                }
                                            }
                                            catch { }

                                            try
                                            {
                                                var OfficePhoneNumberItem = doc.GetFirstItem("OfficePhoneNumber");
                                                if (OfficePhoneNumberItem != null)
                                                {
                                                    if (OfficePhoneNumberItem.Text != String.Empty)
                                                    {
                                                        c.Telephones.BusinessTelephoneNumber = OfficePhoneNumberItem.Text.Trim();
                                                    }
                                                }
                                            }
                                            catch { }

                                            try
                                            {
                                                var DepartmentItem = doc.GetFirstItem("Department");
                                                if (DepartmentItem != null)
                                                {
                                                    if (DepartmentItem.Text != String.Empty)
                                                    {
                                                        c.ProfessionalInfo.DepartmentName = DepartmentItem.Text.Trim();
                                                    }
                                                }
                                            }
                                            catch { }

                                            try
                                            {
                                                var cityItem = doc.GetFirstItem("City");
                                                if (cityItem != null)
                                                {
                                                    if (cityItem.Text != String.Empty)
                                                    {
                                                        c.PhysicalAddresses.HomeAddress.City = cityItem.Text.Trim();
                                                    }
                                                }
                                            }
                                            catch { }

                                            try
                                            {
                                                var CountryItem = doc.GetFirstItem("Country");
                                                if (CountryItem != null)
                                                {
                                                    if (CountryItem.Text != String.Empty)
                                                    {
                                                        c.PhysicalAddresses.HomeAddress.Country = CountryItem.Text.Trim();
                                                    }
                                                }
                                            }
                                            catch { }

                                            try
                                            {
                                                var zipItem = doc.GetFirstItem("Zip");
                                                if (zipItem != null)
                                                {
                                                    if (zipItem.Text != String.Empty)
                                                    {
                                                        c.PhysicalAddresses.HomeAddress.PostalCode = zipItem.Text.Trim();
                                                    }
                                                }
                                            }
                                            catch { }

                                            try
                                            {
                                                var stateItem = doc.GetFirstItem("State");
                                                if (stateItem != null)
                                                {
                                                    if (stateItem.Text != String.Empty)
                                                    {
                                                        c.PhysicalAddresses.HomeAddress.StateOrProvince = stateItem.Text.Trim();
                                                    }
                                                }
                                            }
                                            catch { }

                                            try
                                            {
                                                var streetAddressItem = doc.GetFirstItem("StreetAddress");
                                                if (streetAddressItem != null)
                                                {
                                                    if (streetAddressItem.Text != String.Empty)
                                                    {
                                                        c.PhysicalAddresses.HomeAddress.Street = streetAddressItem.Text.Trim();
                                                    }
                                                }
                                            }
                                            catch { }

                                            try
                                            {
                                                var HomeFAXPhoneNumberItem = doc.GetFirstItem("HomeFAXPhoneNumber");
                                                if (HomeFAXPhoneNumberItem != null)
                                                {
                                                    if (HomeFAXPhoneNumberItem.Text != String.Empty)
                                                    {
                                                        c.ElectronicAddresses.HomeFax.FaxNumber = HomeFAXPhoneNumberItem.Text.Trim();
                                                    }
                                                }
                                            }
                                            catch { }

                                            try
                                            {
                                                var PhoneNumberItem = doc.GetFirstItem("PhoneNumber");
                                                if (PhoneNumberItem != null)
                                                {
                                                    if (PhoneNumberItem.Text != String.Empty)
                                                    {
                                                        c.Telephones.HomeTelephoneNumber = PhoneNumberItem.Text.Trim();
                                                    }
                                                }
                                            }
                                            catch { }

                                            try
                                            {
                                                var websiteItem = doc.GetFirstItem("WebSite");
                                                if (websiteItem != null)
                                                {
                                                    if (websiteItem.Text != String.Empty)
                                                    {
                                                        // The WebSite item goes into the business home page
                                                        // field.
                                                        c.PersonalInfo.BusinessHomePage = websiteItem.Text.Trim();
                                                    }
                                                }
                                            }
                                            catch { }
                                        }
                                        catch (Exception ex)
                                        {
                                            try
                                            {
                                                // An exception escaping the field blocks is logged,
                                                // and the partly filled contact is still written
                                                // further down.
                                                File.AppendAllText(logFile, ex.ToString());
                                            }
                                            catch
                                            {
                                            }
                                        }
                                    }
                                }
                                else if (isCalenderItem)
                                {
                                    if (FileType == "pst")
                                    {
                                        try
                                        {
                                            // A new MapiCalendar per appointment document. Start,
                                            // end, subject and body are read first as text and
                                            // converted only when the item is actually written.
                                            mc = new Aspose.Email.Mapi.MapiCalendar();

                                            StringBuilder sb = new StringBuilder();

                                            var startDate = String.Empty;
                                            var endDate = String.Empty;
                                            var calendarSubject = String.Empty;
                                            var Body = String.Empty;

                                            try
                                            {
                                                var startDateTime = doc.GetFirstItem("StartDateTime");
                                                if (startDateTime != null)
                                                {
                                                    if (startDateTime.Text != String.Empty)
                                                    {
                                                        startDate = startDateTime.Text.Trim();
                                                    }
                                                }
                                            }
                                            catch
                                            {
                                            }

                                            try
                                            {
                                                var endDateTime = doc.GetFirstItem("EndDateTime");
                                                if (endDateTime != null)
                                                {
                                                    if (endDateTime.Text != String.Empty)
                                                    {
                                                        endDate = endDateTime.Text.Trim();
                                                    }
                                                }
                                            }
                                            catch
                                            {
                                            }

                                            try
                                            {
                                                var subjectItem = doc.GetFirstItem("Subject");
                                                if (subjectItem != null)
                                                {
                                                    if (subjectItem.Text != String.Empty)
                                                    {
                                                        calendarSubject = subjectItem.Text.Trim();
                                                        // Subject is also kept in the outer variable, which
                                                        // is reset at the start of each document.
                                                        Subject = calendarSubject;
                                                    }
                                                }
                                            }
                                            catch
                                            {
                                            }

                                            try
                                            {
                                                var bodyItem = doc.GetFirstItem("Body");
                                                if (bodyItem != null)
                                                {
                                                    if (bodyItem.Text != String.Empty)
                                                    {
                                                        Body = bodyItem.Text.Trim();
                                                    }
                                                }
                                            }
                                            catch
                                            {
                                            }

                                            bool isMultiApt = false;
                                            // A semicolon in the start text marks a list of dates,
                                            // handled by the repeat loop below.
                                            if (startDate.Trim().Contains(";"))
                                            {
                                                isMultiApt = true;
                                            }

                                            if (!isMultiApt)
                                            {
                                                // Duplicate key: trimmed start, end and subject
                                                // joined by underscores, so S, E and "Standup" give
                                                // "S_E_Standup". Its hash is checked against arrDUP,
                                                // so the same appointment met again in another view
                                                // or an earlier run is skipped.
                                                String calStr = startDate.Trim() + "_" + endDate.Trim() + "_" + calendarSubject.Trim();
                                                String hashMD5 = GetMD5Hash(calStr.Trim());

                                                if (!arrDUP.Contains(hashMD5))
                                                {
                                                    arrDUP.Add(hashMD5);

                                                    try
                                                    {
                                                        if (startDate != String.Empty)
                                                        {
                                                            // Convert.ToDateTime uses the current culture; text
                                                            // it cannot parse leaves that date unset rather than
                                                            // dropping the item.
                                                            mc.StartDate = Convert.ToDateTime(startDate);
                                                        }
                                                    }
                                                    catch
                                                    {
                                                    }
                                                    try
                                                    {
                                                        if (endDate != String.Empty)
                                                        {
                                                            mc.EndDate = Convert.ToDateTime(endDate);
                                                        }
                                                    }
                                                    catch
                                                    {
                                                    }
                                                    try
                                                    {
                                                        if (calendarSubject != String.Empty)
                                                        {
                                                            mc.Subject = calendarSubject;
                                                            Subject = mc.Subject;
                                                        }
                                                    }
                                                    catch { }

                                                    try
                                                    {
                                                        mc.Body = Body;
                                                    }
                                                    catch
                                                    {
                                                    }
                                                    try
                                                    {
                                                        // outlookFolder points at Calander here; the count
                                                        // rises only once AddMapiMessageItem succeeds.
                                                        outlookFolder.AddMapiMessageItem(mc);
                                                        incrTotal++;
                                                        SetValue(incrTotal, folderName);
                                                    }
                                                    catch
                                                    {
                                                    }
                                                }
                                            }
                                            // Repeating appointments list their dates as
                                            // "d1;d2;d3" in both StartDateTime and EndDateTime,
                                            // and each index becomes its own calendar item. The
                                            // loop reads endDates[ii] for every start, so it relies on
                                            // the end list having at least as many entries as the
                                            // start list; if it has fewer, the outer catch stops
                                            // the remaining instances.
                                            if (isMultiApt)
                                            {
                                                var startDates = startDate.Trim().Split(';');
                                                var endDates = endDate.Trim().Split(';');
                                                for (int ii = 0; ii < startDates.Length; ii++)
                                                {
                                                    startDate = startDates[ii].Trim();
                                                    endDate = endDates[ii].Trim();
                                                    String calStr = startDate.Trim() + "_" + endDate.Trim() + "_" + calendarSubject.Trim();
                                                    String hashMD5 = GetMD5Hash(calStr.Trim());

                                                    // Each instance is checked against arrDUP on its own
                                                    // start, end and subject, so instances already
                                                    // written are skipped one by one.
                                                    if (arrDUP.Contains(hashMD5)) continue;
                                                    else arrDUP.Add(hashMD5);
                                                    try
                                                    {
                                                        if (startDate != String.Empty)
                                                        {
                                                            // mc is the same object for every instance; each
                                                            // pass overwrites its dates before adding it again.
                                                            mc.StartDate = Convert.ToDateTime(startDate);
                                                        }
                                                    }
                                                    catch
                                                    {
                                                    }
                                                    try
                                                    {
                                                        if (endDate != String.Empty)
                                                        {
                                                            mc.EndDate = Convert.ToDateTime(endDate);
                                                        }
                                                    }
                                                    catch
                                                    {
                                                    }
                                                    try
                                                    {
                                                        if (calendarSubject != String.Empty)
                                                        {
                                                            mc.Subject = calendarSubject;
                                                            Subject = mc.Subject;
                                                        }
                                                    }
                                                    catch { }

                                                    try
                                                    {
                                                        mc.Body = Body;
                                                    }
                                                    catch
                                                    {
                                                    }
                                                    try
                                                    {
                                                        outlookFolder.AddMapiMessageItem(mc);
                                                        incrTotal++;
                                                        SetValue(incrTotal, folderName);
                                                    }
                                                    catch
                                                    {
                                                    }
                                                }
                                            }
                                        }
                                        catch
                                        {
                                        }
                                    }
                                }
                                else
                                {
                                    try
                                    {
                                        try
                                        {
                                            // The message is marked as not a draft before
                                            // conversion.
                                            oMsg.IsDraft = false;
                                        }
                                        catch { }
                                        bool anyFrom = false;
                                        bool anyFromRes = false;
                                        bool anyFromOR = false;
                                        Aspose.Email.AlternateView htmlView;
                                        ArrayList resourcesList = new ArrayList();
                                        ArrayList resourcesListAtt = new ArrayList();

                                        try
                                        {
                                            String reciString = String.Empty;

                                            // Recipients come from SendTo, and from InetSendTo
                                            // only when SendTo yields nothing. Hierarchical name
                                            // parts are removed by stripping "CN=", "OU=" and
                                            // "O=", so "CN=User/OU=Unit/O=Org" becomes
                                            // "User/Unit/Org".
                                            try
                                            {
                                                if (reciString == String.Empty)
                                                {
                                                    Domino.NotesItem toTemp = doc.GetFirstItem("SendTo");
                                                    if (toTemp != null)
                                                    {
                                                        if (toTemp.Text.Trim() != String.Empty)
                                                        {
                                                            reciString = toTemp.Text.Trim();
                                                        }
                                                    }

                                                    reciString = reciString.Replace("CN=", String.Empty).Replace("OU=", String.Empty).Replace("O=", String.Empty);
                                                    // ".;" becomes ";" and quotes are removed before the
                                                    // list is handed to the message as one string.
                                                    reciString = reciString.Replace(".;", ";").Replace("\"", string.Empty).Trim();
                                                }
                                            }
                                            catch
                                            {
                                            }

                                            if (reciString == String.Empty)
                                            {
                                                try
                                                {
                                                    Domino.NotesItem toTemp = doc.GetFirstItem("InetSendTo");
                                                    if (toTemp != null)
                                                    {
                                                        if (toTemp.Text.Trim() != String.Empty)
                                                        {
                                                            reciString = toTemp.Text.Trim();
                                                        }
                                                    }
                                                }
                                                catch
                                                {
                                                }

                                                reciString = reciString.Replace("CN=", String.Empty).Replace("OU=", String.Empty).Replace("O=", String.Empty);
                                                reciString = reciString.Replace(".;", ";");
                                            }

                                            reciString = reciString.Replace("\"", string.Empty).Trim();
                                            // Assigning the string makes Aspose parse the address
                                            // list; if parsing throws, the catch leaves To unset
                                            // and the message is still written.
                                            oMsg.To = reciString;
                                        }
                                        catch
                                        {
                                        }

                                        try
                                        {
                                            String ccstring = String.Empty;

                                            try
                                            {
                                                if (ccstring == String.Empty)
                                                {
                                                    Domino.NotesItem toTemp = doc.GetFirstItem("CopyTo");
                                                    if (toTemp != null)
                                                    {
                                                        if (toTemp.Text.Trim() != String.Empty)
                                                        {
                                                            ccstring = toTemp.Text.Trim();
                                                        }
                                                    }

                                                    ccstring = ccstring.Replace("CN=", String.Empty).Replace("OU=", String.Empty).Replace("O=", String.Empty);
                                                    ccstring = ccstring.Replace(".;", ";").Replace("\"", string.Empty).Trim();
                                                }
                                            }
                                            catch
                                            {
                                            }

                                            if (ccstring == String.Empty)
                                            {
                                                try
                                                {
                                                    Domino.NotesItem toTemp = doc.GetFirstItem("InetCopyTo");
                                                    if (toTemp != null)
                                                    {
                                                        if (toTemp.Text.Trim() != String.Empty)
                                                        {
                                                            // For InetCopyTo, a value of three characters or
                                                            // fewer is ignored; InetBlindCopyTo below follows
                                                            // the same rule.
                                                            if (toTemp.Text.Trim().Length > 3)
                                                            {
                                                                ccstring = toTemp.Text.Trim();
                                                            }
                                                        }
                                                    }
                                                }
                                                catch
                                                {
                                                }
                                                ccstring = ccstring.Replace("CN=", String.Empty).Replace("OU=", String.Empty).Replace("O=", String.Empty);

                                                ccstring = ccstring.Replace(".;", ";");
                                            }

                                            ccstring = ccstring.Replace("\"", string.Empty).Trim();
                                            oMsg.CC = ccstring;
                                        }
                                        catch
                                        {
                                        }

                                        try
                                        {
                                            String bcString = String.Empty;

                                            try
                                            {
                                                if (bcString == String.Empty)
                                                {
                                                    Domino.NotesItem toTemp = doc.GetFirstItem("BlindCopyTo");
                                                    if (toTemp != null)
                                                    {
                                                        if (toTemp.Text.Trim() != String.Empty)
                                                        {
                                                            bcString = toTemp.Text.Trim();
                                                        }
                                                    }

                                                    bcString = bcString.Replace("CN=", String.Empty).Replace("OU=", String.Empty).Replace("O=", String.Empty);
                                                    bcString = bcString.Replace(".;", ";").Replace("\"", string.Empty).Trim();
                                                }
                                            }
                                            catch
                                            {
                                            }

                                            if (bcString == String.Empty)
                                            {
                                                try
                                                {
                                                    Domino.NotesItem toTemp = doc.GetFirstItem("InetBlindCopyTo");
                                                    if (toTemp != null)
                                                    {
                                                        if (toTemp.Text.Trim() != String.Empty)
                                                        {
                                                            if (toTemp.Text.Trim().Length > 3)
                                                            {
                                                                bcString = toTemp.Text.Trim();
                                                            }
                                                        }
                                                    }
                                                }
                                                catch
                                                {
                                                }
                                                bcString = bcString.Replace("CN=", String.Empty).Replace("OU=", String.Empty).Replace("O=", String.Empty);

                                                bcString = bcString.Replace(".;", ";");
                                            }

                                            bcString = bcString.Replace("\"", string.Empty).Trim();
                                            oMsg.Bcc = bcString;
                                        }
                                        catch
                                        {
                                        }

                                        try
                                        {
                                            Domino.NotesItem subjectItem = doc.GetFirstItem("Subject");
                                            if (subjectItem != null)
                                            {
                                                if (subjectItem.Text != String.Empty)
                                                {
                                                    // Subject also feeds the output file name for EML,
                                                    // EMLx and MSG.
                                                    oMsg.Subject = subjectItem.Text;
                                                    Subject = subjectItem.Text;
                                                }
                                            }
                                        }
                                        catch
                                        {
                                        }
                                        anyFrom = false;
                                        anyFromRes = false;
                                        anyFromOR = false;

                                        try
                                        {
                                            Domino.NotesItem fromItem = doc.GetFirstItem("From");

                                            try
                                            {
                                                if (fromItem != null)
                                                {
                                                    if (fromItem.Text != String.Empty)
                                                    {
                                                        // The From text is parsed as an address; only when
                                                        // this assignment throws do the fallbacks below run.
                                                        oMsg.From = fromItem.Text.Replace("\"", string.Empty).Trim();
                                                    }
                                                }
                                            }
                                            catch
                                            {
                                                // An unparsable From sets both flags: the raw text
                                                // is then added as a From header, and INetFrom is
                                                // tried next.
                                                anyFromOR = true;
                                                anyFrom = true;
                                            }

                                            try
                                            {
                                                if (!anyFromRes && anyFrom)
                                                {
                                                    if (fromItem.Text.Trim() != String.Empty)
                                                    {
                                                        anyFromRes = true;
                                                    }

                                                    String str = fromItem.Text.Trim();
                                                    if (!str.Contains("@"))
                                                    {
                                                        str = fromItem.Text.Trim();
                                                    }
                                                    // The raw header carries the value even though it
                                                    // could not be parsed as an address.
                                                    oMsg.Headers.Add("From", str.Replace("\"", string.Empty).Trim());
                                                }
                                            }
                                            catch
                                            {
                                            }

                                            // When INetFrom parses into From, anyFromRes is reset
                                            // so its text is also added as a header below; when
                                            // INetFrom is missing and the raw From header was
                                            // non-empty, nothing more is added.
                                            if (anyFromOR)
                                            {
                                                try
                                                {
                                                    fromItem = doc.GetFirstItem("INetFrom");
                                                    if (fromItem != null)
                                                    {
                                                        if (fromItem.Text != String.Empty)
                                                        {
                                                            oMsg.From = fromItem.Text.Replace("\"", string.Empty).Trim();
                                                            anyFromRes = false;
                                                        }
                                                    }
                                                }
                                                catch { }
                                                if (!anyFromRes)
                                                {
                                                    try
                                                    {
                                                        fromItem = doc.GetFirstItem("INetFrom");
                                                        String str = fromItem.Text.Trim();
                                                        if (!str.Contains("@"))
                                                        {
                                                            str = fromItem.Text.Trim();
                                                        }
                                                        if (str != String.Empty)
                                                        {
                                                            anyFromRes = true;
                                                        }

                                                        oMsg.Headers.Add("From", str.Replace("\"", string.Empty).Trim());
                                                    }
                                                    catch
                                                    {
                                                    }
                                                }
                                            }
                                        }
                                        catch
                                        {
                                        }

                                        // Sender falls back to From when the Sender item is
                                        // missing or empty, or when setting it throws.
                                        try
                                        {
                                            Domino.NotesItem senderItem = doc.GetFirstItem("Sender");
                                            if (senderItem != null)
                                            {
                                                if (senderItem.Text != String.Empty)
                                                {
                                                    oMsg.Sender = senderItem.Text.Replace("\"", string.Empty).Trim();
                                                }
                                                else
                                                {
                                                    oMsg.Sender = oMsg.From;
                                                }
                                            }
                                            else
                                            {
                                                try
                                                {
                                                    oMsg.Sender = oMsg.From;
                                                }
                                                catch
                                                {
                                                }
                                            }
                                        }
                                        catch
                                        {
                                            try
                                            {
                                                oMsg.Sender = oMsg.From;
                                            }
                                            catch
                                            {
                                            }
                                        }

                                        // Transcript documents take their date from StartDateTime
                                        // and fall back to EndDateTime only when that conversion
                                        // throws. Others use PostedDate, then DeliveredDate, then
                                        // DeliveredDate parsed as en-US; each step runs only when
                                        // the previous one throws, not when an item is merely
                                        // missing.
                                        if (bHasTranscript)
                                        {
                                            try
                                            {
                                                Domino.NotesItem timeItem = doc.GetFirstItem("StartDateTime");
                                                if (timeItem != null)
                                                {
                                                    if (timeItem.Text != String.Empty)
                                                    {
                                                        oMsg.Date = Convert.ToDateTime(timeItem.Text);
                                                    }
                                                }
                                            }
                                            catch
                                            {
                                                try
                                                {
                                                    Domino.NotesItem timeItem = doc.GetFirstItem("EndDateTime");
                                                    if (timeItem != null)
                                                    {
                                                        if (timeItem.Text != String.Empty)
                                                        {
                                                            oMsg.Date = Convert.ToDateTime(timeItem.Text);
                                                        }
                                                    }
                                                }
                                                catch
                                                {
                                                }
                                            }
                                        }
                                        else
                                        {
                                            try
                                            {
                                                try
                                                {
                                                    Domino.NotesItem timeItem = doc.GetFirstItem("PostedDate");

                                                    if (timeItem != null)
                                                    {
                                                        if (timeItem.Text != String.Empty)
                                                        {
                                                            oMsg.Date = Convert.ToDateTime(timeItem.Text);
                                                        }
                                                    }
                                                }
                                                catch
                                                {
                                                    try
                                                    {
                                                        Domino.NotesItem timeItem = doc.GetFirstItem("DeliveredDate");
                                                        if (timeItem != null)
                                                        {
                                                            if (timeItem.Text != String.Empty)
                                                            {
                                                                oMsg.Date = Convert.ToDateTime(timeItem.Text);
                                                            }
                                                        }
                                                    }
                                                    catch
                                                    {
                                                        try
                                                        {
                                                            Domino.NotesItem timeItem = doc.GetFirstItem("DeliveredDate");
                                                            System.Globalization.CultureInfo MyCultureInfo = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");

                                                            oMsg.Date = DateTime.Parse(timeItem.Text, MyCultureInfo);
                                                        }
                                                        catch
                                                        {
                                                        }
                                                    }
                                                }
                                            }
                                            catch
                                            {
                                            }
                                        }

                                        String bodyHTML = String.Empty;
                                        // Body source order: non-MIME documents keep rich text for
                                        // the DXL path below unless the cast fails; MIME documents
                                        // with several Body items turn BodyText into HTML; other
                                        // MIME documents are read as MIME entities. Whenever
                                        // bodyHTML is still empty afterwards, the DXL export
                                        // builds it.
                                        if (!bMime)
                                        {
                                            try
                                            {
                                                // When this cast succeeds bodyHTML stays empty,
                                                // which sends the document to the DXL conversion
                                                // below.
                                                this.BODY = (Domino.NotesRichTextItem)doc.GetFirstItem("Body");
                                            }
                                            catch
                                            {
                                                try
                                                {
                                                    // "Hi\r\nBye" becomes "Hi<br />Bye"; rich-text break
                                                    // tags are mapped to the same tag.
                                                    bodyHTML = BodyText.Trim().Replace("\r\n", "<br />").Replace("<break />", "<br />");
                                                    oMsg.IsBodyHtml = true;
                                                    oMsg.HtmlBody = bodyHTML;
                                                }
                                                catch
                                                {
                                                }
                                            }
                                        }
                                        else
                                        {
                                            if (isSMTP)
                                            {
                                                try
                                                {
                                                    String text = BodyText.Trim().Replace("\r\n", "<br />");
                                                    // Program.getString rewrites the text, and its
                                                    // result is what the HTML view carries.
                                                    bodyHTML = Program.getString(text);

                                                    // Collapses one exact pattern of breaks around a
                                                    // no-break space into a single double break.
                                                    bodyHTML = bodyHTML.Replace("<br /><br />\u00A0<br /><br />", "<br /><br />");

                                                    // The body encoding is Windows-1252, while the HTML
                                                    // view declares UTF-8 as its charset.
                                                    oMsg.BodyEncoding = System.Text.Encoding.GetEncoding(1252);
                                                    oMsg.IsBodyHtml = true;
                                                    Aspose.Email.AlternateView htmlView1 = Aspose.Email.AlternateView.CreateAlternateViewFromString(bodyHTML, new Aspose.Email.Mime.ContentType("text/html"));
                                                    htmlView1.ContentType.CharSet = System.Text.Encoding.UTF8.WebName;
                                                    oMsg.AlternateViews.Add(htmlView1);
                                                }
                                                catch
                                                {
                                                    bodyHTML = String.Empty;
                                                }
                                            }
                                            else
                                            {
                                                try
                                                {
                                                    // ConvertMime is set again on the first session
                                                    // right before reading, so Body comes back as MIME
                                                    // entities.
                                                    session.ConvertMime = false;
                                                    Domino.NotesStream mystream = session.CreateStream();
                                                    Domino.NotesMIMEEntity mimeEntity;
                                                    mimeEntity = doc.GetMIMEEntity("Body");
                                                    if (mimeEntity != null)
                                                    {
                                                        // A multipart body is walked depth-first: first
                                                        // child, else next sibling, else the parent's next
                                                        // sibling. Every text part met overwrites bodyHTML,
                                                        // so the last text part in walk order is kept; when
                                                        // plain precedes html, the html part wins.
                                                        if (mimeEntity.ContentType == "multipart")
                                                        {
                                                            Domino.NotesMIMEEntity child = mimeEntity.GetFirstChildEntity();
                                                            while (child != null)
                                                            {
                                                                if (child.ContentType == "text")
                                                                {
                                                                    bodyHTML = child.ContentAsText;
                                                                }
                                                                Domino.NotesMIMEEntity nextEntity = child.GetFirstChildEntity();
                                                                if (nextEntity == null)
                                                                {
                                                                    nextEntity = child.GetNextSibling();
                                                                    if (nextEntity == null)
                                                                    {
                                                                        // A part with no child and no next sibling climbs
                                                                        // one level and continues with the parent's next
                                                                        // sibling; a null there ends the loop.
                                                                        nextEntity = child.GetParentEntity();
                                                                        if (nextEntity != null)
                                                                        {
                                                                            nextEntity = nextEntity.GetNextSibling();
                                                                        }
                                                                    }
                                                                }
                                                                child = nextEntity;
                                                            }
                                                        }
                                                        else
                                                        {
                                                            try
                                                            {
                                                                // A single-part body is decoded first; text without
                                                                // "<html" gets CRLF replaced by <br />. If decoding
                                                                // throws, the raw ContentAsText is used with the
                                                                // same replacement.
                                                                mimeEntity.DecodeContent();
                                                                mimeEntity.GetContentAsText(mystream, true);
                                                                bodyHTML = mimeEntity.ContentAsText;
                                                                if (!bodyHTML.ToLower().Contains("<html"))
                                                                {
                                                                    bodyHTML = bodyHTML.Replace("\r\n", "<br />");
                                                                }
                                                            }
                                                            catch
                                                            {
                                                                try
                                                                {
                                                                    bodyHTML = mimeEntity.ContentAsText.Replace("\r\n", "<br />");
                                                                }
                                                                catch
                                                                {
                                                                }
                                                            }
                                                        }
                                                    }
                                                    // An empty result here leaves bodyHTML empty, so the
                                                    // DXL route below tries again.
                                                    oMsg.HtmlBody = bodyHTML;
                                                    oMsg.IsBodyHtml = true;
                                                }
                                                catch
                                                {
                                                }
                                            }
                                        }

                                        bool isNativeDoc = false;
                                        // Fallback when no HTML came out of the steps above: the
                                        // document is exported as DXL with bitmaps as GIF, the
                                        // Body item's inner XML is taken, and its rich-text
                                        // elements are rewritten into HTML by replacing each
                                        // element's OuterXml text.
                                        if (bodyHTML == null || bodyHTML.Trim() == String.Empty)
                                        {
                                            try
                                            {
                                                Domino.NotesDXLExporter dxlExporter = session.CreateDXLExporter();

                                                dxlExporter.ConvertNotesbitmapsToGIF = true;
                                                String xml2 = dxlExporter.Export(doc);
                                                // The DXL namespace is removed so the unprefixed
                                                // XPath queries below match its elements.
                                                xml2 = xml2.Replace("xmlns='http://www.lotus.com/dxl'", String.Empty).Trim();

                                                Aspose.Email.AlternateView htmlView2;
                                                System.Text.RegularExpressions.Regex doctypeRegex = new System.Text.RegularExpressions.Regex(@"<!DOCTYPE[^>[]*(\[[^]]*\])?>");
                                                // Drops the DOCTYPE, including an internal subset in
                                                // brackets, so LoadXml sees no DTD.
                                                xml2 = doctypeRegex.Replace(xml2, String.Empty).Trim();

                                                XmlDocument xmldoc = new XmlDocument();
                                                xmldoc.XmlResolver = null;
                                                xmldoc.LoadXml(xml2);
                                                XmlNodeList documentItems = xmldoc.SelectNodes("//document/item");
                                                XmlNode node = null;

                                                foreach (XmlNode itemNode in documentItems)
                                                {
                                                    // Reads the name attribute's text; the first item
                                                    // named Body ends the search, so any later Body item
                                                    // is not used.
                                                    node = itemNode.Attributes["name"].FirstChild;
                                                    String key = node.Value;
                                                    if (key == "Body")
                                                    {
                                                        itemNode.Normalize();
                                                        bodyHTML = itemNode.InnerXml;
                                                        break;
                                                    }
                                                }

                                                try
                                                {
                                                    XmlDocument xmldoc2 = new XmlDocument();
                                                    // The Body inner XML must load as a document with
                                                    // one root; if it does not, the catch skips every
                                                    // rewrite in this block and bodyHTML continues
                                                    // unchanged.
                                                    xmldoc2.LoadXml(bodyHTML);
                                                    XmlNodeList richTextNodes;

                                                    try
                                                    {
                                                        // A Body consisting only of
                                                        // "<rawitemdata…>…</rawitemdata>" leaves an empty
                                                        // string once that block is removed, which sets
                                                        // isNativeDoc; a missing closing tag throws and
                                                        // leaves it false.
                                                        var rawitemdata = getBetweenStringx(bodyHTML, "<rawitemdata", "</rawitemdata>");
                                                        rawitemdata = "<rawitemdata" + rawitemdata + "</rawitemdata>";

                                                        var tempBodyHTML = bodyHTML.Replace(rawitemdata, String.Empty);

                                                        if (tempBodyHTML == String.Empty)
                                                        {
                                                            isNativeDoc = true;
                                                        }
                                                    }
                                                    catch
                                                    {
                                                        isNativeDoc = false;
                                                    }

                                                    richTextNodes = xmldoc2.SelectNodes("//richtext");
                                                    var richTextInnerXML = new StringBuilder();

                                                    try
                                                    {
                                                        // "//gif" searches the whole document, not just the
                                                        // first richtext node. Each image's base64 text
                                                        // becomes a linked resource with a new GUID content
                                                        // id, the image element is replaced by an img tag
                                                        // pointing to it, and a new HTML view holding that
                                                        // one resource is added per image.
                                                        var gifNodes = richTextNodes[0].SelectNodes("//gif");

                                                        foreach (XmlNode imageNode in gifNodes)
                                                        {
                                                            try
                                                            {
                                                                byte[] b = Convert.FromBase64String(imageNode.InnerText.Trim());
                                                                string id = Guid.NewGuid().ToString();

                                                                Aspose.Email.LinkedResource Resource = new Aspose.Email.LinkedResource(new MemoryStream(b), "image/gif");
                                                                Resource.ContentId = id;
                                                                Resource.TransferEncoding = Aspose.Email.Mime.TransferEncoding.Base64;

                                                                var replaceString = "<img src=\"cid:" + id + "\"/>";
                                                                bodyHTML = bodyHTML.Replace(imageNode.OuterXml, replaceString);
                                                                htmlView2 = Aspose.Email.AlternateView.CreateAlternateViewFromString(bodyHTML, null, "text/html");

                                                                htmlView2.LinkedResources.Add(Resource);
                                                                oMsg.AlternateViews.Add(htmlView2);
                                                            }
                                                            catch
                                                            { }
                                                        }
                                                    }
                                                    catch { }

                                                    try
                                                    {
                                                        var jpegNodes = richTextNodes[0].SelectNodes("//jpeg");
                                                        foreach (XmlNode imageNode in jpegNodes)
                                                        {
                                                            try
                                                            {
                                                                byte[] b = Convert.FromBase64String(imageNode.InnerText.Trim());
                                                                string id = Guid.NewGuid().ToString();

                                                                Aspose.Email.LinkedResource Resource = new Aspose.Email.LinkedResource(new MemoryStream(b), "image/jpeg");
                                                                Resource.ContentId = id;
                                                                Resource.TransferEncoding = Aspose.Email.Mime.TransferEncoding.Base64;

                                                                // JPEG and PNG images are wrapped in a div, while
                                                                // GIFs get a bare img tag.
                                                                var replaceString = "<div><img src=\"cid:" + id + "\"/></div>";
                                                                bodyHTML = bodyHTML.Replace(imageNode.OuterXml, replaceString);
                                                                htmlView2 = Aspose.Email.AlternateView.CreateAlternateViewFromString(bodyHTML, null, "text/html");

                                                                htmlView2.LinkedResources.Add(Resource);
                                                                oMsg.AlternateViews.Add(htmlView2);
                                                            }
                                                            catch
                                                            { }
                                                        }
                                                    }
                                                    catch
                                                    {
                                                    }

                                                    try
                                                    {
                                                        var pngNodes = richTextNodes[0].SelectNodes("//png");
                                                        foreach (XmlNode imageNode in pngNodes)
                                                        {
                                                            try
                                                            {
                                                                byte[] b = Convert.FromBase64String(imageNode.InnerText.Trim());
                                                                string id = Guid.NewGuid().ToString();

                                                                Aspose.Email.LinkedResource Resource = new Aspose.Email.LinkedResource(new MemoryStream(b), "image/png");
                                                                Resource.ContentId = id;
                                                                Resource.TransferEncoding = Aspose.Email.Mime.TransferEncoding.Base64;

                                                                var replaceString = "<div><img src=\"cid:" + id + "\"/></div>";
                                                                bodyHTML = bodyHTML.Replace(imageNode.OuterXml, replaceString);

                                                                htmlView2 = Aspose.Email.AlternateView.CreateAlternateViewFromString(bodyHTML, null, "text/html");

                                                                htmlView2.LinkedResources.Add(Resource);
                                                                oMsg.AlternateViews.Add(htmlView2);
                                                            }
                                                            catch
                                                            { }
                                                        }
                                                    }
                                                    catch { }

                                                    try
                                                    {
                                                        var runs = richTextNodes[0].SelectNodes("//run");
                                                        foreach (XmlNode run in runs)
                                                        {
                                                            try
                                                            {
                                                                // Each run becomes a span styled by GetStyle.
                                                                // Replace works on the run's exact OuterXml text, so
                                                                // identical runs are all replaced in the first pass.
                                                                String styling = GetStyle(run);
                                                                String xmlInnerXmlData = "<span " + styling + ">" + run.InnerXml + "</span>";
                                                                bodyHTML = bodyHTML.Replace(run.OuterXml, xmlInnerXmlData);
                                                            }
                                                            catch { }
                                                        }
                                                    }
                                                    catch { }

                                                    // bodyHTML is parsed again after the image and run
                                                    // rewrites; if it no longer loads, the catch skips
                                                    // the paragraph, link, formula and font steps.
                                                    XmlDocument bodyDocument = new XmlDocument();
                                                    bodyDocument.LoadXml(bodyHTML);
                                                    XmlNode bodyRoot = bodyDocument.DocumentElement;

                                                    try
                                                    {
                                                        var paragraphs = bodyRoot.SelectNodes("//par");
                                                        foreach (XmlNode paragraph in paragraphs)
                                                        {

                                                            try
                                                            {
                                                                // par and pardef become divs with an 8px bottom
                                                                // margin; their inner markup is kept for the later
                                                                // steps.
                                                                bodyHTML = bodyHTML.Replace(paragraph.OuterXml, "<div style='margin-bottom:8px;'>" + paragraph.InnerXml + "</div>");
                                                            }
                                                            catch { }
                                                        }
                                                    }
                                                    catch { }

                                                    try
                                                    {
                                                        var pardefs = bodyRoot.SelectNodes("//pardef");
                                                        foreach (XmlNode def in pardefs)
                                                        {

                                                            try
                                                            {
                                                                bodyHTML = bodyHTML.Replace(def.OuterXml, "<div style='margin-bottom:8px;'>" + def.InnerXml + "</div>");
                                                            }
                                                            catch { }
                                                        }
                                                    }
                                                    catch { }

                                                    try
                                                    {
                                                        var urlLinks = bodyRoot.SelectNodes("//urllink");
                                                        foreach (XmlNode urlLink in urlLinks)
                                                        {
                                                            try
                                                            {
                                                                // urllink becomes an anchor with its href and inner
                                                                // text; a missing href throws and leaves that
                                                                // element unchanged.
                                                                bodyHTML = bodyHTML.Replace(urlLink.OuterXml, "<a href=\"" + urlLink.Attributes["href"].Value + "\">" + urlLink.InnerText + "</a>");
                                                            }
                                                            catch { }
                                                        }
                                                    }
                                                    catch { }

                                                    try
                                                    {
                                                        var formulas = bodyRoot.SelectNodes("//formula");
                                                        foreach (XmlNode formula in formulas)
                                                        {
                                                            try
                                                            {
                                                                // formula elements, and font elements below, are
                                                                // removed entirely.
                                                                bodyHTML = bodyHTML.Replace(formula.OuterXml, String.Empty);
                                                            }
                                                            catch { }
                                                        }
                                                    }
                                                    catch { }

                                                    try
                                                    {
                                                        var fonts = bodyRoot.SelectNodes("//font");
                                                        foreach (XmlNode font in fonts)
                                                        {
                                                            try
                                                            {
                                                                bodyHTML = bodyHTML.Replace(font.OuterXml, String.Empty);
                                                            }
                                                            catch { }
                                                        }
                                                    }
                                                    catch { }
                                                }
                                                catch
                                                {
                                                }

                                                // Removes empty divs followed by a break.
                                                bodyHTML = bodyHTML.Replace("<div></div><br />", String.Empty);
                                                // When the body was only rawitemdata and contains
                                                // the literal "AAAAAAA", the plain BodyText is used
                                                // instead.
                                                if (isNativeDoc && bodyHTML.Contains("AAAAAAA"))
                                                {
                                                    bodyHTML = BodyText;
                                                }
                                                // CRLF and break tags become <br /> before
                                                // Program.getString; each table pass below reloads
                                                // the result as XML, so a pass is skipped when the
                                                // string no longer parses.
                                                String normalizedBody = bodyHTML.Trim().Replace("\r\n", "<br />").Replace("<break />", "<br />");
                                                bodyHTML = Program.getString(normalizedBody);

                                                try
                                                {
                                                    XmlDocument cellDocument = new XmlDocument();
                                                    cellDocument.XmlResolver = null;
                                                    cellDocument.LoadXml(bodyHTML);
                                                    XmlNode cellRoot = cellDocument.DocumentElement;
                                                    var tableCols = cellRoot.SelectNodes("//tablecell");
                                                    foreach (XmlNode tableCol in tableCols)
                                                    {

                                                        try
                                                        {
                                                            // Table cells: empty ones are removed and the rest
                                                            // become td, keeping a width attribute when present,
                                                            // so width "2in" gives <td width='2in'>.
                                                            if (tableCol.InnerText.Trim() == String.Empty)
                                                            {
                                                                bodyHTML = bodyHTML.Replace(tableCol.OuterXml, String.Empty);
                                                            }
                                                            else
                                                            {
                                                                var columnWidth = String.Empty;
                                                                try
                                                                {
                                                                    columnWidth = tableCol.Attributes["width"].Value;
                                                                }
                                                                catch { }
                                                                if (columnWidth == String.Empty)
                                                                {
                                                                    bodyHTML = bodyHTML.Replace(tableCol.OuterXml, "<td>" + tableCol.InnerXml.Trim() + "</td>");
                                                                }
                                                                else
                                                                {
                                                                    bodyHTML = bodyHTML.Replace(tableCol.OuterXml, "<td width='" + columnWidth + "'>" + tableCol.InnerXml.Trim() + "</td>");
                                                                }
                                                            }
                                                        }
                                                        catch { }
                                                    }
                                                }
                                                catch { }

                                                try
                                                {
                                                    XmlDocument rowDocument = new XmlDocument();
                                                    rowDocument.XmlResolver = null;
                                                    rowDocument.LoadXml(bodyHTML);
                                                    XmlNode rowRoot = rowDocument.DocumentElement;
                                                    var tableRows = rowRoot.SelectNodes("//tablerow");
                                                    foreach (XmlNode tablerow in tableRows)
                                                    {
                                                        try
                                                        {
                                                            // Rows with no text are removed; the rest become tr
                                                            // with their trimmed content.
                                                            if (tablerow.InnerText.Trim() == String.Empty)
                                                            {
                                                                bodyHTML = bodyHTML.Replace(tablerow.OuterXml, String.Empty);
                                                            }
                                                            else
                                                            {
                                                                bodyHTML = bodyHTML.Replace(tablerow.OuterXml, "<tr>" + tablerow.InnerXml.Trim() + "</tr>");
                                                            }
                                                        }
                                                        catch { }
                                                    }
                                                }
                                                catch { }

                                                try
                                                {
                                                    XmlDocument columnDocument = new XmlDocument();
                                                    columnDocument.XmlResolver = null;
                                                    columnDocument.LoadXml(bodyHTML);
                                                    XmlNode columnRoot = columnDocument.DocumentElement;
                                                    var columns = columnRoot.SelectNodes("//tablecolumn");
                                                    foreach (XmlNode column in columns)
                                                    {
                                                        try
                                                        {
                                                            // tablecolumn elements with text become th cells;
                                                            // empty ones are removed.
                                                            if (column.InnerText.Trim() == String.Empty)
                                                            {
                                                                bodyHTML = bodyHTML.Replace(column.OuterXml, String.Empty);
                                                            }
                                                            else
                                                            {
                                                                bodyHTML = bodyHTML.Replace(column.OuterXml, "<th>" + column.InnerXml.Trim() + "</th>");
                                                            }
                                                        }
                                                        catch { }
                                                    }
                                                }
                                                catch { }

                                                try
                                                {
                                                    XmlDocument tableDocument = new XmlDocument();
                                                    tableDocument.XmlResolver = null;
                                                    tableDocument.LoadXml(bodyHTML);
                                                    XmlNode tableRoot = tableDocument.DocumentElement;
                                                    var tables = tableRoot.SelectNodes("//table");
                                                    foreach (XmlNode table in tables)
                                                    {
                                                        try
                                                        {
                                                            // Tables without text are dropped; the rest get a
                                                            // plain table tag that the step below widens.
                                                            if (table.InnerText.Trim() == String.Empty)
                                                            {
                                                                bodyHTML = bodyHTML.Replace(table.OuterXml, String.Empty);
                                                            }
                                                            else
                                                            {
                                                                bodyHTML = bodyHTML.Replace(table.OuterXml, "<table >" + table.InnerXml + "</table>");
                                                            }
                                                        }
                                                        catch { }
                                                    }
                                                }
                                                catch { }

                                                try
                                                {
                                                    // Any tag names still left are renamed by plain text
                                                    // replacement, which also changes these words
                                                    // wherever else they appear; every "<table " gets
                                                    // width 100% and a border.
                                                    bodyHTML = bodyHTML.Replace("tablecell", "td");
                                                    bodyHTML = bodyHTML.Replace("tablerow", "tr");
                                                    bodyHTML = bodyHTML.Replace("tablecolumn", "th");
                                                    bodyHTML = bodyHTML.Replace("<table ", "<table width='100%' border='1' ");
                                                }
                                                catch { }

                                                try
                                                {
                                                    oMsg.HtmlBody = bodyHTML;
                                                    oMsg.IsBodyHtml = true;
                                                }
                                                catch { }
                                            }
                                            catch
                                            {
                                                // When the DXL route throws before its inner try,
                                                // the BODY item's plain text becomes a non-HTML
                                                // body.
                                                try
                                                {
                                                    Domino.NotesItem bodyTextItem = doc.GetFirstItem("BODY");
                                                    bodyHTML = bodyTextItem.Text;
                                                    try
                                                    {
                                                        oMsg.Body = bodyHTML;
                                                        oMsg.IsBodyHtml = false;
                                                    }
                                                    catch
                                                    {
                                                    }
                                                }
                                                catch
                                                {
                                                }
                                            }
                                        }

                                        // Subject is emptied for each document, so a message with
                                        // no subject of its own is named "Subject Missing".
                                        if (Subject == String.Empty)
                                        {
                                            Subject = "Subject Missing";
                                        }

                                        // This view holds bodyHTML as it stands; inline
                                        // attachments found below are linked to it, and it is
                                        // added to the message after the item scan.
                                        htmlView = Aspose.Email.AlternateView.CreateAlternateViewFromString(bodyHTML, null, "text/html");

                                        resourcesList = new ArrayList();
                                        resourcesListAtt = new ArrayList();

                                        foreach (Domino.NotesItem item in ((dynamic)doc).Items)
                                        {
                                            try
                                            {
                                                // Rich-text items: each embedded object is extracted
                                                // into the tempAttachments_to_be_deleted folder,
                                                // linked to the HTML view as image/jpeg under a
                                                // content id read from bodyHTML, then its temp file
                                                // is deleted.
                                                if (Domino.IT_TYPE.RICHTEXT == item.type)
                                                {
                                                    try
                                                    {
                                                        foreach (var embeddedObject in ((dynamic)item).EmbeddedObjects)
                                                        {
                                                            try
                                                            {
                                                                String tempFolder = Path.GetTempPath() + "tempAttachments_to_be_deleted\\";
                                                                if (!Directory.Exists(tempFolder))
                                                                {
                                                                    Directory.CreateDirectory(tempFolder);
                                                                }

                                                                if (embeddedObject != null)
                                                                {
                                                                    Domino.NotesEmbeddedObject attachment = doc.GetAttachment((string)embeddedObject.Name);

                                                                    // GetTempAttachmentPath cleans the name and throws
                                                                    // when the result would fall outside the temp
                                                                    // folder; that throw skips only this object.
                                                                    String tempPath = GetTempAttachmentPath(tempFolder, (string)embeddedObject.Name);
                                                                    if (!resourcesList.Contains(tempPath))
                                                                    {
                                                                        if (!File.Exists(tempPath))
                                                                        {
                                                                            try
                                                                            {
                                                                                attachment.ExtractFile(tempPath);
                                                                                // The id is read after the Nth "cid:" in bodyHTML, N
                                                                                // being the number already linked: with one linked
                                                                                // it finds "cid:1" and, for text cid:1ab followed by
                                                                                // a quote, returns "1ab" (see getBetweenString).
                                                                                String cidMarker = "cid:" + resourcesList.Count;
                                                                                String cid = getBetweenString(bodyHTML, cidMarker, "\"");
                                                                                resourcesList.Add(tempPath);

                                                                                Aspose.Email.LinkedResource resource = new Aspose.Email.LinkedResource(tempPath, "image/jpeg");
                                                                                resource.ContentId = cid;
                                                                                htmlView.LinkedResources.Add(resource);
                                                                            }
                                                                            catch
                                                                            {
                                                                            }
                                                                        }
                                                                        else
                                                                        {
                                                                            try
                                                                            {
                                                                                attachment.ExtractFile(tempPath);
                                                                                String cidMarker = "cid:" + resourcesList.Count;
                                                                                String cid = getBetweenString(bodyHTML, cidMarker, "\"");
                                                                                resourcesList.Add(tempPath);
                                                                                Aspose.Email.LinkedResource resource = new Aspose.Email.LinkedResource(tempPath, "image/jpeg");
                                                                                resource.ContentId = cid;
                                                                                htmlView.LinkedResources.Add(resource);
                                                                            }
                                                                            catch
                                                                            {
                                                                            }
                                                                        }
                                                                    }
                                                                    try
                                                                    {
                                                                        // The extracted file is deleted after each object,
                                                                        // whether or not linking succeeded.
                                                                        File.Delete(tempPath);
                                                                    }
                                                                    catch { }
                                                                }
                                                            }
                                                            catch
                                                            {
                                                            }
                                                        }
                                                    }
                                                    catch
                                                    {
                                                    }
                                                }

                                                if (Domino.IT_TYPE.ATTACHMENT == item.type)
                                                {
                                                    try
                                                    {
                                                        String tempFolder = Path.GetTempPath() + "tempAttachments_to_be_deleted\\";
                                                        if (!Directory.Exists(tempFolder))
                                                        {
                                                            Directory.CreateDirectory(tempFolder);
                                                        }
                                                        // An attachment item holds the file name as its
                                                        // first value; resourcesListAtt stops one temp path
                                                        // from being attached twice to the same message.
                                                        String fileName = ((dynamic)item).Values[0].ToString();

                                                        String tempPath = GetTempAttachmentPath(tempFolder, fileName);
                                                        if (!resourcesListAtt.Contains(tempPath))
                                                        {
                                                            try
                                                            {
                                                                // The path is recorded before extraction, so a
                                                                // repeated name is not retried after a failed
                                                                // extraction.
                                                                resourcesListAtt.Add(tempPath);
                                                                if (!File.Exists(tempPath))
                                                                {
                                                                    try
                                                                    {
                                                                        doc.GetAttachment(fileName).ExtractFile(tempPath);
                                                                        oMsg.Attachments.Add(new Aspose.Email.Attachment(tempPath));
                                                                    }
                                                                    catch
                                                                    { }
                                                                }
                                                                else
                                                                {
                                                                    // When a file of that name already exists in the
                                                                    // temp folder, it is extracted over it and attached
                                                                    // the same way.
                                                                    doc.GetAttachment(fileName).ExtractFile(tempPath);
                                                                    oMsg.Attachments.Add(new Aspose.Email.Attachment(tempPath));
                                                                }
                                                            }
                                                            catch
                                                            {
                                                            }
                                                        }
                                                        try
                                                        {
                                                            File.Delete(tempPath);
                                                        }
                                                        catch { }
                                                    }
                                                    catch
                                                    {
                                                    }
                                                }
                                            }
                                            catch
                                            {
                                            }
                                        }

                                        // The HTML view is added last, after any per-image views
                                        // added by the DXL route.
                                        oMsg.AlternateViews.Add(htmlView);
                                    }
                                    catch
                                    {
                                    }
                                }

                                // Contacts are written only for PST runs; for other formats,
                                // contact and calendar documents produce no output and no count.
                                if (isContactMessage)
                                {
                                    if (FileType == "pst")
                                    {
                                        try
                                        {
                                            outlookFolder.AddMapiMessageItem(c);
                                            incrTotal++;
                                            SetValue(incrTotal, folderName);
                                        }
                                        catch
                                        {
                                        }
                                    }
                                }
                                else if (!isCalenderItem)
                                {
                                    // Mail becomes a Unicode MapiMessage that keeps original
                                    // addresses, dates and signature, without body compression;
                                    // that one object is then written to MBox, the PST or a file.
                                    Aspose.Email.Mapi.MapiConversionOptions options = new Aspose.Email.Mapi.MapiConversionOptions();

                                    options.Format = Aspose.Email.Mapi.OutlookMessageFormat.Unicode;
                                    options.PreserveEmbeddedMessageFormat = true;
                                    options.PreserveOriginalAddresses = true;
                                    options.PreserveOriginalDates = true;
                                    options.PreserveSignature = true;
                                    options.UseBodyCompression = false;

                                    Aspose.Email.Mapi.MapiMessage message = Aspose.Email.Mapi.MapiMessage.FromMailMessage(oMsg, options);
                                    if (FileType == "mbox")
                                    {
                                        // MBox writing needs a MailMessage, so the MapiMessage is
                                        // converted back. Single mode uses the writer opened
                                        // before the loop; multiple mode uses this folder's
                                        // writer.
                                        mboxStorageWriter.WriteMessage(message.ToMailMessage(new Aspose.Email.Mapi.MailConversionOptions()));
                                    }
                                    else if (FileType == "pst")
                                    {
                                        try
                                        {
                                            // Once added to the PST, the message's attachments are
                                            // disposed, so oMsg.Attachments is not usable for this
                                            // document afterwards.
                                            outlookFolder.AddMessage(message);
                                            try
                                            {
                                                oMsg.Attachments.Dispose();
                                            }
                                            catch { }
                                        }
                                        catch (Exception ex)
                                        {
                                            try
                                            {
                                                File.AppendAllText(logFile, ex.ToString());
                                            }
                                            catch
                                            {
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Invalid characters in the subject become "_"; if the
                                        // name still fails the check, "No_Subject" is used.
                                        if (!IsValidFilename(Subject))
                                        {
                                            Subject = GetSafeFilename(Subject);
                                        }
                                        if (!IsValidFilename(Subject))
                                        {
                                            Subject = "No_Subject";
                                        }

                                        string path = String.Empty;

                                        // Either five GUID characters are appended, so "Hello"
                                        // gives "Hello_3fa2c", or, when Program.isUUID is set, the
                                        // document's UniversalID replaces the subject, so messages
                                        // with equal subjects get distinct files.
                                        Subject = !Program.isUUID ? Subject + "_" + Guid.NewGuid().ToString().Substring(0, 5) : doc.UniversalID.Trim();
                                        if (FileType == "eml")
                                        {
                                            path = FinalOutputLocation + "\\" + Subject + ".eml";
                                        }
                                        else if (FileType == "emlx")
                                        {
                                            path = FinalOutputLocation + "\\" + Subject + ".emlx";
                                        }
                                        else if (FileType == "msg")
                                        {
                                            path = FinalOutputLocation + "\\" + Subject + ".msg";
                                        }

                                        if (FileType == "eml")
                                        {
                                            message.Save(path, Aspose.Email.SaveOptions.DefaultEml);
                                        }
                                        else if (FileType == "emlx")
                                        {
                                            message.Save(path, Aspose.Email.SaveOptions.DefaultEmlx);
                                        }
                                        else if (FileType == "msg")
                                        {
                                            message.Save(path, Aspose.Email.SaveOptions.DefaultMsg);
                                        }
                                    }
                                    // The count rises for every mail document reaching this point,
                                    // including a PST add that threw and was only logged.
                                    incrTotal++;
                                    SetValue(incrTotal, folderName);
                                }
                            }
                            catch (Exception ex)
                            {
                                // A failure anywhere in the document is logged and the loop still
                                // advances to the next entry.
                                try
                                {
                                    File.AppendAllText(logFile, ex.ToString());
                                }
                                catch
                                {
                                }
                            }
                            try
                            {
                                // Both navigators advance together; if either call throws, this
                                // folder's loop ends with what was written so far.
                                docDom = viewNav.GetNextDocument(docDom);
                                docDom2 = viewNav2.GetNextDocument(docDom2);
                            }
                            catch
                            {
                                break;
                            }
                        }
                        if (FileType == "mbox")
                        {
                            if (MBoxType == "multiple")
                            {
                                // Disposing the per-folder writer closes this folder's MBox file
                                // before the next folder opens its own.
                                mboxStorageWriter.Dispose();
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        try
                        {
                            File.AppendAllText(logFile, ex.ToString());
                        }
                        catch
                        {
                        }
                    }
                }
                if (FileType == "pst")
                {
                    // Releases the PST file once every selected view is done; pst still refers to
                    // it, and FormClosing disposes it again inside a catch.
                    pstLocal.Dispose();
                }
                if (FileType == "mbox")
                {
                    if (MBoxType == "single")
                    {
                        // The single-mode writer served all folders and is closed only here, after
                        // the loop.
                        mboxStorageWriter.Dispose();
                    }
                }
                try
                {
                    session = null;
                }
                catch { }
                // Marks completion in the UI and opens the log folder, then appends the closing
                // log line.
                SetValue(-2, String.Empty);
                File.AppendAllText(logFile, Environment.NewLine + "Ends Logs");
            }
            catch (Exception ex)
            {
                try
                {
                    // An exception outside the folder loop, such as a failed session or database
                    // open, ends the run here; SetValue -2 is then not called, so the marquee
                    // keeps running.
                    File.AppendAllText(logFile, ex.ToString());
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Returns folder plus the cleaned name as a full path, throwing when the result is not
        /// strictly inside the folder. With folder "C:\T\", "a:b.txt" gives "C:\T\a_b.txt", while
        /// "." resolves to the folder itself and ".." to its parent, and both throw.
        /// </summary>
        private string GetTempAttachmentPath(string folder, string name)
        {
            string fullFolder = Path.GetFullPath(folder);
            string fullPath = Path.GetFullPath(Path.Combine(fullFolder, GetSafeFilename(name)));
            if (!fullPath.StartsWith(fullFolder, StringComparison.OrdinalIgnoreCase) || fullPath.Length <= fullFolder.Length)
            {
                throw new IOException("Attachment name does not resolve to a file inside the temporary folder.");
            }
            return fullPath;
        }

        /// <summary>
        /// This returns the text between the first "first" and the next "last" after it. If no
        /// "last" follows, Substring throws.
        /// </summary>
        private string getBetweenStringx(string St, string first, string last)
        {
            // With St "<rawitemdata x>Y</rawitemdata>", first "<rawitemdata" and last
            // "</rawitemdata>", x is 12 and the result is " x>Y", which the caller wraps again in
            // its tags.
            int x = St.IndexOf(first) + first.Length;
            int y = St.IndexOf(last, x);
            return St.Substring(x, y - x);
        }

        private string getBetweenString(string St, string first, string last)
        {
            // The start is advanced by a fixed 4, the length of "cid:", whatever first is: for
            // first "cid:2" and text cid:2ab followed by a quote it returns "2ab". When first is
            // absent, IndexOf gives -1 and the search starts at index 3.
            int x = St.IndexOf(first) + 4;
            int y = St.IndexOf(last, x);
            return St.Substring(x, y - x);
        }

        private void rdEMLx_Click(object sender, EventArgs e)
        {
            lblTypeOfNSF.Text = "*** EMLx File Format option will extract EMLx(s) Files from the NSF File";
            grpMBox.Visible = false;
        }

        private void rdMSG_Click(object sender, EventArgs e)
        {
            lblTypeOfNSF.Text = "*** MSG File Format option will extract MSG(s) Files from the NSF File";
            grpMBox.Visible = false;
        }

        /// <summary>
        /// Help text for the selected-folders option, worded for the NSF to PST direction.
        /// </summary>
        private void rdSelected_Click_1(object sender, EventArgs e)
        {
            lblSelectedOptions.Text = "*** Selected Folders means it will include the Selected folders and process NSF file"
                                        + Environment.NewLine + "while creating the PST file";
        }

        /// <summary>
        /// Help text for the complete-file option, worded for the NSF to PST direction.
        /// </summary>
        private void rdCompleted_Click_1(object sender, EventArgs e)
        {
            lblSelectedOptions.Text = "*** Complete PST File means it will include all the folders and process complete NSF file"
                                       + Environment.NewLine + "while creating the PST file";
        }

        /// <summary>
        /// Returns the MD5 digest of the text's bytes in the system default encoding, formatted by
        /// BitConverter as uppercase hex pairs joined by hyphens, 47 characters for 16 bytes. Null
        /// or empty input returns an empty string, which the calendar keys never hit because they
        /// always contain two underscores.
        /// </summary>
        public static string GetMD5Hash(string TextToHash)
        {
            // Check wether data was passed
            if ((TextToHash == null) || (TextToHash.Length == 0))
            {
                return String.Empty;
            }

            MD5 md5Hasher = new MD5CryptoServiceProvider();
            byte[] bytes = Encoding.Default.GetBytes(TextToHash);
            byte[] hash = md5Hasher.ComputeHash(bytes);

            return BitConverter.ToString(hash);
        }
    }
}
