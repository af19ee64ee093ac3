/*
 * Set of filter, paging and ordering criteria for a memory search. Being a struct, a copy
 * duplicates the fields but shares the same Orderby dictionary. Null start or end times stay
 * representable.
 */
using System;
using System.Collections.Generic;

namespace Drarinia.Client.Basic.Basic
{
    public struct SpellMemorySearch
    {
        public string Id { get; set; }
        public string Domainfirst { get; set; }
        public string Domainsecond { get; set; }
        public string UserName { get; set; }
        public string Mename { get; set; }
        public int SrcLang { get; set; }
        public int TgtLangs { get; set; }
        public int Page { get; set; }
        public int ItemCount { get; set; }
        public int MemoryType { get; set; }
        public DateTime? StartTime { get; set; }
        public DateTime? EndTime { get; set; }
        public Dictionary<string, int> Orderby { get; set; }
    }
}
