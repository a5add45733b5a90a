/*
 * Declares an empty module that other modules can depend on for the contracts.
 */
using Volo.Abp.Modularity;

namespace EvreVex.Galralin.DynamicEntity;

public class GalralinDynamicEntityApplicationContractsModule : AbpModule
{
}
