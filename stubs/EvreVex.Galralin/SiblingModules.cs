// Stand-ins for two sibling modules of the same maker that the module depends on: plain modules, since
// the module uses nothing of theirs but their place among its dependencies.
using Volo.Abp.Modularity;

namespace EvreVex.Galralin.DynamicPermission
{
    public class GalralinDynamicPermissionApplicationContractsModule : AbpModule
    {
    }
}

namespace EvreVex.Galralin.DynamicQuery
{
    public class GalralinDynamicQueryApplicationModule : AbpModule
    {
    }
}
