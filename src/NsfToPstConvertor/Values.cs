/*
 * Pair filled by ParseKeys: Key is an attachment file name, Value its note ID.
 */
namespace NsfToPstConvertor
{
    public class Values
    {
        public string Key;
        public string Value;
    }
}
