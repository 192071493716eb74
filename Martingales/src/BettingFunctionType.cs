/*
 * Lists the betting function kinds; only a fixed kind is defined.
 */
namespace Martingales
{
    public enum BettingFunctionType
    {
        Fixed,
    }
}
