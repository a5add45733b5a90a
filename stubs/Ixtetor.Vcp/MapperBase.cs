// Stand-in for the framework's Ixtetor.Vcp.Mapperly base: the same base as Verto.Vcp.Mapperly's, under
// this name too (no package of the framework is served).
namespace Ixtetor.Vcp.Mapperly;

public abstract class MapperBase<TSource, TDestination> : Verto.Vcp.Mapperly.MapperBase<TSource, TDestination>
{
}
