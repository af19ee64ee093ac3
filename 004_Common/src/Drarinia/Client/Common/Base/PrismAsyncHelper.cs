using System;
using System.Windows.Threading;

namespace Drarinia.Client.Common.Base
{
    public static class PrismAsyncHelper
    {
        /// <summary>
        /// Runs the action on the calling thread's dispatcher after the delay.
        /// </summary>
        public static void DelayAction(Action action, double seconds)
        {
            var timer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(seconds) };
            timer.Tick += (sender, e) =>
            {
                timer.Stop();
                action();
            };
            timer.Start();
        }
    }
}
