/*
 * Focuses the attached TextBox once it loads and, when it already holds text, places the caret
 * after the last character, so "abc" gets the caret at index 3.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;

namespace Drarinia.Client.Controls.Behaviors
{
	public class FocusTextBoxBehavior : Behavior<TextBox>
	{
		protected override void OnAttached()
		{
			base.OnAttached();
			this.AssociatedObject.Loaded += AssociatedObject_Loaded;
		}

		private void AssociatedObject_Loaded(object sender, RoutedEventArgs e)
		{
			this.AssociatedObject.Focus();
			if (!string.IsNullOrEmpty(this.AssociatedObject.Text))
			{
				this.AssociatedObject.SelectionStart = this.AssociatedObject.Text.Length;
			}
		}
	}
}
