/*
 * Wraps an integer or double value in an InstanceBase. The timestamped constructor is used only
 * when a time is given; otherwise the constructor without a time is called.
 */
using System;

namespace Martingales
{
    public class InstanceFactory
    {
        public static Instance CreateInstance(int v,DateTime? t = null )
        {
            if(t == null)
                return new InstanceBase(v);
            else
                return new InstanceBase(v,t.Value);
        }
        public static Instance CreateInstance(double v, DateTime? t = null)
        {
            if(t==null)
            return new InstanceBase(v);
            else
                return new InstanceBase(v, t.Value);
        }

    }
}
