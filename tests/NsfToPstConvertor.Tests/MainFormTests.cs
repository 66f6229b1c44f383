using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace NsfToPstConvertor.Tests
{
    public class MainFormTests
    {
        [Fact]
        public void ListsViewsWithCountsAndHandsCheckedKeysToConvertForm()
        {
            string file = TestDatabase.Write();
            MainForm form = new MainForm();
            form.OpenDatabase(file);

            TreeView tree = TestDatabase.Field<TreeView>(form, "treeViewFolders");
            TreeNode root = tree.Nodes[0];
            Assert.Equal("Test Mail", root.Text);
            Assert.Equal(new[] { "($Inbox)(3)", "Projects(1)", "($Calendar)(2)", "($Contacts)(1)" }, root.Nodes.Cast<TreeNode>().Select(n => n.Text));
            TreeNode projects = root.Nodes["Projects\\"];
            Assert.Equal("Alpha(1)", projects.Nodes["Projects\\Alpha\\"].Text);

            projects.Checked = true;
            Assert.True(projects.Nodes[0].Checked);

            ConvertForm convert = form.PrepareConvertForm();
            Assert.Equal(new[] { "Projects\\", "Projects\\Alpha\\" }, convert.arr_Selected_Folders);
            Assert.Equal(file, convert.GNSF);
            Assert.Equal("Test Mail", convert.dbLOTUS.Title);
            Assert.Equal(7, TestDatabase.Field<ImageList>(convert, "imageList1").Images.Count);
        }
    }
}
