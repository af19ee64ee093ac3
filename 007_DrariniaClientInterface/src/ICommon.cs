/*
 * Defines a common-module contract whose single method returns a list of LanguageModel entries,
 * taking no arguments.
 */
using CYVATEC.SesameSpell.Entity;
using System.Collections.Generic;

namespace Drarinia.Client.Interface
{
    /// <summary>
    /// 公共模块之接口层
    /// </summary>
    public interface ICommon
    {
        List<LanguageModel> GetAllLanguage();
    }
}
