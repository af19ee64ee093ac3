/*
 * Takes ten icon grids declared in the control's XAML out of their Border hosts and exposes each
 * through a Grid-typed dependency property, so other elements can bind to and host a single icon.
 * The constructor calls InitializeComponent first, because the named grid fields are only filled
 * in by it. It then detaches every grid and passes it to HandleIcons, which picks the matching
 * property by the grid's x:Name. A bool dependency property and a value converter that leaves
 * binding targets unchanged sit alongside.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;

namespace Drarinia.Client.Controls.View
{
    /// <summary>
    /// IconControl.xaml 的交互逻辑
    /// </summary>
    public partial class IconControl : UserControl
    {
        /// <summary>
        /// Registered bool property that defaults to false and can be bound from XAML like the Grid
        /// properties below.
        /// </summary>
        public static readonly DependencyProperty IsMouseOver2Property =
            DependencyProperty.Register(
             "IsMouseOver2", typeof(bool), typeof(IconControl), new PropertyMetadata(false));

        public bool IsMouseOver2
        {
            get { return (bool)GetValue(IsMouseOver2Property); }
            set { SetValue(IsMouseOver2Property, value); }
        }

        /// <summary>
        /// Each Grid property below holds one detached icon grid. It is null until the constructor
        /// assigns it, and callers can overwrite it because the setter is public.
        /// </summary>
        public static readonly DependencyProperty SetProperty =
            DependencyProperty.Register("Set", typeof(Grid), typeof(IconControl), new PropertyMetadata(null));

        public Grid Set
        {
            get { return (Grid)GetValue(SetProperty); }
            set { SetValue(SetProperty, value); }
        }

        public static readonly DependencyProperty ChangePWProperty =
            DependencyProperty.Register("ChangePW", typeof(Grid), typeof(IconControl), new PropertyMetadata(null));

        public Grid ChangePW
        {
            get { return (Grid)GetValue(ChangePWProperty); }
            set { SetValue(ChangePWProperty, value); }
        }

        public static readonly DependencyProperty DoubleLangProperty =
            DependencyProperty.Register("DoubleLang", typeof(Grid), typeof(IconControl), new PropertyMetadata(null));

        public Grid DoubleLang
        {
            get { return (Grid)GetValue(DoubleLangProperty); }
            set { SetValue(DoubleLangProperty, value); }
        }

        public static readonly DependencyProperty ExitProperty =
            DependencyProperty.Register("Exit", typeof(Grid), typeof(IconControl), new PropertyMetadata(null));

        public Grid Exit
        {
            get { return (Grid)GetValue(ExitProperty); }
            set { SetValue(ExitProperty, value); }
        }

        public static readonly DependencyProperty ShowProperty =
            DependencyProperty.Register("Show", typeof(Grid), typeof(IconControl), new PropertyMetadata(null));

        public Grid Show
        {
            get { return (Grid)GetValue(ShowProperty); }
            set { SetValue(ShowProperty, value); }
        }

        public static readonly DependencyProperty HideProperty =
            DependencyProperty.Register("Hide", typeof(Grid), typeof(IconControl), new PropertyMetadata(null));

        public Grid Hide
        {
            get { return (Grid)GetValue(HideProperty); }
            set { SetValue(HideProperty, value); }
        }

        public static readonly DependencyProperty SysProperty =
            DependencyProperty.Register("Sys", typeof(Grid), typeof(IconControl), new PropertyMetadata(null));

        public Grid Sys
        {
            get { return (Grid)GetValue(SysProperty); }
            set { SetValue(SysProperty, value); }
        }

        public static readonly DependencyProperty HistoryFileProperty =
            DependencyProperty.Register("HistoryFile", typeof(Grid), typeof(IconControl), new PropertyMetadata(null));

        public Grid HistoryFile
        {
            get { return (Grid)GetValue(HistoryFileProperty); }
            set { SetValue(HistoryFileProperty, value); }
        }

        public static readonly DependencyProperty MyMemoryProperty =
            DependencyProperty.Register("MyMemory", typeof(Grid), typeof(IconControl), new PropertyMetadata(null));

        public Grid MyMemory
        {
            get { return (Grid)GetValue(MyMemoryProperty); }
            set { SetValue(MyMemoryProperty, value); }
        }

        public static readonly DependencyProperty LangSettingProperty =
            DependencyProperty.Register("LangSetting", typeof(Grid), typeof(IconControl), new PropertyMetadata(null));

        public Grid LangSetting
        {
            get { return (Grid)GetValue(LangSettingProperty); }
            set { SetValue(LangSettingProperty, value); }
        }

        public IconControl()
        {
            InitializeComponent();

            // The fields come from x:Name entries in the XAML and are only non-null after
            // InitializeComponent; the list fixes the processing order.
            var gridList = new List<Grid>() { langsettinggrid, mymemorygrid, historyfilegrid, sysgrid, hidegrid, showgrid, exitgrid, doublelanggrid, changepwgrid, setgrid };
            gridList.ForEach(icon =>
            {
                // Each grid must be the direct child of a Border, or the as-cast yields null and
                // the next line throws NullReferenceException.
                var parentBorder = icon.Parent as Border;
                // Clearing Child removes the grid's logical parent. WPF refuses to add an element
                // that still has a parent, so without this an element hosting one of these
                // properties could not display the grid.
                parentBorder.Child = null;
                HandleIcons(icon);
            });

            
        }

        private void HandleIcons(Grid icon)
        {
            // Matching is by the Name string, so these literals must equal the x:Name values in
            // the XAML; a renamed grid falls to default and its property stays null. Each case
            // stores the same object that was passed in, e.g. exitgrid ends up in Exit.
            switch (icon.Name)
            {
                case "langsettinggrid":
                    LangSetting = langsettinggrid;
                    break;
                case "mymemorygrid":
                    MyMemory = mymemorygrid;
                    break;
                case "historyfilegrid":
                    HistoryFile = historyfilegrid;
                    break;
                case "sysgrid":
                    Sys = sysgrid;
                    break;
                case "hidegrid":
                    Hide = hidegrid;
                    break;
                case "showgrid":
                    Show = showgrid;
                    break;
                case "exitgrid":
                    Exit = exitgrid;
                    break;
                case "doublelanggrid":
                    DoubleLang = doublelanggrid;
                    break;
                case "changepwgrid":
                    ChangePW = changepwgrid;
                    break;
                case "setgrid":
                    Set = setgrid;
                    break;
                default:
                    break;
            }
        }
    }

    public class IconConverter : IValueConverter
    {
        /// <summary>
        /// Binding.DoNothing tells the binding engine to keep the target's current value, so a
        /// binding through this converter never changes its target.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The reverse direction likewise never updates the source.
            return Binding.DoNothing;
        }
    }
}
