using System;
using System.Globalization;

namespace Dazzle.Logger
{
    /// <summary>
    /// A named trace category. Each line goes to System.Diagnostics.Trace under the category, with its kind;
    /// a kind is written only where IsEnabled(kind).
    /// </summary>
    public sealed class Tracer
    {
        public static readonly Tracer AuthMan = new Tracer("AuthMan");
        public static readonly Tracer PassthroughClient = new Tracer("PassthroughClient");

        private readonly string category;

        public Tracer(string category)
        {
            this.category = category;
        }

        /// <summary>The least important kind that is written: CodeFlow is off until the level is raised to it.</summary>
        public TraceKind Level { get; set; } = TraceKind.InternalTrace;

        public bool IsEnabled(TraceKind kind) => kind <= Level;

        public void Trace(string format, params object[] args) => Write(TraceKind.InternalTrace, Format(format, args));

        public void Trace(TraceKind kind, string format, params object[] args) => Write(kind, Format(format, args));

        public void Error(string format, params object[] args) => Write(TraceKind.Error, Format(format, args));

        public void Error(Exception exception, string format, params object[] args) => Write(TraceKind.Error, Format(format, args) + " " + exception);

        public void AOLogImportantInfo(string message) => Write(TraceKind.Information, message);

        /// <summary>An expected error: written only at CodeFlow.</summary>
        public void UninterestingError(Exception exception, string message) => Write(TraceKind.CodeFlow, message + " " + exception.Message);

        /// <summary>Traces the start of a block now and its end when the result is disposed.</summary>
        public IDisposable Block(string name)
        {
            Write(TraceKind.InternalTrace, "Begin " + name);
            return new BlockEnd(this, name);
        }

        private static string Format(string format, object[] args) =>
            args == null || args.Length == 0 ? format : string.Format(CultureInfo.InvariantCulture, format, args);

        private void Write(TraceKind kind, string message)
        {
            if (IsEnabled(kind))
            {
                System.Diagnostics.Trace.WriteLine("[" + kind + "] " + message, category);
            }
        }

        private sealed class BlockEnd : IDisposable
        {
            private readonly Tracer tracer;
            private readonly string name;

            public BlockEnd(Tracer tracer, string name)
            {
                this.tracer = tracer;
                this.name = name;
            }

            public void Dispose() => tracer.Write(TraceKind.InternalTrace, "End " + name);
        }
    }
}
