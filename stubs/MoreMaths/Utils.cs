// Stand-in for the MoreMaths library, which no package registry serves. It holds only the
// member the martingales call and hands the work on to MathNet.Numerics.
namespace MoreMaths
{
    public static class Utils
    {
        /// <summary>
        /// Natural logarithm of the gamma function.
        /// </summary>
        public static double LogGamma(double x)
        {
            return MathNet.Numerics.SpecialFunctions.GammaLn(x);
        }
    }
}
