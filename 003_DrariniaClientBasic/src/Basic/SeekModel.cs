/*
 * Process-wide static state: source and current translated text, a screen position and a window
 * handle.
 */
using System;

namespace Drarinia.Client.Basic.Basic
{
    public class SeekModel
    {
        //原文
        public static String SrcText { get; set; }
        //当前译文
        public static String TgtText { get; set; }

        public static double Top { get; set; }

        public static double Left { get; set; }

        public static IntPtr window { get; set; }
    }

}
