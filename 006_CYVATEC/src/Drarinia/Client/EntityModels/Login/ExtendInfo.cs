/*
 * Holds per-version extension data: one dictionary maps a version string to a GUID, and another
 * maps it to a list of saved themes.
 */
using System;
using System.Collections.Generic;

namespace Drarinia.Client.EntityModels.Login
{
    public class ExtendInfo
    {
        /// <summary>
        /// The constructor starts both dictionaries empty, so entries can be added at once; the
        /// setters can still replace them with null.
        /// </summary>
        public ExtendInfo()
        {
            DVersionToGuids = new Dictionary<string, Guid>();
            DVersionToThemes = new Dictionary<string, List<PaletteModel>>();
        }

        /// <summary>
        /// 版本对应guid
        /// </summary>
        public Dictionary<string,Guid> DVersionToGuids { get; set; } 
        /// <summary>
        /// 版本下面保存的主题
        /// </summary>
        public Dictionary<string, List<PaletteModel>> DVersionToThemes { get; set; } 

    }
}
