/*
 * Holds one note's folder type, two integer counters, subject, body and date as settable
 * properties; DDate is a string, so its format is whatever the caller stores.
 */
namespace NsfToPstConvertor
{
    public class NotesClass
    {
        public string FolderType
        {
            set;
            get;
        }
        public int Incr
        {
            set;
            get;
        }
        public int SNo
        {
            set;
            get;
        }
        public string Subject
        {
            set;
            get;
        }
        public string Body
        {
            set;
            get;
        }
        public string DDate
        {
            set;
            get;
        }
    }
}
