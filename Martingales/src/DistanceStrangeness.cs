/*
 * Scores an instance by its Euclidean distance to the middle element of the supplied instance
 * list, and returns 0 when that list is empty.
 */
using System.Collections.Generic;

namespace Martingales
{
internal class DistanceStrangeness : StrangenessBase
    {
        private const int DefaultHistSize = 11;
        public DistanceStrangeness(int histsize = DefaultHistSize) 
        { 
            this.MaxHistory = histsize;
        }

        public override double ComputeStrangeness(Martingales.Instance x, List<Martingales.Instance> history, List<Martingales.Instance> instances)
        {
            if (instances.Count == 0)
                return 0;
            // Count / 2 picks the upper of the two middle elements for even counts; for example,
            // four instances give index 2.
            return Martingales.Utils.EuclideanDistance(x, instances[instances.Count /2]);
        }
    }
}
