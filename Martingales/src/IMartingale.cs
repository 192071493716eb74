/*
 * A martingale that is updated per instance, can be reset, and writes its output to a stream.
 */
namespace Martingales
{
    using System.IO;
    public interface IMartingale
    {
        double Compute(Instance x);

        void Reset();

        void DumpOutput(Stream outStream);
    }
}
