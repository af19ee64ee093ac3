/*
 * Defines the bilingual output mode as 0 (off), 1 (source before paragraph), or 2 (after
 * paragraph), plus alias names.
 */
namespace Drarinia.Client.EntityModels.Login
{
    public enum DoubleLangEnum
    {
        /// <summary>
        /// 关闭双语
        /// </summary>
        CloseDoubleLang = 0,
        /// <summary>
        /// 段前
        /// </summary>
        BeforeParagraph = 1,
        /// <summary>
        /// 段后
        /// </summary>
        AfterParagraph = 2,
        /// <summary>
        /// Each alias below reuses one of the three values, so converting a number back to a name
        /// may return any alias.
        /// </summary>
        Close = CloseDoubleLang,
        无 = CloseDoubleLang,
        Before = BeforeParagraph,
        BeforeSource = BeforeParagraph,
        前行 = BeforeParagraph,
        After = AfterParagraph,
    }
}
