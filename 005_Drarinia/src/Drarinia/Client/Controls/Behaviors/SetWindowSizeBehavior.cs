/*
 * When the attached element loads inside a window, hides and then reshows that window by setting
 * its Visibility to Hidden and back to Visible; an element outside any window is ignored.
 */
using System.Windows;
using System.Windows.Interactivity;

namespace Drarinia.Client.Controls.Behaviors
{
	public class SetWindowSizeBehavior : Behavior<FrameworkElement>
	{
		protected override void OnAttached()
		{
			base.OnAttached();
			this.AssociatedObject.Loaded += (s, e) =>
			{
				var TargetView = Window.GetWindow(this.AssociatedObject);
				if (TargetView != null)
				{
					TargetView.Visibility = Visibility.Hidden;
					TargetView.Visibility = Visibility.Visible;
				}
			};
		}
	}
}
