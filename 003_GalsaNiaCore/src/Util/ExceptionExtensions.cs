/*
 * Turns an exception chain into text: each exception's message and its non-empty stack-trace
 * lines, with every inner exception indented one tab more than the exception that holds it.
 */
using System;
using System.Linq;
using System.Text;

namespace GalsaNia.Core.Util
{
    public static class ExceptionExtensions
    {
        public static string GetFormatted(this Exception e)
        {
            var text = new StringBuilder();

            Exception current = e;
            var indent = 0;
            while (current != null)
            {
                text.Append(new string('\t', indent)).AppendLine(current.Message);
                if (current.StackTrace != null)
                {
                    // Splitting on both '\n' and '\r' leaves an empty piece inside each "\r\n"
                    // pair, and those pieces are dropped.
                    foreach (var line in current.StackTrace.Split(new char[] { '\n', '\r' }).Where(each=>!string.IsNullOrEmpty(each)))
                        text.Append(new string('\t', indent)).AppendLine(line);
                }

                current = current.InnerException;
                indent++;
            }

            return text.ToString() ;
        }
    }
}
