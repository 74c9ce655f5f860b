/*
 * Keeps only trace messages written with a matching category, so tests can count how often a text
 * appeared; uncategorized writes are discarded.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace Dazzle.Model.Tests
{
    /// <summary>Collects the trace lines of one category written while a test runs.</summary>
    sealed class TraceLines : TraceListener
    {
        readonly string category;
        readonly List<string> lines = new List<string>();

        public TraceLines(string category)
        {
            this.category = category;
        }

        public int Count(string text)
        {
            // Trace writes can come from any thread, so counting and adding share the lock on the
            // list.
            lock (lines)
            {
                return lines.Count(line => line.Contains(text));
            }
        }

        public override void Write(string message)
        {
        }

        public override void WriteLine(string message)
        {
        }

        public override void WriteLine(string message, string category)
        {
            if (category == this.category)
            {
                lock (lines)
                {
                    lines.Add(message);
                }
            }
        }
    }
}
