// Stand-in for the framework's Volo.Abp.Mapperly base of the Mapperly mappers (no package of the framework is served).
namespace Volo.Abp.Mapperly;

/// <summary>
/// A mapper of one pair of types. The start-up registers each subclass as itself.
/// </summary>
public abstract class MapperBase<TSource, TDestination>
{
    public abstract TDestination Map(TSource source);

    public abstract void Map(TSource source, TDestination destination);

    public virtual void AfterMap(TSource source, TDestination destination)
    {
    }
}
