using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace CYVATEC.SesameSpell.Entity
{
    /// <summary>
    /// 语言信息
    /// </summary>
   public class TB_Language2
    {
        /// <summary>
        /// A long id, unlike the JArray ids on the TB_ entities.
        /// </summary>
        public long Id { get; set; }

        /// <summary>
        /// 代码
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// 文化代码
        /// </summary>
        public string CultureCode { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 原生名称
        /// </summary>
        public string NativeName { get; set; }

        /// <summary>
        /// 英语名称
        /// </summary>
        public string ENName { get; set; }

        /// <summary>
        /// no
        /// </summary>
        public Int32 No { get; set; }

        /// <summary>
        /// 排序
        /// </summary>
        public Int32 Sort { get; set; }

        /// <summary>
        /// 是否应用
        /// </summary>
        public Int32 IsShow { get; set; }

        /// <summary>
        /// 是否是默认语言
        /// </summary>
        public Int32 IsDefault { get; set; }
    }

    /// <summary>
    /// A view of a language with culture codes grouped and IsDefault turned into a bool.
    /// </summary>
    public class LanguageModel
    {
        /// <summary>
        /// Typed as object, so its runtime type depends on whoever fills it.
        /// </summary>
        public object Id { get; set; }

        /// <summary>
        /// 代码
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// 文化代码
        /// </summary>
        public IEnumerable<string> CultureCode { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 英语名称
        /// </summary>
        public string ENName { get; set; }

        /// <summary>
        /// 原生名称
        /// </summary>
        public string NativeName { get; set; }

        /// <summary>
        /// NO
        /// </summary>
        public Int32 No { get; set; }

        /// <summary>
        /// IsDefault
        /// </summary>
        public bool IsDefault { get; set; }

        /// <summary>
        /// Sort
        /// </summary>
        public Int32 Sort { get; set; }
    }
}
