/*
 * Cache record whose Matrix maps a string key to a text plus the time paired with it, stored under
 * a JSON-array Id.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace CYVATEC.SesameSpell.Entity
{
    public class Eng_mtcache
    {
        public Newtonsoft.Json.Linq.JArray Id { get; set; }
       
        public Dictionary<string, cacheinfo> Matrix { get; set; }
    }

    public class cacheinfo
    {
        public string Text { get; set; }
        
        public DateTime Time { get; set; }
    }
}
