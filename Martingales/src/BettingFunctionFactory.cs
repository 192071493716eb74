using System;

namespace Martingales
{
    public class BettingFunctionParams
    {
        public const string FixedEpsilon = "fixed-epsilon";
    }

    class BettingFunctionFactory
    {
        /// <summary>
        /// parameters is dereferenced for Fixed, so the null default only suits the other
        /// types, and all of those throw.
        /// </summary>
        public static IBettingFunction Create(BettingFunctionType type, Parameters parameters = null)
        {
            if (type == BettingFunctionType.Fixed)
            {
                var epsilon = parameters.Get(BettingFunctionParams.FixedEpsilon);
                if (epsilon == null)
                {
                    throw new ArgumentException("Power betting function needs the epsilon parameter");
                }
                // The unboxing cast needs fixed-epsilon stored as a double; a boxed int throws
                // InvalidCastException.
                return new FixedPowerBettingFunction((double)epsilon);
            }
            else
            {
                throw new ArgumentException("Unknown betting function type specified " + type);
            }
        }
    }
}
