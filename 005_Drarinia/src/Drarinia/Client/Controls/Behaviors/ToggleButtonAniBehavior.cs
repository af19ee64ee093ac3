/*
 * Starts storyboards on a root element when a ToggleButton is checked or unchecked. Wiring happens
 * in the Parent change callback: it needs Root to be set already. Then, once the button loads, it
 * attaches Checked and Unchecked handlers that begin CheckStoryboard or UncheckedStoryboard on
 * Root.
 */
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Interactivity;
using System.Windows.Media.Animation;

namespace Drarinia.Client.Controls.Behaviors
{
	public class ToggleButtonAniBehavior : Behavior<FrameworkElement>
	{
		/// <summary>
		/// Attaching does no work of its own; all wiring comes from the Parent property.
		/// </summary>
		protected override void OnAttached()
		{
			base.OnAttached();
		}

		public static readonly DependencyProperty ParentProperty = DependencyProperty.Register("Parent", typeof(ToggleButton), typeof(ToggleButtonAniBehavior), new PropertyMetadata(null, (sender, arg) =>
		{
			if (arg.NewValue != null)
			{
				if (arg.NewValue is ToggleButton RB)
				{
					ToggleButtonAniBehavior be = sender as ToggleButtonAniBehavior;
					// Root is checked only at the moment Parent changes, so Root must be assigned
					// before Parent or nothing is wired; a Parent that is not a ToggleButton is
					// ignored.
					if (be.Root != null)
					{
						RB.Loaded += (sender0, e4) =>
						{
							RB.Checked += (sender2, e2) =>
							{
								// Root and both storyboards are read when the event fires, so
								// later assignments take effect; a null storyboard is skipped.
								be.CheckStoryboard?.Begin(be.Root);
							};
							RB.Unchecked += (sender3, e3) =>
							{
								be.UncheckedStoryboard?.Begin(be.Root);
							};
						};
					}
				}
			}
		}));//初始化Parent


		public ToggleButton Parent
		{
			set
			{
				SetValue(ParentProperty, value);
			}
			get
			{
				return (ToggleButton)GetValue(ParentProperty);
			}
		}//设置Parent
		public static readonly DependencyProperty RootProperty = DependencyProperty.Register("Root", typeof(FrameworkElement), typeof(ToggleButtonAniBehavior), new PropertyMetadata(null));//初始化Root

		public FrameworkElement Root
		{
			set
			{
				SetValue(RootProperty, value);
			}
			get
			{
				return (FrameworkElement)GetValue(RootProperty);
			}
		}//设置Root
		public static readonly DependencyProperty CheckStoryboardProperty = DependencyProperty.Register("CheckStoryboard", typeof(Storyboard), typeof(ToggleButtonAniBehavior), new PropertyMetadata(null));//初始化CheckStoryboard

		public Storyboard CheckStoryboard
		{
			set
			{
				SetValue(CheckStoryboardProperty, value);
			}
			get
			{
				return (Storyboard)GetValue(CheckStoryboardProperty);
			}
		}//设置CheckStoryboard
		public static readonly DependencyProperty UncheckedStoryboardProperty = DependencyProperty.Register("UncheckedStoryboard", typeof(Storyboard), typeof(ToggleButtonAniBehavior), new PropertyMetadata(null));//初始化UncheckedStoryboard

		public Storyboard UncheckedStoryboard
		{
			set
			{
				SetValue(UncheckedStoryboardProperty, value);
			}
			get
			{
				return (Storyboard)GetValue(UncheckedStoryboardProperty);
			}
		}//设置UncheckedStoryboard
	}
}
