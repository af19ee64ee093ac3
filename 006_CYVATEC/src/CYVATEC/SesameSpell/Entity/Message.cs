/*
 * Chat message: sender, source text and language, one target translation, and a Matrix list
 * holding the text in further languages, each flagged as manual or not and tagged with a
 * WhereTrans value.
 */
using System;
using System.Collections.Generic;

namespace CYVATEC.SesameSpell.Entity
{
    public class Message
    {
        public string Sender { get; set; }

        public string SrcLangTxt { get; set; }

        public string TgtLangTxt { get; set; }

        public DateTime Time { get; set; }

        public string SrcLangCode { get; set; }

        public string TgtLangCode { get; set; }

        public string Group { get; set; }

        public string Id { get; set; }

        public bool IsManual { get; set; }

        public List<MseesageMatrix> Matrix { get; set; }

        public string SenderId { get; set; }

        /// <summary>
        /// Sort is a string, so ordering by it compares text: "10" sorts before "9".
        /// </summary>
        public string Sort { get; set; }
    }

    /// <summary>
    /// One language rendering of a message; Message and TB_IMMessage both use this type.
    /// </summary>
    public class MseesageMatrix
    {
        public string Language { get; set; }

        public string Message { get; set; }

        public bool IsManual { get; set; }

        public string WhereTrans { get; set; }
    }
}
