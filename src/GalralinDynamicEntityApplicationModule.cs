/*
 * ABP module for the dynamic-entity application layer that declares the modules it depends on and
 * registers AutoMapper with this assembly's profiles.
 */
using EvreVex.Galralin.DynamicQuery;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.Application;
using Volo.Abp.AutoMapper;
using Volo.Abp.Modularity;
using EvreVex.Galralin.DynamicPermission;

namespace EvreVex.Galralin.DynamicEntity
{
    [DependsOn(
        typeof(GalralinDynamicEntityDomainModule),
        typeof(GalralinDynamicEntityApplicationContractsModule),
        typeof(GalralinDynamicPermissionApplicationContractsModule),
        typeof(AbpDddApplicationModule),
        typeof(AbpAutoMapperModule))]
    [DependsOn(typeof(GalralinDynamicQueryApplicationModule))]
    public class GalralinDynamicEntityApplicationModule : AbpModule
    {
        public override void ConfigureServices(ServiceConfigurationContext context)
        {
            // Registers an object mapper tied to this module, which DynamicEntityAppService
            // selects through ObjectMapperContext.
            context.Services.AddAutoMapperObjectMapper<GalralinDynamicEntityApplicationModule>();
            // Adds the profiles found in this module's assembly; validate: true runs AutoMapper
            // configuration validation on them, so unmapped destination members are reported as
            // configuration errors.
            Configure<AbpAutoMapperOptions>(options => { options.AddMaps<GalralinDynamicEntityApplicationModule>(validate: true); });
        }
    }
}
