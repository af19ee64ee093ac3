/*
 * Implements a language picker that shows the chosen item's name in a display box TEXT and, when
 * editable, swaps in an edit box TB for type-to-filter search. Typing in TB filters the view
 * model's SourceList by name into Lists and opens the POP list IT, while the toggle TG opens the
 * full drop-down IT2 instead. Arrow keys step through IT2 when POP is closed and through IT when
 * it is open; Return, a row click or an IT2 pick commits an item. The commit paths set
 * SelectedValue, whose change callback runs SelectedValueChangedCommand and rewrites TEXT. The
 * fields model, isignore and isprevireupdown are shared across handlers to remember the last pick
 * and to keep code-driven text changes from reopening POP.
 */
using Drarinia.Client.Common.Base;
using Drarinia.Client.Common.ViewModel;
using Drarinia.Client.MapModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
namespace Drarinia.Client.Controls.Controls
{
    /// <summary>
    /// LangComboBox.xaml 的交互逻辑
    /// </summary>
    public partial class LangComboBox : UserControl
    {
        /// <summary>
        /// Last item committed or stepped to; TB_LostFocus falls back to its Name when IT has no
        /// selection, and several handlers overwrite it.
        /// </summary>
        MenuInfoVModel model;
        public static readonly DependencyProperty MenuItemStyleProperty = DependencyProperty.Register("MenuItemStyle", typeof(Style), typeof(LangComboBox), new PropertyMetadata(null));
        public Style MenuItemStyle
        {
            get { return (Style)GetValue(MenuItemStyleProperty); }
            set { SetValue(MenuItemStyleProperty, value); }
        }
        public LangComboBox()
        {
            InitializeComponent();
            this.DataContextChanged += LangComboBox_DataContextChanged;
            this.Loaded += LangComboBox_Loaded1;
        }

        /// <summary>
        /// Locks the display box when IsEdit is false; done on Loaded rather than in the
        /// constructor so a markup or bound value of IsEdit is already applied.
        /// </summary>
        private void LangComboBox_Loaded1(object sender, RoutedEventArgs e)
        {
            if (!IsEdit)
            {
                this.TEXT.IsReadOnly = true;
            }
        }

        /// <summary>
        /// Reruns menu wiring and the initial IT2 selection whenever a CBViewModel arrives, passing
        /// null sender and args since neither handler reads them.
        /// </summary>
        private void LangComboBox_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {

            if (this.DataContext is CBViewModel)
            {
                LangComboBox_Loaded(null, null);
                IT2_Loaded(null, null);
            }
        }
        /// <summary>
        /// For DropDownType "Menu", shows the menu and gives every entry in Menus a command that
        /// writes the chosen entry's Name into TEXT and makes it the SelectedValue; the command
        /// expects its parameter to be a MenuInfoVModel. Other drop-down types leave the menu as it
        /// is.
        /// </summary>
        private void LangComboBox_Loaded(object sender, RoutedEventArgs e)
        {
            var datacontext = this.DataContext as CBViewModel;
            if (datacontext != null)
            {

                if (datacontext.DropDownType == "Menu")
                {
                    this.menu.Visibility = Visibility.Visible;
                    // ToList takes a snapshot so ForEach can be used; the commands are set on the
                    // items themselves, replacing any command those items already carried.
                    datacontext.Menus.ToList().ForEach(t =>
                    {
                        t.ActionCommand = new RelayCommand(obj =>
                        {
                            var s = obj as MenuInfoVModel;
                            this.TEXT.Text = s.Name;
                            SelectedValue = s;
                        });
                    });
                }

            }
        }
        /// <summary>
        /// Handles a click on a row of the POP list, whose DataContext is that row's item.
        /// </summary>
        private void StackPanel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if ((sender as FrameworkElement).DataContext is MenuInfoVModel)
            {
                model = (sender as FrameworkElement).DataContext as MenuInfoVModel;
                this.TEXT.Text = model.Name;
                var dataContext = this.DataContext as CBViewModel;
                // First throws if SourceList has no item with the same Name, so Lists must only
                // hold items drawn from SourceList; setting IT2's selection also runs
                // IT2_SelectionChanged.
                this.IT2.SelectedItem = dataContext.SourceList.First(T => T.Name == model.Name);
                this.SelectedValue = model;
            }
            // The popup closes and the toggle unchecks even when the click did not land on a row
            // item.
            POP.IsOpen = false;
            this.TG.IsChecked = false;
        }
        /// <summary>
        /// On leaving the edit box, an item highlighted in IT becomes the selection; otherwise TB
        /// is reset to the last committed name, with isignore set so that reset does not reopen
        /// POP. The display box then takes TB's place.
        /// </summary>
        private void TB_LostFocus(object sender, RoutedEventArgs e)
        {
            if (this.IT.SelectedItem != null)
            {
                model = IT.SelectedItem as MenuInfoVModel;
                SelectedValue = model;
            }
            else
            {
                if (null != model)
                {
                    if (null != model)
                    {
                        isignore = true;
                        this.TB.Text = model.Name;
                    }
                }
            }
            TB.Visibility = Visibility.Collapsed;
            TEXT.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// Set when arrow-key stepping writes a new name into TB, so TB_TextChanged skips filtering
        /// for that change.
        /// </summary>
        bool isprevireupdown = false;
        /// <summary>
        /// Runs on key-up, after TB has handled the key. With POP closed, Up and Down step IT2 like
        /// a combo box and clamp at the ends: with three items at index 2, Down leaves it at 2; at
        /// index -1, Down moves to 0. Any key then writes the current IT2 item into TB, TEXT and
        /// SelectedValue. With POP open, Up and Down move the highlight in IT, Return commits it
        /// and Escape closes the popup.
        /// </summary>
        private void TB_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (!POP.IsOpen)
            {
                if (e.Key == Key.Up)
                {
                    if (IT2.SelectedIndex > 0)
                    {
                        IT2.SelectedIndex--;
                    }
                }              
               
                if (e.Key == Key.Down)
                {
                    if (IT2.SelectedIndex < IT2.Items.Count - 1)
                    {
                        IT2.SelectedIndex++;
                    }

                }
                model = IT2.SelectedItem as MenuInfoVModel;
                if (null != model)
                {
                    if (TB.Text != model.Name)
                    {
                        isprevireupdown = true;
                    }
                    // Assignment runs right to left, so TEXT already holds the new name when TB's
                    // TextChanged fires, which is the match TB_TextChanged looks for before
                    // clearing isprevireupdown.
                    TB.Text = TEXT.Text = model.Name;
                    TB.SelectionStart = TB.Text.Length;
                    SelectedValue = model;
                }
            }
            else
            {
                if (e.Key == Key.Up)
                {
                    if (IT.SelectedIndex > 0)
                    {
                        IT.SelectedIndex--;
                        SelectedValue = IT.SelectedItem as MenuInfoVModel;
                        IT.ScrollIntoView(IT.SelectedItem);
                    }                  
                }
               
                if (e.Key == Key.Down)
                {
                    if (IT.SelectedIndex < IT.Items.Count - 1)
                    {
                        IT.SelectedIndex++;
                        SelectedValue = IT.SelectedItem as MenuInfoVModel;
                        IT.ScrollIntoView(IT.SelectedItem);
                    }
                }

                // Return commits the highlighted IT item: IT and IT2 are pointed at the same-named
                // items in Lists and SourceList (First throws if none matches), TB gets the name
                // and keeps focus with its text selected, and the popup closes.
                if (e.Key == Key.Return)
                {
                    if (null != IT.SelectedItem)
                    {
                        model = IT.SelectedItem as MenuInfoVModel;
                        this.TEXT.Text = model.Name;
                        var dataContext = this.DataContext as CBViewModel;
                        IT.SelectedItem = dataContext.Lists.First(T => T.Name == model.Name);
                        IT2.SelectedItem = dataContext.SourceList.First(T => T.Name == model.Name);
                        // isignore is set only when the text really differs, because TextChanged
                        // fires only on a change; a flag left set would swallow the next user
                        // keystroke and keep POP shut.
                        if (TB.Text != TEXT.Text)
                        {
                            isignore = true;
                        }
                        TB.Text = TEXT.Text;
                        this.TB.Visibility = Visibility.Visible;
                        TEXT.Visibility = Visibility.Collapsed;
                        this.TB.SelectionStart = TB.Text.Length;
                        this.TB.Focus();
                        this.TB.SelectAll();

                        this.TG.IsChecked = false;
                        POP.IsOpen = false;
                        SelectedValue = model;
                    }
                }
                if (e.Key == Key.Escape)
                {
                    this.TG.IsChecked = false;
                    POP.IsOpen = false;
                }
            }
        }
        /// <summary>
        /// When editable, focusing the display box hands over to TB with the same text, all
        /// selected, so typing replaces it; otherwise TEXT stays read-only.
        /// </summary>
        private void TEXT_GotFocus(object sender, RoutedEventArgs e)
        {
            if (!IsEdit)
            {
                this.TEXT.IsReadOnly = true;
            }
            else
            {
                // Same guard as on Return: flag only a real change, or the next edit would be
                // ignored.
                if (TB.Text != TEXT.Text)
                {
                    isignore = true;
                }
                TB.Text = TEXT.Text;
                this.TB.Visibility = Visibility.Visible;
                TEXT.Visibility = Visibility.Collapsed;
                this.TB.SelectionStart = TB.Text.Length;
                this.TB.SelectAll();
            }

        }
        /// <summary>
        /// A pick in the full drop-down becomes the displayed name and SelectedValue, but only once
        /// a CBViewModel is the DataContext; the toggle unchecks either way.
        /// </summary>
        private void IT2_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            model = this.IT2.SelectedItem as MenuInfoVModel;
            if (null != model)
            {
                if (this.DataContext is CBViewModel)
                {
                    TEXT.Text = model.Name;
                    SelectedValue = model;
                }

            }
            this.TG.IsChecked = false;
        }
        /// <summary>
        /// Keeps TG in step when the popup closes by itself, such as on an outside click.
        /// </summary>
        private void POP_Closed(object sender, EventArgs e)
        {
            this.TG.IsChecked = false;
        }

        public IEnumerable<object> ItemSource
        {
            get { return (IEnumerable<object>)GetValue(ItemSourceProperty); }
            set { SetValue(ItemSourceProperty, value); }
        }

        // Using a DependencyProperty as the backing store for ItemSource.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty ItemSourceProperty =
            DependencyProperty.Register("ItemSource", typeof(IEnumerable<object>), typeof(LangComboBox), new PropertyMetadata(null, (sender, arg) =>
            {
                // Keeps a clone of each non-null source in SourceOrigin; the value is cast to
                // IEnumerable<FlagInfoVModel> before cloning.
                if (arg.NewValue != null)
                {
                    var s = sender as LangComboBox;
                    s.SourceOrigin = (arg.NewValue as IEnumerable<FlagInfoVModel>).Clone<IEnumerable<FlagInfoVModel>>();
                }
            }));

        /// <summary>
        /// The toggle opens the full IT2 drop-down, not the filtered POP list, and brings TEXT back
        /// into view.
        /// </summary>
        private void TG_Checked_1(object sender, RoutedEventArgs e)
        {
            TEXT.Visibility = Visibility.Visible;
            POP.IsOpen = false;

            this.IT2.IsDropDownOpen = true;
        }

        /// <summary>
        /// Each edit in TB keeps the SourceList items whose Name contains the trimmed text,
        /// case-sensitive, and replaces Lists as a whole with them; empty text keeps every item.
        /// For example, names English and Chinese with text "ese" leave only Chinese. POP then
        /// opens unless isignore marks the change as code-driven, in which case the flag is
        /// consumed instead.
        /// </summary>
        private void TB_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Clearing IT's selection first keeps an old highlight from being committed by
            // LostFocus or Return once the list changes.
            this.IT.SelectedItem = null;
            // A change made by arrow stepping shows up as TB and TEXT holding the same text; the
            // flag is cleared and filtering skipped.
            if (isprevireupdown)
            {
                if (TB.Text == TEXT.Text)
                {
                    isprevireupdown = !isprevireupdown;
                    return;
                }
            }
            var datacontext = this.DataContext as CBViewModel;
            if (IT.SelectedItem != null)
                this.model = new MenuInfoVModel() { Name = (IT.SelectedItem as MenuInfoVModel).Name };

            var result = datacontext.SourceList.FindAll(t => t.Name.Contains(TB.Text.Trim()));

            datacontext.Lists = new System.Collections.ObjectModel.ObservableCollection<MenuInfoVModel>(result.ToList());


            if (isignore)
            {
                isignore = false;

            }
            else
            {
                TG.IsChecked = false;
                POP.IsOpen = true;

            }

        }

        public Func<Predicate<bool>, object> FilterFunc
        {
            get { return (Func<Predicate<bool>, object>)GetValue(FilterFuncProperty); }
            set { SetValue(FilterFuncProperty, value); }
        }

        // Using a DependencyProperty as the backing store for FilterFunc.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty FilterFuncProperty =
            DependencyProperty.Register("FilterFunc", typeof(Func<Predicate<bool>, object>), typeof(LangComboBox), new PropertyMetadata(null));

        public Predicate<bool> Condtion
        {
            get { return (Predicate<bool>)GetValue(CondtionProperty); }
            set { SetValue(CondtionProperty, value); }
        }
        // Using a DependencyProperty as the backing store for Condtion.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty CondtionProperty =
            DependencyProperty.Register("Condtion", typeof(Predicate<bool>), typeof(LangComboBox), new PropertyMetadata(null));

        public bool IsOpen
        {
            get { return (bool)GetValue(IsOpenProperty); }
            set { SetValue(IsOpenProperty, value); }
        }
        // Using a DependencyProperty as the backing store for IsOpen.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty IsOpenProperty =
            DependencyProperty.Register("IsOpen", typeof(bool), typeof(LangComboBox), new PropertyMetadata(false));

        public IEnumerable<object> SourceOrigin
        {
            get { return (IEnumerable<object>)GetValue(SourceOriginProperty); }
            set { SetValue(SourceOriginProperty, value); }
        }

        // Using a DependencyProperty as the backing store for SourceOrigin.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty SourceOriginProperty =
            DependencyProperty.Register("SourceOrigin", typeof(IEnumerable<object>), typeof(LangComboBox), new PropertyMetadata(null));

        public RelayCommand ActionCommand
        {
            get { return (RelayCommand)GetValue(ActionCommandProperty); }
            set { SetValue(ActionCommandProperty, value); }
        }

        // Using a DependencyProperty as the backing store for ActionCommand.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty ActionCommandProperty =
            DependencyProperty.Register("ActionCommand", typeof(RelayCommand), typeof(LangComboBox), new PropertyMetadata(null));

        public object CommandPars
        {
            get { return (object)GetValue(CommandParsProperty); }
            set { SetValue(CommandParsProperty, value); }
        }
        // Using a DependencyProperty as the backing store for CommandPars.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty CommandParsProperty =
            DependencyProperty.Register("CommandPars", typeof(object), typeof(LangComboBox), new PropertyMetadata(null));
        /// <summary>
        /// Display Value
        /// </summary>
        public string DisplayValue
        {
            get { return (string)GetValue(DisplayValueProperty); }
            set { SetValue(DisplayValueProperty, value); }
        }
        // Using a DependencyProperty as the backing store for DisplayValue.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty DisplayValueProperty =
            DependencyProperty.Register("DisplayValue", typeof(string), typeof(LangComboBox), new PropertyMetadata(null));


        public MenuInfoVModel SelectedValue
        {
            get { return (MenuInfoVModel)GetValue(SelectedValueProperty); }
            set { SetValue(SelectedValueProperty, value); }
        }

        // Using a DependencyProperty as the backing store for SelectedValue.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty SelectedValueProperty =
            DependencyProperty.Register("SelectedValue", typeof(MenuInfoVModel), typeof(LangComboBox), new PropertyMetadata(null, (S, E) =>
            {
                // A changed value is passed to SelectedValueChangedCommand, if one is set, and its
                // Name, or null for a cleared value, is written to TEXT.
                var ctrl = S as LangComboBox;
                if (E.NewValue != E.OldValue)
                {
                    ctrl.SelectedValueChangedCommand?.Execute(E.NewValue);
                    ctrl.TEXT.Text = (E.NewValue as MenuInfoVModel)?.Name;

                }

            }));






        public ICommand SelectedValueChangedCommand
        {
            get { return (ICommand)GetValue(SelectedValueChangedCommandProperty); }
            set { SetValue(SelectedValueChangedCommandProperty, value); }
        }
        // Using a DependencyProperty as the backing store for SelectedValueChangedCommand.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty SelectedValueChangedCommandProperty =
            DependencyProperty.Register("SelectedValueChangedCommand", typeof(ICommand), typeof(LangComboBox), new PropertyMetadata(null));

        /// <summary>
        /// Defaults to true; read at load and on focus, so it decides whether TEXT can hand over to
        /// TB and whether TG is narrowed to 20.
        /// </summary>
        public bool IsEdit
        {
            get { return (bool)GetValue(IsEditProperty); }
            set { SetValue(IsEditProperty, value); }
        }
        // Using a DependencyProperty as the backing store for IsEdit.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty IsEditProperty =
            DependencyProperty.Register("IsEdit", typeof(bool), typeof(LangComboBox), new PropertyMetadata(true));
        /// <summary>
        /// 可编辑时TG宽度为20
        /// </summary>
        private void TG_Loaded(object sender, RoutedEventArgs e)
        {
            if (IsEdit)
            {
                TG.Width = 20;
            }
        }

        public string DefaultText
        {
            get { return (string)GetValue(DefaultTextProperty); }
            set { SetValue(DefaultTextProperty, value); }
        }
        // Using a DependencyProperty as the backing store for DefaultText.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty DefaultTextProperty =
            DependencyProperty.Register("DefaultText", typeof(string), typeof(LangComboBox), new PropertyMetadata(""));



        /// <summary>
        /// Preselects the first SourceList item with IsChecked set. If IT2 is still unselected, TB
        /// and IT are cleared, and TEXT too unless a SelectedValue is already set, so an existing
        /// selection keeps its displayed name.
        /// </summary>
        private void IT2_Loaded(object sender, RoutedEventArgs e)
        {
            var context = this.DataContext as CBViewModel;
            if (context != null)
            {
                var t = context.SourceList.FirstOrDefault(q => q.IsChecked);
                if (t != null)
                {
                    this.IT2.SelectedIndex = context.SourceList.IndexOf(t);
                }
                if (this.IT2.SelectedIndex == -1)
                {
                    this.TB.Text = null;
                    this.IT.SelectedIndex = -1;
                    if (SelectedValue == null)
                    {
                        TEXT.Text = null;
                    }
                }

            }
        }

        public bool IsMenu
        {
            get { return (bool)GetValue(IsMenuProperty); }
            set { SetValue(IsMenuProperty, value); }
        }
        // Using a DependencyProperty as the backing store for IsMenu.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty IsMenuProperty =
            DependencyProperty.Register("IsMenu", typeof(bool), typeof(LangComboBox), new PropertyMetadata(false));



        /// <summary>
        /// With IsMenu set, TEXT is locked at load regardless of IsEdit.
        /// </summary>
        private void TEXT_Loaded(object sender, RoutedEventArgs e)
        {
            if (IsMenu)
            {
                TEXT.IsReadOnly = true;
            }
        }

        public bool IsMutilMenus
        {
            get { return (bool)GetValue(IsMutilMenusProperty); }
            set { SetValue(IsMutilMenusProperty, value); }
        }
        // Using a DependencyProperty as the backing store for IsMutilMenus.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty IsMutilMenusProperty =
            DependencyProperty.Register("IsMutilMenus", typeof(bool), typeof(LangComboBox), new PropertyMetadata(false));
        /// <summary>
        /// Set just before code writes TB.Text so the following TB_TextChanged refilters without
        /// opening POP; that handler clears it again.
        /// </summary>
        bool isignore = false;

        /// <summary>
        /// Gives keyboard focus straight to the edit box without going through TEXT_GotFocus.
        /// </summary>
        public void FocusTB()
        {
            TB.Focus();
        }
    }
}
