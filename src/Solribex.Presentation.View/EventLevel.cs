namespace Solribex.Presentation.View
{
    /// <summary>
    /// Severity of a message shown to the user.
    /// </summary>
    public enum EventLevel
    {
        Warning,
    }
}
