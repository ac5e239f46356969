/*
 * Three severities: ordinary log output, warnings, and errors.
 */
namespace GalsaNia.Core.Utils
{
    public enum LogLevel
    {
        Log,
        Warning,
        Error
    }
}
