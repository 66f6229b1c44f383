using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace NsfToPstConvertor
{
    public partial class MainForm : Form
    {
        #region PrivateVariable

        private string GNSF = String.Empty;
        private ConvertForm convertForm = null;

        #endregion PrivateVariable

        public MainForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Opens the database the way Program.GetFromNSFdb does and shows its views and folders
        /// under one root node, each with its entry count.
        /// </summary>
        public void OpenDatabase(string fileName)
        {
            Domino.NotesSession session = new Domino.NotesSession();
            session.Initialize("");
            Domino.NotesDatabase database = session.GetDatabase("", fileName, false);

            GNSF = fileName;
            convertForm = new ConvertForm();
            convertForm.dbLOTUS = database;

            treeViewFolders.Nodes.Clear();
            TreeNode root = treeViewFolders.Nodes.Add(String.Empty, database.Title);
            convertForm.PopulateTreeView(root, database.Views.Select(view => view.Name), '\\');
            root.ExpandAll();
            btnNext.Enabled = true;
        }

        /// <summary>
        /// Hands the file, the open database and the keys of the checked nodes to ConvertForm.
        /// </summary>
        public ConvertForm PrepareConvertForm()
        {
            convertForm.GNSF = GNSF;
            convertForm.arr_Selected_Folders = new List<string>();
            AddCheckedKeys(treeViewFolders.Nodes, convertForm.arr_Selected_Folders);
            return convertForm;
        }

        private void AddCheckedKeys(TreeNodeCollection nodes, List<string> keys)
        {
            foreach (TreeNode node in nodes)
            {
                if (node.Checked && node.Name != String.Empty)
                {
                    keys.Add(node.Name);
                }
                AddCheckedKeys(node.Nodes, keys);
            }
        }

        private void btnOpen_Click(object sender, EventArgs e)
        {
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    OpenDatabase(openFileDialog1.FileName);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Open NSF File");
                }
            }
        }

        private void treeViewFolders_AfterCheck(object sender, TreeViewEventArgs e)
        {
            convertForm.treeViewLeftMenu_AfterCheck(sender, e);
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            PrepareConvertForm().ShowDialog(this);
        }
    }
}
