/*
 * Holds one step's progress within a staged task and derives an overall percentage by handing the
 * step's position and value to ProgressConvertor with the supplied stage weights.
 */
using System;
using System.Collections.Generic;

namespace Drarinia.Core.Model
{
    [Serializable]
    public class Progress<T>
        where T : struct,IConvertible
    {
        public Guid MessageId { get; }
        public T Step { get; }
        public int Value { get; }
        public int TotalValue { get; }

        public Progress(Guid messageId, T step, int value, List<int> rates)
        {
            MessageId = messageId;
            Step = step;
            Value = value;
            var convertor = new ProgressConvertor(rates);
            // Parsing the step's name yields the enum's integer value, which serves as the stage
            // index into rates, so it must fall within the list.
            TotalValue = convertor.ConvertProgress((int)Enum.Parse(typeof(T), step.ToString()), Value);
        }

        public override string ToString()
        {
            return string.Format("{0,-2}, {1,-2}, {2}", Step, Value, TotalValue);
        }
    }
}
