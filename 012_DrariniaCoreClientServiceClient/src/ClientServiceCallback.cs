/*
 * Receives server-to-client calls on the duplex channel and republishes them as static events,
 * returning completed tasks right away. Progress for every job goes to the same event, so
 * subscribers must filter by message id, and the sign-in-elsewhere notice is passed to
 * ClientManager.
 */
using System;
using System.ServiceModel;
using System.Threading.Tasks;
using Drarinia.Core.ClientService.DataContract;
using Lib.Base;

namespace Drarinia.Core.ClientService.Client
{
    /// <summary>
    /// UseSynchronizationContext = false stops WCF from marshalling callbacks onto a UI context, so
    /// handlers run on WCF threads.
    /// </summary>
    [ServiceBehavior(UseSynchronizationContext = false)]
    internal class ClientServiceCallback : IClientServiceCallback
    {
        public static event EventHandler<EventArgsT<PdfConvertProgress>> PdfConvertProgress;
        public static event EventHandler<EventArgsT<TranslateProgress>> TranslateProgress;
        public static event EventHandler<EventArgsT<ImportMemoryLibProgress>> ImportMemoryLibProgress;

        /// <summary>
        /// Raises the event synchronously, so the server's call completes only after all
        /// subscribers have run.
        /// </summary>
        public Task TranslateProgressAsync(TranslateProgress progress)
        {
            OnTranslateProgress(new EventArgsT<TranslateProgress>(progress));
            return Task.CompletedTask;
        }

        public Task ImportMemoryLibProgressAsync(ImportMemoryLibProgress progress)
        {
            OnImportMemoryLibProgress(new EventArgsT<ImportMemoryLibProgress>(progress));
            return Task.CompletedTask;
        }

        public Task AccountLoginedOnOtherPlaceAsync()
        {
            ClientManager.OnAccountLoginedOnOtherPlace();
            return Task.CompletedTask;
        }

        public Task PdfConvertProgressAsync(PdfConvertProgress progress)
        {
            OnPdfConvertProgress(new EventArgsT<PdfConvertProgress>(progress));
            return Task.CompletedTask;
        }

        private static void OnTranslateProgress(EventArgsT<TranslateProgress> e)
        {
            TranslateProgress?.Invoke(null, e);
        }

        private static void OnImportMemoryLibProgress(EventArgsT<ImportMemoryLibProgress> e)
        {
            ImportMemoryLibProgress?.Invoke(null, e);
        }

        private static void OnPdfConvertProgress(EventArgsT<PdfConvertProgress> e)
        {
            PdfConvertProgress?.Invoke(null, e);
        }
    }
}
