// Stand-in for the maker's Lib.Base library (not available from any registry): the progress
// report of a job that runs in steps, each step weighted by its rate in percent.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Lib.Base
{
    [Serializable]
    public class Progress<T> where T : struct, IConvertible
    {
        public Guid MessageId { get; }
        public T Step { get; }
        public int Value { get; }
        public int TotalPercent { get; }

        protected Progress(Guid messageId, T step, int value, IList<int> rates)
        {
            MessageId = messageId;
            Step = step;
            Value = value;
            int index = step.ToInt32(null);
            TotalPercent = (int)Math.Min(100, rates.Take(index).Sum() + rates[index] * value / 100.0);
        }
    }
}
