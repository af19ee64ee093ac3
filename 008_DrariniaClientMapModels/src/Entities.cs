namespace Drarinia.Client.MapModels
{
    using Drarinia.Client.EntityModels.Login;
    using System.Collections.Generic;

    /// <summary>
    /// 主题及其颜色
    /// </summary>
    public class StyleToColor
    {
        public string StyleName { get; set; }

        public List<PaletteModel> ColorNames { get; set; }

        public bool IsChecked { get; set; }
    }

    /// <summary>
    /// 画刷: a colour key of a theme and its #AARRGGBB value.
    /// </summary>
    public class BrushModel
    {
        public string Name { get; set; }

        public string Value { get; set; }
    }
}
