// Stand-in for the framework's Volo.Abp application layer module (no package of the framework's
// application layer is served): it registers the application services, which the served
// Volo.Abp.Core's conventions don't know.
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.Application.Services;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Modularity;

namespace Volo.Abp.Application;

public class AbpDddApplicationModule : AbpModule
{
    public override void PreConfigureServices(ServiceConfigurationContext context)
    {
        context.Services.AddConventionalRegistrar(new ApplicationServiceConventionalRegistrar());
    }
}

/// <summary>
/// Registers each application service as itself and its interfaces, built with the provider that
/// it resolves its logger and object mapper through.
/// </summary>
public class ApplicationServiceConventionalRegistrar : ConventionalRegistrarBase
{
    public override void AddType(IServiceCollection services, Type type)
    {
        if (!typeof(ApplicationService).IsAssignableFrom(type) || IsConventionalRegistrationDisabled(type))
        {
            return;
        }

        services.AddTransient(type, provider =>
        {
            var service = (ApplicationService)ActivatorUtilities.CreateInstance(provider, type);
            service.ServiceProvider = provider;
            return service;
        });
        foreach (var serviceInterface in type.GetInterfaces())
        {
            services.AddTransient(serviceInterface, provider => provider.GetRequiredService(type));
        }
    }
}
