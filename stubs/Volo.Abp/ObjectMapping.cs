// Stand-in for the framework's Volo.Abp object mapper abstraction (no package of the framework is served).
namespace Volo.Abp.ObjectMapping;

public interface IObjectMapper
{
    TDestination Map<TSource, TDestination>(TSource source);

    TDestination Map<TSource, TDestination>(TSource source, TDestination destination);
}

/// <summary>The object mapper of one context (a module), chosen through ObjectMapperContext.</summary>
public interface IObjectMapper<TContext> : IObjectMapper
{
}
