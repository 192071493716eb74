/*
 * A timestamped, typed value; Instance fixes the value type to double.
 */
namespace Martingales
{
    using System;

    public interface IInstance<T>
    {
        DateTime Time { get; }

        T Value { get; }

        Type Type { get; }
    }

    public interface Instance : IInstance<double>
    {
    }
}
