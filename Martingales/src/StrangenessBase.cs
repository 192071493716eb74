/*
 * Default base for strangeness functions. It sets no history limit, scores every instance as 0 and
 * asks for recomputation within the window until a subclass overrides these.
 */
namespace Martingales
{
    using System;
    using System.Collections.Generic;

    [Serializable]
    public abstract class StrangenessBase : IStrangenessFunction
    {
        public StrangenessBase()
        {
            this.MaxHistory = null;
        }

        protected int? MaxHistory { get; set; }

        public virtual double ComputeStrangeness(Instance x, List<Instance> history, List<Instance> sortedHistory)
        {
            return 0;
        }

        public virtual bool RecomputeStrangnessInWindow
        {
            get
            {
                return true;
            }
        }
    }
}
