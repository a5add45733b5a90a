// Stand-in for the framework's Volo.Abp.Mapperly base of the Mapperly mappers (no package of the framework is served).
using Volo.Abp.DependencyInjection;

namespace Volo.Abp.Mapperly;

/// <summary>
/// A mapper of one pair of types. As a transient dependency, each subclass is registered as itself.
/// </summary>
public abstract class MapperBase<TSource, TDestination> : ITransientDependency
{
    public abstract TDestination Map(TSource source);

    public abstract void Map(TSource source, TDestination destination);

    public virtual void AfterMap(TSource source, TDestination destination)
    {
    }
}
