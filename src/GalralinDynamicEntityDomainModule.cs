using EvreVex.Galralin.DynamicEntity.ListDefinitions;
using EvreVex.Galralin.DynamicEntity.ModelDefinitions;
using Volo.Abp.Modularity;
using Microsoft.Extensions.DependencyInjection;

namespace EvreVex.Galralin.DynamicEntity;

public class GalralinDynamicEntityDomainModule : AbpModule
{
    public override void ConfigureServices(ServiceConfigurationContext context)
    {
        // The stores are in memory, so they live as long as the application.
        context.Services.AddSingleton<IListDefinitionRepository, ListDefinitionRepository>();
        context.Services.AddSingleton<IModelDefinitionRepository, ModelDefinitionRepository>();
    }
}
