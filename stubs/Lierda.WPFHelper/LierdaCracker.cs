// Stand-in for Lierda.WPFHelper (not served by any registry): its memory-trim helper. The program
// starts it and reads nothing back, so here it only starts the collector on the interval given.
using System;
using System.Threading;

namespace Lierda.WPFHelper
{
    public class LierdaCracker
    {
        private Timer _timer;

        /// <summary>
        /// Every <paramref name="seconds"/> seconds, a garbage collection.
        /// </summary>
        public void Cracker(int seconds)
        {
            _timer = new Timer(state => GC.Collect(), null, TimeSpan.FromSeconds(seconds), TimeSpan.FromSeconds(seconds));
        }
    }
}
