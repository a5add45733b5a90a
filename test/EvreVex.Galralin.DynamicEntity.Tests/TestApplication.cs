/*
 * Starts a real application from TestModule for each test and gives tests its services through
 * Get. TestModule grants the list definition policies up front, so tests that check refusals
 * remove policies from the granted set.
 */
using EvreVex.Galralin.DynamicEntity;
using Volo.Abp.AutoMapper;
using Volo.Abp.Modularity;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp;
using Volo.Abp.Authorization;

namespace EvreVex.Galralin.DynamicEntity.Tests;

/// <summary>A host's startup module: grants the list-definition policies and adds this assembly's maps.</summary>
[DependsOn(typeof(GalralinDynamicEntityApplicationModule))]
public class TestModule : AbpModule
{
    /// <summary>
    /// The four list definition policies granted at startup; ListDefinitionTests removes each one
    /// in turn.
    /// </summary>
    public static readonly string[] Policies =
    [
        "EvreVex.Vcp.DynamicEntity.ListDefinition",
        "EvreVex.Vcp.DynamicEntity.ListDefinition.Create",
        "EvreVex.Vcp.DynamicEntity.ListDefinition.Update",
        "EvreVex.Vcp.DynamicEntity.ListDefinition.Delete"
    ];

    public override void ConfigureServices(ServiceConfigurationContext context)
    {
        Configure<PermissionGrantOptions>(options => options.GrantedPolicies.UnionWith(Policies));
        // With validate: true, AutoMapper checks this assembly's maps, including CallerProfile.
        Configure<AbpAutoMapperOptions>(options => options.AddMaps<TestModule>(validate: true));
    }
}

/// <summary>An application started from <see cref="TestModule"/> for each test class.</summary>
public abstract class ApplicationTestBase : IDisposable
{
    protected IAbpApplicationWithInternalServiceProvider Application { get; }

    /// <summary>
    /// xUnit creates a new instance of the test class for each test, so each test gets its own
    /// application and its own in-memory data, disposed afterwards.
    /// </summary>
    protected ApplicationTestBase()
    {
        // The framework's telemetry is off, as in the example host.
        Application = AbpApplicationFactory.Create<TestModule>(options => options.Services.ReplaceConfiguration(
            new ConfigurationBuilder().AddInMemoryCollection([new("Abp:Telemetry:IsEnabled", "false")]).Build()));
        Application.Initialize();
    }

    /// <summary>
    /// Throws if the type is not registered.
    /// </summary>
    protected T Get<T>() where T : notnull => Application.ServiceProvider.GetRequiredService<T>();

    public void Dispose() => Application.Dispose();
}
