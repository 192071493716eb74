/*
 * A forward cursor over instances that Reset can rewind.
 */
namespace Martingales
{
    public interface ISequenceReader
    {
        Instance GetNext();
        bool HasNext();
        void Reset();
    }
}
