// Stand-in for the framework's Volo.Abp business exception (no package of the framework is served).
using Microsoft.Extensions.Logging;

namespace Volo.Abp;

/// <summary>
/// An error that a business rule raises, with a code that callers can tell apart and data that
/// names what broke the rule.
/// </summary>
public class BusinessException : Exception
{
    public string? Code { get; }

    public string? Details { get; }

    public LogLevel LogLevel { get; }

    public BusinessException(
        string? code = null,
        string? message = null,
        string? details = null,
        Exception? innerException = null,
        LogLevel logLevel = LogLevel.Warning)
        : base(message ?? code, innerException)
    {
        Code = code;
        Details = details;
        LogLevel = logLevel;
    }

    public BusinessException WithData(string name, object value)
    {
        Data[name] = value;
        return this;
    }
}
