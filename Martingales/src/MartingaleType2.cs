/*
 * Further martingale kinds: a cached power average and all martingales.
 */
namespace Martingales
{
    public enum MartingaleType2
    {
        PowerAvgCache,
        AllMartingales
    }
}
