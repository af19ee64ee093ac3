/*
 * Converts between entity classes and their bindable view-model counterparts. Each extension
 * method builds a fresh object with an object initializer and copies properties into it, and none
 * of them assigns to its source. Flags, user configurations, brushes and style-to-color entries
 * map in both directions; menu entries map only from entity to view model. The collections of
 * sub-menus and palettes are rebuilt as new collections. All other members are assigned directly.
 */
namespace Drarinia.Client.MapModels
{
    using Drarinia.Client.EntityModels.Login;
    using Drarinia.Client.EntityModels.Menu;
    using System.Collections.ObjectModel;
    using System.Linq;

    /// <summary>
    /// Both initializers list the same nine flag properties. A property added to the flag types has
    /// to go into both, or it is dropped in one direction.
    /// </summary>
    public static class FlagInfoMapper
    {
        /// <summary>
        /// There is no null check, so calling this on a null flag throws NullReferenceException at
        /// the first property read.
        /// </summary>
        public static FlagInfoVModel MapEntityToVModel(this FlagInfo entity)
        {
            return new FlagInfoVModel
            {
                IsSelected = entity.IsSelected,
                ImageUrl = entity.ImageUrl,
                Index = entity.Index,
                LangCode = entity.LangCode,
                IsTargetLang = entity.IsTargetLang,
                IsSourceLang = entity.IsSourceLang,
                Name = entity.Name,
                ImageUrlSmall = entity.ImageUrlSmall,
                ImageUrlChecked = entity.ImageUrlChecked
            };
        }

        public static FlagInfo MapVmodelToEntity(this FlagInfoVModel model)
        {
            return new FlagInfo
            {
                IsSelected = model.IsSelected,
                ImageUrl = model.ImageUrl,
                Index = model.Index,
                LangCode = model.LangCode,
                IsTargetLang = model.IsTargetLang,
                IsSourceLang = model.IsSourceLang,
                Name = model.Name,
                ImageUrlSmall = model.ImageUrlSmall,
                ImageUrlChecked = model.ImageUrlChecked
            };
        }
    }

    public static class MenuInfoMapper
    {
        /// <summary>
        /// Maps the entry with all its sub-entries.
        /// </summary>
        public static MenuInfoVModel MapEntityToVModel(this MenuInfo entity)
        {
            // Items is mapped by passing this same method to Select, so the recursion descends one
            // level per nesting depth. The ObservableCollection constructor enumerates the query
            // at once. A null Items stays null, an empty one becomes an empty collection, and a
            // null child throws when its Sort is read. HasChildren is copied as stored, not
            // derived from Items, and Action and ActionCommand are assigned directly.
            return new MenuInfoVModel
            {
                Sort = entity.Sort,
                ID = entity.ID,
                Header = entity.Header,
                ImgUrl = entity.ImgUrl,
                Tag = entity.Tag,
                Action = entity.Action,
                Items = entity.Items == null ? null : new ObservableCollection<MenuInfoVModel>(entity.Items.Select(MapEntityToVModel)),
                IsChecked = entity.IsChecked,
                ActionCommand = entity.ActionCommand,
                Name = entity.Name,
                IsTop = entity.IsTop,
                HasChildren = entity.HasChildren,
                Index = entity.Index,
                Disabled = entity.Disabled
            };
        }
    }

    /// <summary>
    /// Both methods copy the same 24 properties in the same order, which makes a missing line easy
    /// to spot. Themes, Colors, Flags, RecentLogin and ExtendInfo are assigned as they are rather
    /// than run through the flag or brush mappers, so those members must have matching types on
    /// both sides.
    /// </summary>
    public static class ExtendUserConfigurationMapper
    {
        public static UserConfiguration MapVmodelToEntity(this UserConfigurationVModel model)
        {
            return new UserConfiguration
            {
                UserName = model.UserName,
                IsRemenbered = model.IsRemenbered,
                DesPassword = model.DesPassword,
                EffectType = model.EffectType,
                ThemeName = model.ThemeName,
                ColorName = model.ColorName,
                Themes = model.Themes,
                Colors = model.Colors,
                EnableTransImage = model.EnableTransImage,
                ImageOpacity = model.ImageOpacity,
                DomainType = model.DomainType,
                UILang = model.UILang,
                TranslateFilePath = model.TranslateFilePath,
                DoubleLang = model.DoubleLang,
                StartLocation = model.StartLocation,
                SoureLangCode = model.SoureLangCode,
                TargetLangCode = model.TargetLangCode,
                BigImagePath = model.BigImagePath,
                NormalImagePath = model.NormalImagePath,
                SmallImagePath = model.SmallImagePath,
                MemoryDomainTypeID = model.MemoryDomainTypeID,
                Flags = model.Flags,
                RecentLogin = model.RecentLogin,
                ExtendInfo = model.ExtendInfo
            };
        }

        public static UserConfigurationVModel MapEntityToVModel(this UserConfiguration entity)
        {
            return new UserConfigurationVModel
            {
                UserName = entity.UserName,
                IsRemenbered = entity.IsRemenbered,
                DesPassword = entity.DesPassword,
                EffectType = entity.EffectType,
                ThemeName = entity.ThemeName,
                ColorName = entity.ColorName,
                Themes = entity.Themes,
                Colors = entity.Colors,
                EnableTransImage = entity.EnableTransImage,
                ImageOpacity = entity.ImageOpacity,
                DomainType = entity.DomainType,
                UILang = entity.UILang,
                TranslateFilePath = entity.TranslateFilePath,
                DoubleLang = entity.DoubleLang,
                StartLocation = entity.StartLocation,
                SoureLangCode = entity.SoureLangCode,
                TargetLangCode = entity.TargetLangCode,
                BigImagePath = entity.BigImagePath,
                NormalImagePath = entity.NormalImagePath,
                SmallImagePath = entity.SmallImagePath,
                MemoryDomainTypeID = entity.MemoryDomainTypeID,
                Flags = entity.Flags,
                RecentLogin = entity.RecentLogin,
                ExtendInfo = entity.ExtendInfo
            };
        }
    }

    /// <summary>
    /// Name and Value are the only members copied, in either direction.
    /// </summary>
    public static class ExtendBrushModelMapper
    {
        public static BrushVModel MapEntityToVModel(this BrushModel entity)
        {
            return new BrushVModel { Name = entity.Name, Value = entity.Value };
        }

        public static BrushModel MapVmodelToEntity(this BrushVModel model)
        {
            return new BrushModel { Name = model.Name, Value = model.Value };
        }
    }

    /// <summary>
    /// Each palette in ColorNames is rebuilt inline with six members rather than through a separate
    /// mapper. A null ColorNames stays null, and ToList runs the Select immediately, so the result
    /// holds a finished List rather than a lazy query.
    /// </summary>
    public static class ExtendStyleToColorMapper
    {
        public static StyleToColorVModel MapEntityToVModel(this StyleToColor entity)
        {
            return new StyleToColorVModel
            {
                StyleName = entity.StyleName,
                IsChecked = entity.IsChecked,
                ColorNames = entity.ColorNames?.Select(color => new PaletteModelVModel
                {
                    IsCustom = color.IsCustom,
                    IsChecked = color.IsChecked,
                    Path = color.Path,
                    Name = color.Name,
                    CurrentName = color.CurrentName,
                    CoreColor = color.CoreColor
                }).ToList()
            };
        }

        /// <summary>
        /// This is the reverse of the method above. Its six palette members must stay in step with
        /// that initializer.
        /// </summary>
        public static StyleToColor MapVmodelToEntity(this StyleToColorVModel model)
        {
            return new StyleToColor
            {
                StyleName = model.StyleName,
                IsChecked = model.IsChecked,
                ColorNames = model.ColorNames?.Select(color => new PaletteModel
                {
                    IsCustom = color.IsCustom,
                    IsChecked = color.IsChecked,
                    Path = color.Path,
                    Name = color.Name,
                    CurrentName = color.CurrentName,
                    CoreColor = color.CoreColor
                }).ToList()
            };
        }
    }
}
