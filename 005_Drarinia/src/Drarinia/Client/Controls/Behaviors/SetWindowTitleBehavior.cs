/*
 * Binds the attached TextBlock's Text to the String property of a localized resource entry. The
 * entry is looked up under the second top-level merged dictionary, in the nested dictionary whose
 * source contains Language.xaml, with the key chosen from MessageTag.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Interactivity;

namespace Drarinia.Client.Controls.Behaviors
{
	public class SetWindowTitleBehavior : Behavior<TextBlock>
	{
		public static readonly DependencyProperty MessageTagProperty = DependencyProperty.Register("MessageTag", typeof(string), typeof(SetWindowTitleBehavior), new PropertyMetadata(null));//初始化MessageTag

		public string MessageTag
		{
			set
			{
				SetValue(MessageTagProperty, value);
			}
			get
			{
				return (string)GetValue(MessageTagProperty);
			}
		}//设置MessageTag

		/// <summary>
		/// MessageTag is read only here, at attach time, so it must be set beforehand; changing it
		/// later does not rebind.
		/// </summary>
		protected override void OnAttached()
		{
			base.OnAttached();
			var Window = System.Windows.Window.GetWindow(this.AssociatedObject);
			if (string.IsNullOrEmpty(MessageTag))
			{
				AssociatedObject.SetBinding(TextBlock.TextProperty, new Binding()
				{
					Source = Application.Current.Resources.MergedDictionaries[1].MergedDictionaries.FirstOrDefault(T => T.Source.OriginalString.Contains("Language.xaml"))["StringMsg_Tip"],
					Path = new PropertyPath("String"),
					Mode = BindingMode.TwoWay,
					UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
				});
			}
			else
			{
				string Key = "";
				// Maps each known tag to its window-title key; for example, Settings selects
				// StringWindow_Settings, whose String value then becomes the text. A tag outside
				// this list matches no case and Key keeps its initial value.
				switch (MessageTag)
				{
					case "About":
						Key = "StringWindow_About";
						break;
					case "Settings":
						Key = "StringWindow_Settings";
						break;
					case "SetLang":
						Key = "StringWindow_SetLang";
						break;
					case "Password":
						Key = "StringWindow_ModifyPassword";
						break;
					case "AddMemory":
						Key = "StringWindow_AddMemoryLib";
						break;
					case "FirstMemory":
						Key = "StringWindow_FirstMemoryLib";
						break;
					case "SelectPdf":
						Key = "StringWindow_SelectPdf";
						break;
				}

				AssociatedObject.SetBinding(TextBlock.TextProperty, new Binding()
				{
					Source = Application.Current.Resources.MergedDictionaries[1].MergedDictionaries.FirstOrDefault(T => T.Source.OriginalString.Contains("Language.xaml"))[Key],
					Path = new PropertyPath("String"),
					Mode = BindingMode.TwoWay,
					UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
				});
			}
		}
	}
}
