/*
 * Holds string lookups over KeyValue lists and two plain holder types: a timer subclass carrying
 * four untyped slots and a chat user record.
 */
using System.Collections.Generic;
namespace CYVATEC.SesameSpell.Entity
{
    public static class KeyValueFun
    {
        public static string GetValue(this List<KeyValue> list, string key)
        {
            // Find returns the first pair whose Key matches by ordinal string equality, so with
            // duplicate keys the earliest wins; a null result means either no match or a matching
            // pair whose Value is null.
            KeyValue f = list.Find(p => p.Key == key);
            if (f != null)
                return f.Value;
            else
                return null;
        }
        public static string GetKey(this List<KeyValue> list, string value)
        {
            // Reverse lookup with the same first-match and null rules, compared on Value instead
            // of Key.
            KeyValue f = list.Find(p => p.Value == value);
            if (f != null)
                return f.Key;
            else
                return null;
        }
    }
    public class MyTimer : System.Timers.Timer
    {
        public object Param1 { get; set; }
        public object Param2 { get; set; }
        public object Param3 { get; set; }
        public object Param4 { get; set; }
    }

    public class IMUser
    {
        public TB_Account Account { get; set; }
        public string connectionId { get; set; }
        public string Id { get; set; }
        public string Lnaguage { get; set; }
        public string RemarkName { get; set; }
        public string GroupName { get; set; }
    }
}
