/*
 * Sizes a target element to fit the list of language flag entries. Assigning Collections
 * subscribes to that collection's CollectionChanged event and also computes a width at once. Both
 * paths write LangWidth, and its change callback applies the width and a sideways margin to
 * TargetElement. TargetElement has no callback of its own, so a width computed before it is
 * assigned is not reapplied when it is set.
 */
using Drarinia.Client.MapModels;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;

namespace Drarinia.Client.Modules.LoginV2.Views
{
    public class ChangeLangMenuWidthBehavior : Behavior<ItemsControl>
    {
        protected override void OnAttached()
        {
            base.OnAttached();
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
        }

        public ObservableCollection<FlagInfoVModel> Collections
        {
            get { return (ObservableCollection<FlagInfoVModel>)GetValue(CollectionsProperty); }
            set { SetValue(CollectionsProperty, value); }
        }

        /// <summary>
        /// The callback only acts when a non-null collection is assigned. Each assignment adds
        /// another CollectionChanged handler, and that handler is attached to the newly assigned
        /// collection.
        /// </summary>
        public static readonly DependencyProperty CollectionsProperty =
            DependencyProperty.Register("Collections", typeof(ObservableCollection<FlagInfoVModel>), typeof(ChangeLangMenuWidthBehavior),
            new PropertyMetadata(null, (sender, e) =>
            {
                if (e.NewValue != null)
                {
                    var collection = sender as ChangeLangMenuWidthBehavior;
                    if (collection.Collections != null)
                    {
                        collection.Collections.CollectionChanged += (S, E) =>
                         {
                             // Width rule: six or more items give 360. Two to five items give 360
                             // - (6 - count) * 30, so 4 items give 300 and 2 give 240. Zero or one
                             // item gives 0, which collapses the target to zero width.
                             var width = 360;
                             if(collection.Collections.Count >= 6)
                             {
                                 width = 0 + 360;
                             }
                             else if (collection.Collections.Count >= 2)
                             {
                                 width = width - ((6 - collection.Collections.Count) * 30);
                             }
                             else
                             {
                                 width = 0;
                             }
                             collection.LangWidth = width;
                         };
                        // Applies the same rule to the collection's current contents, so the width
                        // is right before any change event fires.
                        var width2 = 360;
                        if (collection.Collections.Count >= 6)
                        {
                            width2 = 0 + 360;
                        }
                        else if (collection.Collections.Count >= 2)
                        {
                            width2 = width2 - ((6 - collection.Collections.Count) * 30);
                        }
                        else
                        {
                            width2 = 0;
                        }
                        collection.LangWidth = width2;
                    }
                }
            }));

        public double LangWidth
        {
            get
            {
                return (double)GetValue(LangWidthProperty);
            }
            set
            {
                SetValue(LangWidthProperty, value);
            }
        }

        /// <summary>
        /// LangWidth is a double, but the calculations assign int values that are converted
        /// implicitly. The callback only touches TargetElement when it has already been set.
        /// </summary>
        public static readonly DependencyProperty LangWidthProperty =
            DependencyProperty.Register("LangWidth", typeof(double), typeof(ChangeLangMenuWidthBehavior),
            new PropertyMetadata(0.0, (sender, e) =>
            {
                if (e.OldValue != e.NewValue)
                {
                    var behavior = sender as ChangeLangMenuWidthBehavior;
                    if (behavior.TargetElement != null)
                    {
                        behavior.TargetElement.Width = (double)e.NewValue;
                        // The element's Name, checked case-insensitively for "right", picks the
                        // side. The negative margin pushes the element outward by its width minus
                        // 140. For example, width 300 gives a margin of -160 on that side, and
                        // width 0 gives +140.
                        if(behavior.TargetElement.Name.ToLower().Contains("right"))
                        {
                            behavior.TargetElement.Margin = new Thickness(0, 28, -(behavior.TargetElement.Width - 140), 28);
                        }
                        else
                        {
                            behavior.TargetElement.Margin = new Thickness( -(behavior.TargetElement.Width - 140),28,0, 28);
                        }
                    }
                }
            }));

        public FrameworkElement TargetElement
        {
            get { return (FrameworkElement)GetValue(TargetElementProperty); }
            set { SetValue(TargetElementProperty, value); }
        }

        /// <summary>
        /// Has no change callback. It is read only when LangWidth changes.
        /// </summary>
        public static readonly DependencyProperty TargetElementProperty =
            DependencyProperty.Register("TargetElement", typeof(FrameworkElement), typeof(ChangeLangMenuWidthBehavior),
            new PropertyMetadata(null));
    }
}
