namespace Solribex
{
    /// <summary>
    /// Type with no value, for a generic argument that carries nothing (e.g. a use case with no output).
    /// </summary>
    public readonly struct Void
    {
    }
}
