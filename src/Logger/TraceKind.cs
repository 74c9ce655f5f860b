namespace Dazzle.Logger
{
    /// <summary>The kinds of trace line, from the most to the least important.</summary>
    public enum TraceKind
    {
        Error,
        Information,
        InternalTrace,
        CodeFlow
    }
}
