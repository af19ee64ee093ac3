/*
 * Accordion-style StackPanel of CustomExpander sections, in which only one section stays open and
 * fills the height left over by the other headers. At initialization it reserves one header height
 * for each remaining child and subscribes to each expander's Expanded and Collapsed events.
 * Expanding one section collapses the rest, and both events re-run the measuring step that assigns
 * the heights.
 */
using System.Windows;
using System.Windows.Controls;

namespace Drarinia.Client.Controls.Controls
{
    public class PanelBar : StackPanel
    {
        public PanelBar()
        {
        }

        static PanelBar()
        {
            ExpandHeaderHeightProperty = DependencyProperty.Register("ExpandHeaderHeight", typeof(double), typeof(PanelBar), new FrameworkPropertyMetadata(25.0));
            DefaultStyleKeyProperty.OverrideMetadata(typeof(PanelBar), new FrameworkPropertyMetadata(typeof(PanelBar)));
        }

        protected override void OnInitialized(System.EventArgs e)
        {
            base.OnInitialized(e);
            // Reserved space is the header height times every child but one, counted once here, so
            // children added later are neither counted nor wired; four children with the default
            // 25 give 75.
            if (this.Children.Count > 0) stayHeight = (this.Children.Count - 1)*ExpandHeaderHeight;
            else stayHeight = 0;



            foreach (var item in Children)
            {
                if (item is CustomExpander)
                {
                    CustomExpander exp = item as CustomExpander;
                    exp.Expanded += OnExpanded_Event;
                    exp.Collapsed += OnCollapsed_Event;
                }
            }        
        }
        
        private double stayHeight = 0;

        protected override Size MeasureOverride(Size constraint)
        {
            // With no bound to fill (a vertical stack, an auto row or a scroll viewer), the sections
            // stack as in a StackPanel.
            if (double.IsInfinity(constraint.Height) || double.IsInfinity(constraint.Width)) return base.MeasureOverride(constraint);

        
            foreach (UIElement child in this.Children)
            {
                if (child is CustomExpander)
                {
                    var item = child as CustomExpander;
                    if (item.IsExpanded)
                    {
                        double height = 0;
                        

                            // Example: a constraint 400 high minus 75 reserved gives the open
                            // section 325; a non-positive result leaves its Height unchanged.
                            height = (constraint.Height - stayHeight);
                        if (height > 0) item.Height = height;
                    }
                    else
                    {
                        item.Height = ExpandHeaderHeight;
                    }
                }
                child.Measure(constraint);
            }
            // The panel asks for the whole finite constraint rather than the sum of its children's
            // sizes.
            return constraint;
        }

        public static readonly DependencyProperty ExpandHeaderHeightProperty;
        public double ExpandHeaderHeight
        {
            get { return (double)GetValue(ExpandHeaderHeightProperty); }
            set { SetValue(ExpandHeaderHeightProperty, value); }
        }

        private void OnExpanded_Event(object sender, RoutedEventArgs e)
        {
            var sourceExp = sender as CustomExpander;
            foreach (var item in Children)
            {
                if (item is CustomExpander & !ReferenceEquals(item, sourceExp))
                {
                    var exp = item as CustomExpander;
                    exp.IsExpanded = false;
                }
            }


            // Heights are reassigned directly by passing the last desired size in as the
            // constraint.
            MeasureOverride(DesiredSize);
        }


        private void OnCollapsed_Event(object sender, RoutedEventArgs e)
        {
            MeasureOverride(DesiredSize);
        }
    }
}
