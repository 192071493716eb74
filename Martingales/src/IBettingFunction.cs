/*
 * Maps a p-value to a betting value; the interface is internal to this assembly.
 */
namespace Martingales
{
    internal interface IBettingFunction
    {
        double Compute(double pvalue);
    }
}
