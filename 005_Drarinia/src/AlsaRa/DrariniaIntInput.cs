/*
 * A templated integer input control: a text box that takes digits only, with an optional popup
 * list of preset values. OnApplyTemplate looks up the named template parts and wires their events.
 * Every text change goes through HandleText, which clamps to MaxValue, flags numbers below
 * MinValue and writes the parsed number into Value. Losing focus raises a below-minimum entry to
 * MinValue, and picking a popup item writes its text into the box so it takes the same path. When
 * the control loads, LoadAction resets Value, and the shared isLoad flag decides whether an
 * emptied box is refilled with MinValue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace AlsaRa
{
    /// <summary>
    /// 整数输入框
    /// </summary>
    [TemplatePart(Name = "tb", Type = typeof(TextBox))]
    [TemplatePart(Name = "tg", Type = typeof(ToggleButton))]
    [TemplatePart(Name = "pop", Type = typeof(Popup))]
    [TemplatePart(Name = "lb", Type = typeof(ListBox))]
    [TemplatePart(Name = "showless", Type = typeof(Grid))]
    public class DrariniaIntInput : Control
    {

        /// <summary>
        /// 允许为空
        /// </summary>
        public bool AllowEmpty { get; set; }

        /// <summary>
        /// 是否小于最小值
        /// </summary>
        public bool IsLessThanMin
        {
            get { return (bool)GetValue(IsLessThanMinProperty); }
            set { SetValue(IsLessThanMinProperty, value); }
        }
        /// <summary>
        /// HandleText sets this while the typed number is below MinValue and clears it on every
        /// other text change. It is a dependency property, so the template or bindings can react to
        /// it.
        /// </summary>
        public static readonly DependencyProperty IsLessThanMinProperty =
            DependencyProperty.Register("IsLessThanMin", typeof(bool), typeof(DrariniaIntInput), new PropertyMetadata(false));


        /// <summary>
        /// 数据下拉列数
        /// </summary>
        public int PopColumns
        {
            get { return (int)GetValue(PopColumnsProperty); }
            set { SetValue(PopColumnsProperty, value); }
        }
        public static readonly DependencyProperty PopColumnsProperty =
            DependencyProperty.Register("PopColumns", typeof(int), typeof(DrariniaIntInput), new PropertyMetadata(3));


        /// <summary>
        /// 值
        /// </summary>
        public int? Value
        {
            get { return (int?)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }
        /// <summary>
        /// Defaults to 0. HandleText writes it only when the text parses, or falls back to
        /// MinValue, so a below-minimum entry leaves the previous Value in place until focus leaves
        /// the box.
        /// </summary>
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(int?), typeof(DrariniaIntInput), new PropertyMetadata(0));




        /// <summary>
        /// 最小值
        /// </summary>
        public int? MinValue
        {
            get { return (int?)GetValue(MinValueProperty); }
            set { SetValue(MinValueProperty, value); }
        }
        /// <summary>
        /// Null means no lower bound. The comparisons against it in HandleText and LostFocus are
        /// lifted nullable comparisons, which are false when it is null.
        /// </summary>
        public static readonly DependencyProperty MinValueProperty =
            DependencyProperty.Register("MinValue", typeof(int?), typeof(DrariniaIntInput), new PropertyMetadata(null, (s, e) =>
            {

            }));


        /// <summary>
        /// 最大值
        /// </summary>
        public int MaxValue
        {
            get { return (int)GetValue(MaxValueProperty); }
            set { SetValue(MaxValueProperty, value); }
        }
        /// <summary>
        /// With the default of 0, HandleText rewrites any typed number above zero to 0, so a usable
        /// range needs MaxValue set.
        /// </summary>
        public static readonly DependencyProperty MaxValueProperty =
            DependencyProperty.Register("MaxValue", typeof(int), typeof(DrariniaIntInput), new PropertyMetadata(0, (d, r) =>
            {
            }));





        /// <summary>
        /// 弹出的的数据列表
        /// </summary>
        public IEnumerable<object> PopList
        {
            get { return (IEnumerable<object>)GetValue(PopListProperty); }
            set { SetValue(PopListProperty, value); }
        }
        public static readonly DependencyProperty PopListProperty =
            DependencyProperty.Register("PopList", typeof(IEnumerable<object>), typeof(DrariniaIntInput), new PropertyMetadata(null));



        /// <summary>
        /// 是不是加载完毕
        /// </summary>
        bool isLoad { get; set; }

        /// <summary>
        /// 正则表达式：即数字校验
        /// </summary>
        Regex regex = new Regex(@"^[0-9]*$");

        static DrariniaIntInput()
        {
            // Makes the control look up its default style, and with it the template that holds tb,
            // tg, pop and lb, by its own type.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(DrariniaIntInput), new FrameworkPropertyMetadata(typeof(DrariniaIntInput)));
        }

        protected override bool IsEnabledCore
        {
            get { return base.IsEnabledCore; }
        }

        protected override int VisualChildrenCount
        {
            get { return base.VisualChildrenCount; }
        }

        protected override bool HandlesScrolling
        {
            get { return base.HandlesScrolling; }
        }

        public override void BeginInit()
        {
            base.BeginInit();
        }
        public override void EndInit()
        {
            base.EndInit();

        }

        /// <summary>
        /// 重写模板的应用方法
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // While isLoad is true, an emptied box is refilled with MinValue. LoadAction may clear
            // it again when the control loads.
            isLoad = true;
            Loaded += (s, e) =>
            {
                LoadAction();
            };
            // GetTemplateChild with as gives null for a part that is missing or of another type,
            // and each Handle method checks its main part for null before wiring it.
            TextBox tb = GetTemplateChild("tb") as TextBox;
            ToggleButton tg = GetTemplateChild("tg") as ToggleButton;
            Popup pop = GetTemplateChild("pop") as Popup;
            ListBox lb = GetTemplateChild("lb") as ListBox;

            HandleTextBox(tb);
            HandleToggleButton(tg);
            HandlePopUp(pop, tb, lb);
            HandleListbox(tb, pop, lb);
        }

        private void LoadAction()
        {
            // isLoad is cleared before Value is nulled, so the next empty text HandleText sees is
            // left empty once instead of being refilled with MinValue.
            if (AllowEmpty)
            {
                isLoad = false;
                Value = null;
            }
            else
            {
                // Without AllowEmpty, Value starts at MinValue, which is null when no MinValue is
                // set.
                Value = MinValue;
            }
        }

        /// <summary>
        /// ListBox事件的处理
        /// </summary>
        /// <param name="tb">输入框</param>
        /// <param name="pop">弹出框</param>
        /// <param name="lb">下拉的列表</param>
        private static void HandleListbox(TextBox tb, Popup pop, ListBox lb)
        {
            if (lb != null)
                lb.SelectionChanged += (l, b) =>
                {
                    // The handler acts only while the popup is open and the picked item's text
                    // differs from the box. Writing tb.Text then raises TextChanged, so the choice
                    // is range-checked by HandleText and reaches Value like typed input.
                    if (pop.IsOpen)
                    {
                        if (lb.SelectedItem != null)
                            if (lb.SelectedItem.ToString() != tb.Text)
                            {
                                pop.IsOpen = false;
                                tb.Text = lb.SelectedItem.ToString();
                            }
                    }
                };
        }

        /// <summary>
        /// 弹出框事件的处理
        /// </summary>
        /// <param name="pop">弹出框</param>
        /// <param name="tb">文本框</param>
        /// <param name="lb">弹出列表</param>
        private static void HandlePopUp(Popup pop, TextBox tb, ListBox lb)
        {
            if (pop != null) pop.Opened += (po, p) =>
            {
                // Each time the popup opens, an existing selection is re-synced to the current
                // text. ItemsSource must hold strings for Cast<string>. If no item equals the
                // text, FirstOrDefault gives null and the selection is cleared. Setting
                // SelectedItem fires the ListBox handler, which does nothing because the matched
                // item already equals the text.
                if (lb.SelectedItem != null && !string.IsNullOrEmpty(tb.Text))
                {
                    lb.SelectedItem = ((System.Collections.IEnumerable)lb.ItemsSource).Cast<string>().FirstOrDefault(t => t.ToString() == tb.Text);
                }
            };
        }

        /// <summary>
        /// DrariniaIntInput控件中的下拉框处理
        /// </summary>
        /// <param name="tg"></param>
        private static void HandleToggleButton(ToggleButton tg)
        {
            if (tg != null)
            { }
        }

        /// <summary>
        /// 处理EsonIntInput控件中的输入框
        /// </summary>
        /// <param name="tb">控件中的TextBox</param>
        private void HandleTextBox(TextBox tb)
        {
            if (tb != null)
            {
                tb.LostFocus += (lost, focus) =>
                {
                    int result;
                    // Below-minimum numbers are clamped here, on focus loss, because HandleText
                    // leaves them alone while typing so that "1" can become "15". Example: with
                    // MinValue 10, typing "3" sets IsLessThanMin and keeps the old Value; leaving
                    // the box writes "10" and sets Value to 10.
                    if (int.TryParse(tb.Text, out result))//转换成功
                    {
                        if (result < MinValue)
                        {
                            tb.Text = MinValue.ToString();
                            Value = int.Parse(tb.Text);
                        }
                    }
                };
                tb.TextChanged += (text, changed) =>
                {
                    HandleText(tb);
                };
                tb.PreviewTextInput += (preview, input) =>
                {
                    // Typed input is rejected if it contains any character other than 0-9, so a
                    // minus sign cannot be typed.
                    input.Handled = !regex.IsMatch(input.Text);
                };
                tb.KeyDown += (key, down) =>
                {
                    //回车
                    if (down.Key == Key.Return && tb != null)
                    {
                        // Moving focus on Enter fires LostFocus, which applies the MinValue clamp.
                        TraversalRequest request = new TraversalRequest(FocusNavigationDirection.Next);
                        tb.MoveFocus(request);

                    }
                };
            }
        }

        /// <summary>
        /// 处理输入框的文本逻辑设置
        /// </summary>
        /// <param name="tb">输入框TextBox</param>
        private void HandleText(TextBox tb)
        {
            IsLessThanMin = false;
            int t;

            if (int.TryParse(tb.Text, out t))
            {
                // Setting tb.Text inside TextChanged re-enters HandleText with the new text before
                // this call continues. Example: with MaxValue 100, typing "150" rewrites the box
                // to "100" and Value ends as 100.
                if (t > MaxValue)//最大值
                    tb.Text = MaxValue.ToString();
                else if (t < MinValue)//最小值
                {
                    IsLessThanMin = true;
                    // The method returns before Value is written, so Value keeps its previous
                    // number until LostFocus raises the text to MinValue.
                    return;
                }
                // MinValue != 0 is also true when MinValue is null, so leading zeros are stripped
                // then too; only MinValue 0 keeps them. Example: with MinValue 1, "042" becomes
                // "42" and Value becomes 42.
                if (MinValue != 0)
                {
                    tb.Text = tb.Text.TrimStart('0');
                }
                // Rewriting Text moves the caret, so it is put back at the end to let typing
                // continue.
                tb.CaretIndex = tb.Text.Length;

            }
            else if (string.IsNullOrEmpty(tb.Text))
            {
                // When isLoad is true, an emptied box is refilled with MinValue and selected, so
                // the next typed digit replaces it. When isLoad is false, which happens right
                // after LoadAction with AllowEmpty, the empty text is kept once and isLoad is set
                // back to true.
                if (isLoad)
                {
                    tb.Text = MinValue.ToString();
                    tb.CaretIndex = tb.Text.Length;
                    tb.SelectAll();
                }
                else
                {
                    isLoad = true;
                }
            }

            // Digits too long for int, e.g. "99999999999", fail TryParse. int.Parse then throws
            // OverflowException and the box is rewritten to MaxValue, which re-enters HandleText
            // and sets Value. Other unparsable text sets Value to MinValue. Text that parsed above
            // reaches here too and sets Value from the possibly trimmed text.
            if (!string.IsNullOrEmpty(tb.Text))
            {
                try
                {
                    Value = int.Parse(tb.Text);
                }
                catch (FormatException)
                {
                    Value = MinValue;
                }
                catch (OverflowException)
                {
                    tb.Text = MaxValue.ToString();
                }
            }
        }
    }
}
