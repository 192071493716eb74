/*
 * Serializable list of martingale kinds: power and power average.
 */
using System;

namespace Martingales
{
    [Serializable]    
    public enum MartingaleType
    {
        Power,
        PowerAvg
    }
}
