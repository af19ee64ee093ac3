/*
 * Maps a stage index and in-stage percentage to an overall percentage, using stage weights copied
 * at construction.
 */
using System;
using System.Collections.Generic;

namespace Drarinia.Core.Model
{
    [Serializable]
    public class ProgressConvertor
    {
        private readonly List<int> _rate = new List<int>();

        public ProgressConvertor(List<int> rates)
        {
            _rate.AddRange(rates);
        }

        public int ConvertProgress(int index, int progress)
        {
            var resProgress = 0;
            for (var i = 0; i < index; i++)
            {
                resProgress += _rate[i];
            }
            // Earlier stages count in full and the current one proportionally: rates [20,30,50],
            // index 1, progress 50 gives 20 + 15 = 35; totals above 100 are capped, then truncated
            // to int.
            var currentProgress = _rate[index] / 100.0f * progress;
            var totalProgress = resProgress + currentProgress;
            if (totalProgress > 100f)
            {
                totalProgress = 100f;
            }
            return (int) totalProgress;
        }
    }
}
