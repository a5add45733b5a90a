/*
 * Abstract base that gives derived application services this module's localization resource and
 * the object mapper registered by its module.
 */
using EvreVex.Galralin.DynamicEntity.Localization;

using Volo.Abp.Application.Services;

namespace EvreVex.Galralin.DynamicEntity
{
    public abstract class DynamicEntityAppService : ApplicationService
    {
        protected DynamicEntityAppService()
        {
            LocalizationResource = typeof(DynamicEntityResource);
            ObjectMapperContext = typeof(GalralinDynamicEntityApplicationModule);
        }
    }
}
