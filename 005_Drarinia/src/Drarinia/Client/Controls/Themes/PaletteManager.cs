/*
 * Holds the program-wide look state that XAML binds to: a single PaletteManager with picture,
 * opacity and connection flags, and the Pallette of named colours. Pallette reads a resource
 * dictionary and stores the colour of each string key in one table. Each colour property reads
 * that table, and its setter writes it. Loading a dictionary and setting a property therefore go
 * through the same Set, which raises a change notice under the key's name. A colour the table
 * lacks reads as transparent.
 */
using Drarinia.Client.Common.ViewModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace Drarinia.Client.Controls.Themes
{
    /// <summary>
    /// The look of the windows: the colour palette, whether a picture or the plain colour is
    /// behind them, and whether the server connection is lost. One instance serves the whole
    /// program (resource "paletteManager" of Themes/GenericV2.xaml).
    /// </summary>
    public class PaletteManager : ModelBase
    {
        private bool _isImage;
        private bool _isDisConnected;
        /// <summary>
        /// Starts at 1, full opacity on WPF's 0 to 1 scale; the setter does not clamp.
        /// </summary>
        private double _imageOpacity = 1;

        /// <summary>
        /// Created once, when the class is first used; every reader of Current shares this
        /// instance.
        /// </summary>
        public static PaletteManager Current { get; } = new PaletteManager();

        /// <summary>
        /// The standard colours until the user's theme is applied.
        /// </summary>
        public Pallette Pallette { get; } = new Pallette { Source = new Uri("/Drarinia.Client.Controls;component/Themes/PallettedColors/Normal/Normal.xaml", UriKind.RelativeOrAbsolute) };

        /// <summary>
        /// Like the other setters here, it raises PropertyChanged even when the value is unchanged,
        /// unlike the SetProperty setters of ViewModelBase.
        /// </summary>
        public bool IsImage
        {
            get { return _isImage; }
            set
            {
                _isImage = value;
                RaisePropertyChanged("IsImage");
            }
        }

        /// <summary>
        /// Only stores the flag and raises the notice; what it changes on screen is left to the
        /// bindings.
        /// </summary>
        public bool IsDisConnected
        {
            get { return _isDisConnected; }
            set
            {
                _isDisConnected = value;
                RaisePropertyChanged("IsDisConnected");
            }
        }

        public double ImageOpacity
        {
            get { return _imageOpacity; }
            set
            {
                _imageOpacity = value;
                RaisePropertyChanged("ImageOpacity");
            }
        }
    }

    /// <summary>
    /// The colours of the palette, one per brush key of Themes/PallettedColors/*/*.xaml. Setting
    /// Source or ResourceDictionary takes the colours of that dictionary; the brushes of
    /// Themes/GenericV2.xaml follow these colours.
    /// </summary>
    public class Pallette : ModelBase
    {
        private readonly Dictionary<string, Color> _colors = new Dictionary<string, Color>();
        private ResourceDictionary _resourceDictionary;
        private Uri _source;

        public Uri Source
        {
            get { return _source; }
            set
            {
                _source = value;
                // A null Source is stored, but the previous dictionary and its colours stay in
                // effect.
                if (value != null)
                    ResourceDictionary = new ResourceDictionary { Source = value };
            }
        }

        /// <summary>
        /// Its values are brushes or colour texts such as "#FF1E90FF".
        /// </summary>
        public ResourceDictionary ResourceDictionary
        {
            get { return _resourceDictionary; }
            set
            {
                _resourceDictionary = value;
                // Only string keys are read; keys of other types are skipped. Entries are only
                // added or replaced, so a colour the new dictionary lacks keeps its earlier value.
                foreach (var key in value.Keys.OfType<string>())
                {
                    var brush = value[key] as SolidColorBrush;
                    // A brush gives its colour; any other value goes through its text, so
                    // "#FF1E90FF" becomes alpha FF, red 1E, green 90 and blue FF. A value that is
                    // not a colour text makes ColorConverter throw, and the keys after it are not
                    // read.
                    Set(key, brush != null ? brush.Color : (Color)ColorConverter.ConvertFromString(value[key].ToString()));
                }
            }
        }

        private void Set(string key, Color color)
        {
            // A key with no matching property is still stored, and its notice reaches only
            // listeners of that name.
            _colors[key] = color;
            // Raising the notice under the key's own text is what refreshes the property of the
            // same name below.
            RaisePropertyChanged(key);
        }

        public Color ESMainColor
        {
            // Before any colour of this key is loaded or set, the getter returns
            // Colors.Transparent, so bound brushes show nothing.
            get { return _colors.TryGetValue("ESMainColor", out var color) ? color : Colors.Transparent; }
            set { Set("ESMainColor", value); }
        }

        public Color ESBlurColor
        {
            get { return _colors.TryGetValue("ESBlurColor", out var color) ? color : Colors.Transparent; }
            set { Set("ESBlurColor", value); }
        }

        public Color ESSqureMenuEage
        {
            get { return _colors.TryGetValue("ESSqureMenuEage", out var color) ? color : Colors.Transparent; }
            set { Set("ESSqureMenuEage", value); }
        }

        public Color ESCloseColor
        {
            get { return _colors.TryGetValue("ESCloseColor", out var color) ? color : Colors.Transparent; }
            set { Set("ESCloseColor", value); }
        }

        public Color ESWindowHeaderBack
        {
            get { return _colors.TryGetValue("ESWindowHeaderBack", out var color) ? color : Colors.Transparent; }
            set { Set("ESWindowHeaderBack", value); }
        }

        public Color ESWindowNormalBack
        {
            get { return _colors.TryGetValue("ESWindowNormalBack", out var color) ? color : Colors.Transparent; }
            set { Set("ESWindowNormalBack", value); }
        }

        public Color ESWindowEnsureBack
        {
            get { return _colors.TryGetValue("ESWindowEnsureBack", out var color) ? color : Colors.Transparent; }
            set { Set("ESWindowEnsureBack", value); }
        }

        public Color ESWhiteText
        {
            get { return _colors.TryGetValue("ESWhiteText", out var color) ? color : Colors.Transparent; }
            set { Set("ESWhiteText", value); }
        }

        public Color ESText
        {
            get { return _colors.TryGetValue("ESText", out var color) ? color : Colors.Transparent; }
            set { Set("ESText", value); }
        }

        public Color ESMaskText
        {
            get { return _colors.TryGetValue("ESMaskText", out var color) ? color : Colors.Transparent; }
            set { Set("ESMaskText", value); }
        }

        public Color ESMFDarkBack
        {
            get { return _colors.TryGetValue("ESMFDarkBack", out var color) ? color : Colors.Transparent; }
            set { Set("ESMFDarkBack", value); }
        }

        public Color ESMFDarkTitle
        {
            get { return _colors.TryGetValue("ESMFDarkTitle", out var color) ? color : Colors.Transparent; }
            set { Set("ESMFDarkTitle", value); }
        }

        public Color ESMFSelectedBack
        {
            get { return _colors.TryGetValue("ESMFSelectedBack", out var color) ? color : Colors.Transparent; }
            set { Set("ESMFSelectedBack", value); }
        }

        public Color ESMFText
        {
            get { return _colors.TryGetValue("ESMFText", out var color) ? color : Colors.Transparent; }
            set { Set("ESMFText", value); }
        }

        public Color ESMFDarkText
        {
            get { return _colors.TryGetValue("ESMFDarkText", out var color) ? color : Colors.Transparent; }
            set { Set("ESMFDarkText", value); }
        }

        public Color ESMenuForground
        {
            get { return _colors.TryGetValue("ESMenuForground", out var color) ? color : Colors.Transparent; }
            set { Set("ESMenuForground", value); }
        }

        public Color ESMenuOverBack
        {
            get { return _colors.TryGetValue("ESMenuOverBack", out var color) ? color : Colors.Transparent; }
            set { Set("ESMenuOverBack", value); }
        }

        /// <summary>
        /// As in each property here, the string in the getter and setter is both the table key and
        /// the notice name, so it must equal the property's own name for bindings to refresh.
        /// </summary>
        public Color ESMFDoubleNo
        {
            get { return _colors.TryGetValue("ESMFDoubleNo", out var color) ? color : Colors.Transparent; }
            set { Set("ESMFDoubleNo", value); }
        }
    }
}
