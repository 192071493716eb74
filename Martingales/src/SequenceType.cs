namespace Martingales
{
    public enum SequenceType
    {
        FILE, // read from a physical file
        STRING, // read from string
        TEST // reserved for testing
    }
}
