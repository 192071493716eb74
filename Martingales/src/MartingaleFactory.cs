/*
 * Turns a Parameters bag into a configured martingale. Each CreateMartingale overload reads the
 * history settings by key and resolves an optional strangeness function. It then switches on the
 * requested type and checks that the type's required values are present before converting them.
 * When no strangeness function is resolved, the constructor without one is called. Callers must
 * store values under the exact string keys that are read here, such as those in
 * MartingaleParameters.
 */
using System;

namespace Martingales
{
    public class MartingaleParameters
    {
        public const string PowerBettingEpsilon = "power-betting-epsilon";
        public const string PowerHistorySize = "power-history-size";
        public const string StrangenessFunctionType = "strangeness-function-type";
        public const string StrangenessFunction = "strangeness-function-instance";
    }
    public class MartingaleFactory
    {
        public static IMartingale CreateMartingale(MartingaleType type, Parameters pars)
        {
            object epsilon = pars.Get(MartingaleParameters.PowerBettingEpsilon);
            object histSize = pars.Get(MartingaleParameters.PowerHistorySize);
            // This value is read under the literal key "history-size". If it is absent,
            // Convert.ToInt32(null) yields 0, so the strangeness history size passed on becomes 0.
            object strangenessHistSize = pars.Get("history-size");
            // A ready-made strangeness function takes precedence. The as-cast turns a value of any
            // other type into null, which falls through to building a function from the type key.
            IStrangenessFunction sf = pars.Get(MartingaleParameters.StrangenessFunction) as IStrangenessFunction;
            if (sf == null)
            {
                object sfType = pars.Get(MartingaleParameters.StrangenessFunctionType);
                if (sfType != null)
                {
                    // The stored type value must be a boxed StrangenessFunctionType; a value of
                    // another type makes this cast throw InvalidCastException.
                    sf = StrangenessFunctionFactory.Create((StrangenessFunctionType)sfType, pars);
                }
            }
            switch (type)
            {
                case MartingaleType.Power:
                    // Epsilon is required only here, for the power martingale's fixed betting
                    // function; the average variant below needs only the history size.
                    if (epsilon == null || histSize == null)
                    {
                        throw new ArgumentException("Missing paramerters, the required parameters are epsilon, and history size");
                    }
                    if (sf != null)
                    {
                        // Convert accepts both boxed numbers and numeric strings, so values may be
                        // stored in either form.
                        return new PowerMartingale(Convert.ToDouble(epsilon), Convert.ToInt32(histSize), Convert.ToInt32(strangenessHistSize), sf);
                    }
                    else
                    {
                        return new PowerMartingale(Convert.ToDouble(epsilon), Convert.ToInt32(histSize), Convert.ToInt32(strangenessHistSize));
                    }
                case MartingaleType.PowerAvg:
                    if ( histSize == null)
                    {
                        throw new ArgumentException("Missing paramerters, the required parameters is history size");
                    }
                    if (sf != null)
                    {
                        return new PowerMartingaleAverage(Convert.ToInt32(histSize), Convert.ToInt32(strangenessHistSize), sf);
                    }
                    else
                    {
                        return new PowerMartingaleAverage(Convert.ToInt32(histSize), Convert.ToInt32(strangenessHistSize));
                    }
                default:
                    throw new ArgumentException("Unknown martingale type requested. See the type MartingaleType for valid types");
            }
        }
        /// <summary>
        /// This overload, for the second type enum, always builds the strangeness function from the
        /// type key and ignores any ready-made instance. It passes no separate strangeness history
        /// size.
        /// </summary>
        public static IMartingale CreateMartingale(MartingaleType2 type, Parameters pars)
        {
            object epsilon = pars.Get(MartingaleParameters.PowerBettingEpsilon);
            object histSize = pars.Get(MartingaleParameters.PowerHistorySize);

            IStrangenessFunction sf = null;
            object sfType = pars.Get((MartingaleParameters.StrangenessFunctionType));
            if (sfType != null)
            {
                sf = StrangenessFunctionFactory.Create((StrangenessFunctionType)sfType, pars);
            }
            switch (type)
            {
                case MartingaleType2.PowerAvgCache:
                    if (histSize == null)
                    {
                        throw new ArgumentException("Missing paramerters, the required parameters is history size");
                    }
                    if (sf != null)
                    {
                        return new PowerMartingaleAverageCached(Convert.ToInt32(histSize), sf);
                    }
                    else
                    {
                        return new PowerMartingaleAverageCached(Convert.ToInt32(histSize));
                    }
                case MartingaleType2.AllMartingales:
                    // AllMartingales receives the whole bag and reads its own settings from it.
                    return new AllMartingales(pars);
                default:
                    throw new ArgumentException("Unknown martingale type requested. See the type MartingaleType for valid types");


            }
        }
        
    }

}
