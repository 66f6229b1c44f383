/*
 * Carries one item's data as nine settable strings and two integers, with no checks or logic.
 */
namespace NsfToPstConvertor
{
    public class InBoxJournalClass
    {
        public string FolderType { get; set; }

        /// <summary>
        /// Unset integers stay zero and unset strings stay null.
        /// </summary>
        public int Incr { get; set; }
        public int SNo { get; set; }
        public string To { get; set; }
        public string From { get; set; }
        public string Subject { get; set; }
        public string GUID { get; set; }
        public string Body { get; set; }
        public string Header { get; set; }
        public string Additional { get; set; }
        public string DDate { get; set; }
    }
}
