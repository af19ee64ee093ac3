/*
 * Runs commands after the user pauses typing in the attached TextBox. A subscription to
 * TextChanged is created on each GotFocus and disposed on LostFocus and on detaching, so commands
 * fire only while the box has focus.
 */
using System;
using System.Reactive.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interactivity;

namespace Drarinia.Client.Controls.Behaviors
{
	public class ThrottleTextBehavior : Behavior<TextBox>
	{
		private IDisposable DIS = null;

		protected override void OnAttached()
		{
			base.OnAttached();
			this.AssociatedObject.Loaded += AssociatedObject_Loaded;
			this.AssociatedObject.Unloaded += AssociatedObject_Unloaded;
			this.AssociatedObject.GotFocus += AssociatedObject_GotFocus;
			this.AssociatedObject.LostFocus += AssociatedObject_LostFocus;
		}

		private void AssociatedObject_LostFocus(object sender, RoutedEventArgs e)
		{
			DIS.Dispose();
		}

		private void AssociatedObject_GotFocus(object sender, RoutedEventArgs e)
		{
			// Each change is mapped to the current text. Throttle emits only after 1000 ms with no
			// further change, DistinctUntilChanged drops a value equal to the last one emitted,
			// and ObserveOn returns to the focus-time context. Typing a, ab, abc quickly emits abc
			// once; typing d and deleting it within a second emits nothing.
			DIS = Observable.FromEventPattern<TextChangedEventArgs>(this.AssociatedObject, "TextChanged")
				.Select(pattern => this.AssociatedObject.Text)
				.Throttle(TimeSpan.FromMilliseconds(1000))
				.DistinctUntilChanged()
				.ObserveOn(SynchronizationContext.Current)
				.Subscribe(T =>
				{
					// Command receives null and CommandPar receives the current text; either may
					// be unset.
					Command?.Execute(null);
					CommandPar?.Execute(this.AssociatedObject.Text);
				});
		}

		private void AssociatedObject_Unloaded(object sender, RoutedEventArgs e)
		{
		}

		private void AssociatedObject_Loaded(object sender, RoutedEventArgs e)
		{
		}

		protected override void OnDetaching()
		{
			base.OnDetaching();
			DIS?.Dispose();
			this.AssociatedObject.Loaded -= AssociatedObject_Loaded;
		}

		public static readonly DependencyProperty CommandProperty = DependencyProperty.Register("Command", typeof(ICommand), typeof(ThrottleTextBehavior), new PropertyMetadata(null));//初始化Command

		public ICommand Command
		{
			set
			{
				SetValue(CommandProperty, value);
			}
			get
			{
				return (ICommand)GetValue(CommandProperty);
			}
		}//设置Command

		public static readonly DependencyProperty CommandParProperty = DependencyProperty.Register("CommandPar", typeof(ICommand), typeof(ThrottleTextBehavior), new PropertyMetadata(null));//初始化CommandPar

		public ICommand CommandPar
		{
			set
			{
				SetValue(CommandParProperty, value);
			}
			get
			{
				return (ICommand)GetValue(CommandParProperty);
			}
		}//设置CommandPar
	}
}
