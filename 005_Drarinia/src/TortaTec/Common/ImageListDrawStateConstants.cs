/*
 * Image-list draw state values that combine as flags; ILS_NORMAL, zero, means none are set.
 */
using System;

namespace TortaTec.Common
{
    [Flags()]
    public enum ImageListDrawStateConstants
    {
       ILS_NORMAL = 0x0,
       ILS_GLOW = 0x1,
       ILS_SHADOW = 0x2,
       ILS_SATURATE = 0x4,
       ILS_ALPHA = 0x8,
    }
}
