/*
 * String keys under which strangeness function parameters are looked up.
 */
namespace Martingales
{
    public class StrangenessFunctionParams
    {
        public const string HistorySize = "history-size";


        public const string Percentile = "percentile-number";

        public const string StrangenessInLog = "strangeness-in-log";
    }
}
