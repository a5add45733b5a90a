// Stand-in for the framework's Volo.Abp.AutoMapper integration (no package of the framework is
// served): the object mappers hand the work on to AutoMapper.
using System.Reflection;
using AutoMapper;
using AutoMapper.Internal;
using Volo.Abp.Modularity;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using Volo.Abp.ObjectMapping;

namespace Volo.Abp.AutoMapper;

public class AbpAutoMapperOptions
{
    /// <summary>The assemblies whose profiles are added, and whether those profiles are validated.</summary>
    internal Dictionary<Assembly, bool> Assemblies { get; } = new();

    public void AddMaps<TModule>(bool validate = false)
    {
        var assembly = typeof(TModule).Assembly;
        Assemblies[assembly] = validate || Assemblies.GetValueOrDefault(assembly);
    }
}

/// <summary>
/// Registers AutoMapper over every profile added with AddMaps as the default object mapper. The
/// configuration is built, and validated, when the application starts.
/// </summary>
public class AbpAutoMapperModule : AbpModule
{
    public override void ConfigureServices(ServiceConfigurationContext context)
    {
        context.Services.AddSingleton<IMapper>(provider =>
        {
            var assemblies = provider.GetRequiredService<IOptions<AbpAutoMapperOptions>>().Value.Assemblies;
            var configuration = new MapperConfiguration(cfg => cfg.AddMaps(assemblies.Keys));
            foreach (var profile in assemblies.Where(a => a.Value).SelectMany(a => a.Key.GetTypes())
                         .Where(t => typeof(Profile).IsAssignableFrom(t) && !t.IsAbstract))
            {
                configuration.Internal().AssertConfigurationIsValid(profile.FullName!);
            }

            return configuration.CreateMapper(provider.GetService);
        });
        context.Services.AddTransient<IObjectMapper, AutoMapperObjectMapper>();
    }

    public override void OnApplicationInitialization(ApplicationInitializationContext context)
    {
        context.ServiceProvider.GetRequiredService<IMapper>();
    }
}

public class AutoMapperObjectMapper : IObjectMapper
{
    private readonly IMapper _mapper;

    public AutoMapperObjectMapper(IMapper mapper)
    {
        _mapper = mapper;
    }

    public TDestination Map<TSource, TDestination>(TSource source) => _mapper.Map<TSource, TDestination>(source);

    public TDestination Map<TSource, TDestination>(TSource source, TDestination destination) => _mapper.Map(source, destination);
}

public class AutoMapperObjectMapper<TContext> : AutoMapperObjectMapper, IObjectMapper<TContext>
{
    public AutoMapperObjectMapper(IMapper mapper)
        : base(mapper)
    {
    }
}

public static class AbpAutoMapperServiceCollectionExtensions
{
    /// <summary>Registers the object mapper of the context TContext.</summary>
    public static IServiceCollection AddAutoMapperObjectMapper<TContext>(this IServiceCollection services)
    {
        return services.AddTransient<IObjectMapper<TContext>, AutoMapperObjectMapper<TContext>>();
    }
}
