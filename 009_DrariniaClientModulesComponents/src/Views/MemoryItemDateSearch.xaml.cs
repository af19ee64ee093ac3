/*
 * Code-behind for a date-range picker made of a From calendar and a To calendar. The picked dates
 * are written to MemoryItemDateFrom and MemoryItemDateTo on the view model. A pick that would put
 * From after To is rejected, and CalCheck is toggled instead. Each calendar briefly ignores input
 * after every pick.
 */
using Drarinia.Client.Common.Base;
using Drarinia.Client.Modules.Components.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace Drarinia.Client.Modules.Components.Views
{
    /// <summary>
	/// MemoryItemDateSearch.xaml 的交互逻辑
	/// </summary>
	public partial class MemoryItemDateSearch : Border
    {
        public MemoryItemDateSearch()
        {
            this.InitializeComponent();
        }

        private void calDateFrom_SelectedDatesChanged(object sender, SelectionChangedEventArgs e)
        {
            (sender as Calendar).IsHitTestVisible = false;
            MemoriesAndFilesViewModel ViewModel = this.DataContext as MemoriesAndFilesViewModel;
            // Setting CalCheck false and then true makes it raise Checked again even if it was
            // already checked. For example, picking the 10th as From while To is the 5th leaves
            // From unchanged.
            if ((sender as Calendar).SelectedDate > ViewModel.MemoryItemDateTo.Value)
            {
                this.CalCheck.IsChecked = false;
                this.CalCheck.IsChecked = true;
            }
            else
            {
                this.CalCheck.IsChecked = false;
                ViewModel.MemoryItemDateFrom = (sender as Calendar).SelectedDate.Value;
            }
            // The calendar accepts clicks again after the 0.2 delay given to DelayAction.
            PrismAsyncHelper.DelayAction(() => { (sender as Calendar).IsHitTestVisible = true; }, 0.2);
        }

        private void calDateTo_SelectedDatesChanged(object sender, SelectionChangedEventArgs e)
        {
            (sender as Calendar).IsHitTestVisible = false;
            MemoriesAndFilesViewModel ViewModel = this.DataContext as MemoriesAndFilesViewModel;
            // Rejects a To date earlier than From.
            if (ViewModel.MemoryItemDateFrom.Value > (sender as Calendar).SelectedDate)
            {
                this.CalCheck.IsChecked = false;
                this.CalCheck.IsChecked = true;
            }
            else
            {
                this.CalCheck.IsChecked = false;
                ViewModel.MemoryItemDateTo = (sender as Calendar).SelectedDate.Value;
            }
            PrismAsyncHelper.DelayAction(() => { (sender as Calendar).IsHitTestVisible = true; }, 0.2);
        }
    }
}
