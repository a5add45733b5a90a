// Stand-ins for two sibling modules of the same maker that the module depends on: plain modules, since
// the module uses nothing of theirs but their place among its dependencies.
using Ixtetor.Galralin.Modularity;

namespace EvreVex.Galralin.DynamicPermission
{
    public class GalralinDynamicPermissionApplicationContractsModule : GalralinModule
    {
    }
}

namespace EvreVex.Galralin.DynamicQuery
{
    public class GalralinDynamicQueryApplicationModule : GalralinModule
    {
    }
}
