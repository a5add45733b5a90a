// Stand-in for the framework's Volo.Abp.Modularity: modules and the start-up that a host calls
// (no package of the framework is served). The work is handed on to Microsoft.Extensions.DependencyInjection.
using System.Reflection;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.Application.Services;

namespace Volo.Abp.Modularity;

[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public class DependsOnAttribute : Attribute
{
    public Type[] DependedModuleTypes { get; }

    public DependsOnAttribute(params Type[] dependedModuleTypes)
    {
        DependedModuleTypes = dependedModuleTypes;
    }
}

public class ServiceConfigurationContext
{
    public IServiceCollection Services { get; }

    public ServiceConfigurationContext(IServiceCollection services)
    {
        Services = services;
    }
}

public abstract class AbpModule
{
    private ServiceConfigurationContext? _context;

    public virtual void ConfigureServices(ServiceConfigurationContext context)
    {
    }

    /// <summary>Runs once the service provider is built, in the order of ConfigureServices.</summary>
    public virtual void OnApplicationInitialization(IServiceProvider serviceProvider)
    {
    }

    protected void Configure<TOptions>(Action<TOptions> configureOptions)
        where TOptions : class
    {
        _context!.Services.Configure(configureOptions);
    }

    internal void ConfigureServicesOf(ServiceConfigurationContext context)
    {
        _context = context;
        ConfigureServices(context);
        _context = null;
    }
}

/// <summary>An application started from one module and the modules it depends on.</summary>
public sealed class AbpApplication : IDisposable
{
    private readonly ServiceProvider _serviceProvider;

    public IServiceProvider ServiceProvider => _serviceProvider;

    private AbpApplication(ServiceProvider serviceProvider)
    {
        _serviceProvider = serviceProvider;
    }

    public static AbpApplication Create<TStartupModule>()
        where TStartupModule : AbpModule
    {
        var modules = new List<AbpModule>();
        AddWithDependencies(typeof(TStartupModule), modules, new HashSet<Type>());

        var services = new ServiceCollection();
        services.AddOptions();
        services.AddLogging();
        var context = new ServiceConfigurationContext(services);
        foreach (var module in modules)
        {
            module.ConfigureServicesOf(context);
        }

        foreach (var type in modules.Select(m => m.GetType().Assembly).Distinct().SelectMany(a => a.GetTypes()))
        {
            RegisterByConvention(services, type);
        }

        var application = new AbpApplication(services.BuildServiceProvider());
        foreach (var module in modules)
        {
            module.OnApplicationInitialization(application.ServiceProvider);
        }

        return application;
    }

    public void Dispose() => _serviceProvider.Dispose();

    /// <summary>Depth first: each module comes after the modules it depends on, and only once.</summary>
    private static void AddWithDependencies(Type moduleType, List<AbpModule> modules, HashSet<Type> visited)
    {
        if (!visited.Add(moduleType))
        {
            return;
        }

        foreach (var dependency in moduleType.GetCustomAttributes<DependsOnAttribute>().SelectMany(a => a.DependedModuleTypes))
        {
            AddWithDependencies(dependency, modules, visited);
        }

        modules.Add((AbpModule)Activator.CreateInstance(moduleType)!);
    }

    /// <summary>
    /// Application services as themselves and their interfaces, Mapperly mappers as themselves.
    /// </summary>
    private static void RegisterByConvention(IServiceCollection services, Type type)
    {
        if (!type.IsClass || type.IsAbstract || type.IsGenericTypeDefinition)
        {
            return;
        }

        if (typeof(ApplicationService).IsAssignableFrom(type))
        {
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
        else if (IsMapper(type))
        {
            services.AddTransient(type);
        }
    }

    private static bool IsMapper(Type? type)
    {
        for (; type != null; type = type.BaseType)
        {
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Volo.Abp.Mapperly.MapperBase<,>))
            {
                return true;
            }
        }

        return false;
    }
}
