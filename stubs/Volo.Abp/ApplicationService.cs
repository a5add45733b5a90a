// Stand-in for the framework's Volo.Abp.Application.Services base of application services (no package
// of the framework is served). Its registrar (Application.cs) sets ServiceProvider when it builds a service.
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Volo.Abp.ObjectMapping;

namespace Volo.Abp.Application.Services;

public abstract class ApplicationService
{
    public IServiceProvider ServiceProvider { get; set; } = default!;

    protected Type? LocalizationResource { get; set; }

    /// <summary>The module whose object mapper this service uses; unset, the default one.</summary>
    protected Type? ObjectMapperContext { get; set; }

    private ILogger? _logger;

    /// <summary>Created once, on first use: a service may log many lines per call.</summary>
    protected ILogger Logger => _logger ??= ServiceProvider.GetRequiredService<ILoggerFactory>().CreateLogger(GetType().FullName!);

    protected IObjectMapper ObjectMapper => ObjectMapperContext == null
        ? ServiceProvider.GetRequiredService<IObjectMapper>()
        : (IObjectMapper)ServiceProvider.GetRequiredService(typeof(IObjectMapper<>).MakeGenericType(ObjectMapperContext));
}
