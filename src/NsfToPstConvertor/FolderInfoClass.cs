/*
 * Pairs a folder name with a parent string, both settable and unchecked.
 */
namespace NsfToPstConvertor
{
    public class FolderInfoClass
    {
        public string FolderName { get; set; }
        public string Parent { get; set; }
    }
}
