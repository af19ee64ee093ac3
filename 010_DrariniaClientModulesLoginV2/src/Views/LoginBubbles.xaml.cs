/*
 * A user control that runs Init on each Loaded event; RestartForeverStoryboards, which takes a
 * message argument, calls HandleForeverStoryBoard on the control.
 */
using System.Windows;
using System.Windows.Controls;
using Drarinia.Client.Common.Prism;
using Drarinia.Client.Controls.AnimationHelper;
using Drarinia.Client.Modules.Components.ViewModels;

namespace Drarinia.Client.Modules.LoginV2.Views
{
  /// <summary>
  /// LoginBubbles.xaml 的交互逻辑
  /// </summary>
  public partial class LoginBubbles : UserControl
  {

    public LoginBubbles()
    {
      InitializeComponent();
      // Loaded can fire again whenever the control re-enters the visual tree, so Init runs on
      // every load and not just once.
      this.Loaded += LoginBubbles_Loaded;
    }

    private void LoginBubbles_Loaded(object sender, RoutedEventArgs e)
    {
      Init();
    }

    void RestartForeverStoryboards(MessageEventArg Arg)
    {
      this.HandleForeverStoryBoard();
    }


    private void Init()
    {
    }
  }
}
