using Drarinia.Client.Common.ViewModel;
using System;
using System.Windows;
using System.Windows.Media.Animation;

namespace Drarinia.Client.Controls.Themes
{
    /// <summary>
    /// The durations of the animations. With IsZero, animations run to their end at once. One
    /// instance serves the whole program (resource "TimeSpanManager" of Themes/GenericV2.xaml).
    /// </summary>
    public class TimeSpanManager : ModelBase
    {
        private bool _isZero;

        public static TimeSpanManager TimeManger { get; } = new TimeSpanManager();

        public TimeSpanUnit Unit { get; } = new TimeSpanUnit { Source = new Uri("/Drarinia.Client.Controls;component/Themes/TimeSpanManager/Normal.xaml", UriKind.RelativeOrAbsolute) };

        public bool IsZero
        {
            get { return _isZero; }
            set
            {
                _isZero = value;
                RaisePropertyChanged("IsZero");
            }
        }
    }

    /// <summary>
    /// A set of durations, read from a dictionary of key times.
    /// </summary>
    public class TimeSpanUnit : ResourceDictionary
    {
        public KeyTime KeyTimeD1 => (KeyTime)this["KeyTimeD1"];

        public KeyTime KeyTimeD2 => (KeyTime)this["KeyTimeD2"];

        public KeyTime KeyTimeD5 => (KeyTime)this["KeyTimeD5"];
    }
}
