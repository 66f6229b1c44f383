/*
 * Plain property bag for one message's type, subject, recipients, sender, body, serial number,
 * folder type and attachment flag; it holds no logic.
 */
namespace NsfToPstConvertor
{
    class MessageCLS
    {
        public int type { get; set; }
        public string Subject { get; set; }
        public string To { get; set; }
        public string CC { get; set; }
        public string BCC { get; set; }
        public string From { get; set; }
        public string Body { get; set; }
        public int SNo { get; set; }
        public string FolderType { get; set; }
        public bool isAttachment { get; set; }
    }
}
