/*
 * Checks that the started application resolves both services to their concrete classes and that
 * every AutoMapper map configured in it passes validation.
 */
using AutoMapper;
using EvreVex.Galralin.DynamicEntity.ListDefinitions;
using EvreVex.Galralin.DynamicEntity.ValidationRules;
using Xunit;

namespace EvreVex.Galralin.DynamicEntity.Tests;

public class StartupTests : ApplicationTestBase
{
    [Fact]
    public void Started_module_resolves_its_services_with_valid_maps()
    {
        Assert.IsType<ListDefinitionAppService>(Get<IListDefinitionAppService>());
        Assert.IsType<FormValidationService>(Get<IFormValidationService>());
        Get<IMapper>().ConfigurationProvider.AssertConfigurationIsValid();
    }
}
