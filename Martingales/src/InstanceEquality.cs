/*
 * Compares instances by Value alone, with a matching hash, so a dictionary keyed with it treats
 * equal-valued instances as one key.
 */
using System.Collections;
using System.Collections.Generic;

namespace Martingales
{
    public class InstanceEquality : IEqualityComparer<Instance>
    {
        public bool Equals(Instance a, Instance b)
        {
            if (a.Value == b.Value)
                return true;
            else
                return false;
        }

        public int GetHashCode(Instance a)
        {
            return a.Value.GetHashCode();
        }
    }
}
