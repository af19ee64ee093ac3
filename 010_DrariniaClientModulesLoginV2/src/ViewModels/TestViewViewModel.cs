/*
 * Holds a Prism interaction request and a command that raises it with a CallBackNotification
 * tagged "MemoriesAndFiles". The view bound to the request shows the interaction, and the callback
 * passed to Raise ignores the result.
 */
using Drarinia.Client.Common.ViewModel;
using Drarinia.Client.Controls.ViewModel;
using Prism.Interactivity.InteractionRequest;

namespace Drarinia.Client.Modules.LoginV2.ViewModels
{
    public class TestViewViewModel : ViewModelBase
    {
        public InteractionRequest<ICallBackNotification> CallMemoriesAndFilesRequest { get; set; }
        public RelayCommand TestCommand { get; set; }

        public TestViewViewModel()
        {
            CallMemoriesAndFilesRequest = new InteractionRequest<ICallBackNotification>();
            TestCommand = new RelayCommand(() => {

                CallMemoriesAndFilesRequest.Raise(new CallBackNotification { Para = "Arg.Para", Title = "Arg.Title", MessageTag = "MemoriesAndFiles" }, r =>
                {

                });
            });
        }
    }
}
