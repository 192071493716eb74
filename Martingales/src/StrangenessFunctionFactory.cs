/*
 * Builds a strangeness function of the requested type from an optional parameter bag and checks
 * that the parameters the type needs are present. History size, percentile and the log flag are
 * read up front. Each case uses only the ones it needs and throws ArgumentException when a
 * required one is absent. With no parameters at all, every branch throws.
 */
namespace Martingales
{
    using System;

    public class StrangenessFunctionFactory
    {
        public static IStrangenessFunction Create(StrangenessFunctionType type, Parameters parameters = null)
        {                                     
            var histsizeObj = parameters?.Get(StrangenessFunctionParams.HistorySize);
            var useLogObj = parameters?.Get(StrangenessFunctionParams.StrangenessInLog);
            var pctileObj = parameters?.Get(StrangenessFunctionParams.Percentile);
            switch (type)
            {
                case StrangenessFunctionType.DistanceBased:
                    if (histsizeObj == null)
                    {
                        throw new ArgumentException("The distance based strangeness function requires a history size parameter");
                    }
                    // Only the history size is used here; the percentile and the log flag are
                    // ignored.
                    return new DistanceStrangeness((int)histsizeObj);

                case StrangenessFunctionType.Percentile:
                    if (histsizeObj == null || pctileObj == null)
                    {
                        throw new ArgumentException("The percentile strangeness function requires history size and percentile parameter");
                    }
                    // A missing log flag means plain values; Convert.ToBoolean also accepts a
                    // string such as "true".
                    var usePrctileLog = (useLogObj == null) ? false : Convert.ToBoolean(useLogObj);
                    // The percentile is cast to int here, whereas the trend cases convert it to
                    // double, so it may carry a fraction there.
                    return new PercentileStrangeness((int)histsizeObj, (int)pctileObj, usePrctileLog);

                case StrangenessFunctionType.RangePercentile:
                    if (histsizeObj == null || pctileObj == null)
                    {
                        throw new ArgumentException("The range percentile strangeness function requires history size and percentile parameter");
                    }
                    var useRangePrctileLog = (useLogObj == null) ? false : Convert.ToBoolean(useLogObj);
                    return new RangePercentileStrangeness((int)histsizeObj, (int)pctileObj, useRangePrctileLog);

                case StrangenessFunctionType.Median:
                    if (histsizeObj == null)
                    {
                        throw new ArgumentException("The distance based strangeness function requires a history size parameter");
                    }
                    var mslog = (useLogObj == null) ? false : Convert.ToBoolean(useLogObj);
                    return new MedianStrangeness((int)histsizeObj, mslog);

                case StrangenessFunctionType.SlowPosTrend:
                    {
                        if (histsizeObj == null || pctileObj == null)
                        {
                            throw new ArgumentException("The slow positive trend strangeness function requires window size and percentile parameter");
                        }
                        // The slope threshold is fixed at 0.1 and cannot be set through
                        // parameters; the negative-trend case uses the same value.
                        var slopeThresh = 0.1;
                        return new SlowPosTrendStrangeness((int)histsizeObj, Convert.ToDouble(pctileObj), slopeThresh);
                    }

                case StrangenessFunctionType.SlowNegTrend:
                    {
                        if (histsizeObj == null || pctileObj == null)
                        {
                            throw new ArgumentException("The slow negative trend strangeness function requires window size and percentile parameter");
                        }
                        double slopeThresh = 0.1;

                        return new SlowNegTrendStrangeness((int)histsizeObj, Convert.ToDouble(pctileObj), slopeThresh);
                    }
                default:
                    // Reached only for enum values that have no case, such as an arbitrary integer
                    // cast to the enum.
                    throw new ArgumentException("Unknown strangeness function type " + type);
            }
        }
    }
}
