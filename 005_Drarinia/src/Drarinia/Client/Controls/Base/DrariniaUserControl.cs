/*
 * Gives each view a one-time startup and a shutdown path tied to its view model. On the first
 * Loaded with a ViewModelBase context, the control runs LoadedCommand, subscribes to the hosting
 * window's Closing event and applies the async style from the theme dictionary. On Closing, it
 * asks for confirmation while a translation is running in the main window. Otherwise it nulls the
 * view model's commands and collections and disposes its subscription tokens.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Drarinia.Client.Common.Base;
using Drarinia.Client.Common.ViewModel;

namespace Drarinia.Client.Controls.Base
{
	public class DrariniaUserControl : UserControl
	{
		public DrariniaUserControl()
		{
			this.Loaded += DrariniaUserControl_Loaded;
		}

		private void DrariniaUserControl_Closing(object sender, CancelEventArgs e)
		{
			// The confirmation path applies only when the hosting window has the same type as the
			// application's main window; other windows take the branch below.
			if (this.DataContext is ViewModelBase && Window.GetWindow(this).GetType() == Application.Current.MainWindow.GetType())
			{
				if ((this.DataContext as ViewModelBase).IsTranslating)
				{
					MessageBase.Confirm("有文件正在翻译 ！确认退出？", () =>
					{
						e.Cancel = false;
						var Vm = this.DataContext as ViewModelBase;
						Vm.SubscriptionTokens.ForEach(Token => Token.Dispose());
						MessageBase.Notify("DisposeNotify", "");
					}, () =>
					{
						e.Cancel = true;
					}, true);
				}
				else
				{
					// Teardown by reflection: every public property typed exactly RelayCommand,
					// and every property whose type name contains ObservableCollection, is set to
					// null, then each subscription token is disposed.
					var Dt = this.DataContext as ViewModelBase;
					var Props = Dt.GetType().GetProperties();
					var Commands = Props.ToList().FindAll(T => T.PropertyType == typeof(RelayCommand));
					Commands.ForEach(T => T.SetValue(Dt, null));
					var Collections = Props.ToList().FindAll(T => T.PropertyType.Name.Contains("ObservableCollection"));
					Collections.ForEach(T => T.SetValue(Dt, null));
					Dt.SubscriptionTokens.ForEach(Token => Token.Dispose());
					Dt = null;
				}
			}
			else if (!(this.DataContext as ViewModelBase).IsTranslating)
			{
				var Dt = this.DataContext as ViewModelBase;
				var Props = Dt.GetType().GetProperties();
				var Commands = Props.ToList().FindAll(T => T.PropertyType == typeof(RelayCommand));
				Commands.ForEach(T => T.SetValue(Dt, null));
				var Collections = Props.ToList().FindAll(T => T.PropertyType.Name.Contains("ObservableCollection"));
				Collections.ForEach(T => T.SetValue(Dt, null));
				Dt.SubscriptionTokens.ForEach(Token => Token.Dispose());
				Dt = null;
			}
			// Whenever the view model still reports IsTranslating at this point, the close is
			// cancelled.
			if ((this.DataContext as ViewModelBase).IsTranslating) e.Cancel = true;
		}

		private void DrariniaUserControl_Loaded(object sender, RoutedEventArgs e)
		{
			if (this.DataContext is ViewModelBase)
			{
				var Vm = this.DataContext as ViewModelBase;
				// IsLoadedReady belongs to the view model and is set below, so a later Loaded
				// event, as when the control re-enters the tree, neither reruns the command nor
				// adds a second Closing handler.
				if (!Vm.IsLoadedReady)
				{
					if (!IsNotLoadedExcute)
					{
						Vm.LoadedCommand.Execute(null);
					}
					Window.GetWindow(this).Closing += DrariniaUserControl_Closing;
					Vm.IsLoadedReady = true;
					var Dictionary = new ResourceDictionary()
					{
						Source = new Uri("pack://application:,,,/Drarinia.Client.Controls;component/Themes/Theme.Style.xaml", UriKind.RelativeOrAbsolute)
					};
					var AsyncStyle = (Style)Dictionary["AsyncUserControlStyle"];
					this.Style = AsyncStyle;
				}
			}
		}

		/// <summary>
		/// Defaults to false, so LoadedCommand runs unless a view sets this to true.
		/// </summary>
		public bool IsNotLoadedExcute
		{
			get { return (bool)GetValue(IsNotLoadedExcuteExcuteProperty); }
			set { SetValue(IsNotLoadedExcuteExcuteProperty, value); }
		}

		public static readonly DependencyProperty IsNotLoadedExcuteExcuteProperty = DependencyProperty.Register("IsNotLoadedExcute", typeof(bool), typeof(DrariniaUserControl), new PropertyMetadata(false));
	}
}
