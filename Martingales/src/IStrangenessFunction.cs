/*
 * Scores an instance's strangeness against plain and sorted history lists.
 */
using System.Collections.Generic;

namespace Martingales
{
    public interface IStrangenessFunction
    {
        double ComputeStrangeness(Instance x, List<Instance> history, List<Instance> sortedHistory);

        bool RecomputeStrangnessInWindow { get; }
    }
}
