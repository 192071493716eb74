/*
 * Serializable list of the strangeness functions the factory can build.
 */
using System;

namespace Martingales
{
    [Serializable]
    public enum StrangenessFunctionType
    {
        DistanceBased,
        Percentile,
        RangePercentile,
        Median,
        SlowPosTrend,
        SlowNegTrend
    }
}
