using System;

namespace Martingales
{
    /// <summary>
    /// Encapsulates a time stamp value used to create a sequence of instances
    /// </summary>
    [Serializable]
    public class InstanceBase : Instance, IInstance<double>, IComparable<Instance>
    {
        /// <summary>
        /// Create an instance of data to be used in a sequence
        /// </summary>
        public InstanceBase(double val, DateTime time)
        {
            this.v = val;
            this.t = time;
        }

        /// <summary>
        /// Create an instance of data to be used in a sequence
        /// </summary>
        public InstanceBase(double val)
            : this(val, DateTime.Now)
        {
        }

        /// <summary>
        /// Create an instance of data to be used in a sequence
        /// </summary>
        public InstanceBase(int val)
            : this(val, DateTime.Now)
        {
        }

        /// <summary>
        /// Only the value takes part in comparison and equality; the time is carried for output.
        /// </summary>
        private DateTime t;
        private double v;

        /// <summary>
        /// Implements IInstance.Type
        /// </summary>
        public Type Type
        {
            get { return typeof(double); }
        }

        /// <summary>
        /// Implements IInstance.Value
        /// </summary>
        public double Value
        {
            get { return v; }
        }

        /// <summary>
        /// Implements IInstance.Time
        /// </summary>
        public DateTime Time
        {
            get { return t; }
        }

        /// <summary>
        /// Return a string representation of the instance
        /// </summary>
        public override string ToString()
        {
            // Both parts are formatted with the current culture.
            return string.Format("{0}:{1}", t, v);
        }

        /// <summary>
        /// Orders by value only and ignores time. Any instance sorts after null, and equal values
        /// compare as 0 even at different times.
        /// </summary>
        public int CompareTo(Instance i)
        {
            if (i == null) return 1;
            return v.CompareTo(i.Value);
        }
    }
}
