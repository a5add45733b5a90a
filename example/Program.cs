// The host's part: starts the module, then uses the services that the application resolves.
using EvreVex.Galralin.DynamicEntity;
using EvreVex.Galralin.DynamicEntity.DynamicEntities.Dtos;
using EvreVex.Galralin.DynamicEntity.FieldDefinitions;
using EvreVex.Galralin.DynamicEntity.ListDefinitions;
using EvreVex.Galralin.DynamicEntity.ListDefinitions.Dtos;
using EvreVex.Galralin.DynamicEntity.ModelDefinitions;
using EvreVex.Galralin.DynamicEntity.ValidationRules;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp;
using Volo.Abp.Modularity;
using Volo.Abp.Authorization;
using ValueType = EvreVex.Galralin.DynamicEntity.ValidationRules.ValueType;

// The framework's telemetry is off: the host has nothing to report.
using var application = AbpApplicationFactory.Create<ExampleModule>(options => options.Services.ReplaceConfiguration(
    new ConfigurationBuilder().AddInMemoryCollection([new("Abp:Telemetry:IsEnabled", "false")]).Build()));
// Initialize runs the modules' service configuration and initialization; services are resolved
// from ServiceProvider only after it.
application.Initialize();
var services = application.ServiceProvider;

var lists = services.GetRequiredService<IListDefinitionAppService>();
await lists.CreateAsync(new CreateListDefinitionDto
{
    Name = "Countries",
    Items = [new() { Name = "ES", Value = "Spain" }, new() { Name = "MX", Value = "Mexico" }]
});
// The repositories are singletons, so the list created above is still held when it is read back by
// name.
var countries = await lists.GetByNameAsync("Countries");
Console.WriteLine($"List {countries.Name}: {string.Join(", ", countries.Items.Select(i => $"{i.Name}={i.Value}"))}");

var model = new ModelDefinition { Id = Guid.NewGuid(), Name = "Order" };
var notes = new FieldDefinition { Id = Guid.NewGuid(), Name = "Notes", DisplayName = "Notes" };
// Fields is nullable on ModelDefinition, hence the `!`; the field is linked both by
// FieldDefinitionId and by the FieldDefinition object.
model.Fields!.Add(new ModelField { FieldDefinitionId = notes.Id, FieldDefinition = notes, Order = 1 });
// The rule makes Notes required when Total, read as a number, is greater than 1000; it has no
// description and has priority 1.
model.ValidationRules!.Add(new FormValidationRule(
    Guid.NewGuid(),
    model.Id,
    "Notes for large orders",
    new RuleCondition(RuleOperator.And, [new RuleExpression("Total", ComparisonOperator.GreaterThan, 1000, ValueType.Number)]),
    [new RuleAction(RuleActionType.RequireField, ["Notes"], null, "Large orders need notes.")],
    null,
    isActive: true,
    priority: 1));
// The model goes straight into the repository, past any application service; ApplyRulesAsync below
// finds it by model.Id in the same singleton store.
await services.GetRequiredService<IModelDefinitionRepository>().InsertAsync(model);

var form = new DynamicEntityDto { Name = "Order 1" };
// Field values live in ExtraProperties, which IHasFieldsObject reads, so GetField("Total") gives
// 1500 and the form has no Notes value.
form.ExtraProperties["Total"] = 1500;
var result = await services.GetRequiredService<IFormValidationService>().ApplyRulesAsync(model.Id, form);
foreach (var applied in result.AppliedActions)
{
    // With the rule above applied, a line reads: Rule Notes for large orders: RequireField Notes
    // (Large orders need notes.)
    Console.WriteLine($"Rule {applied.RuleName}: {applied.Action.Type} {string.Join(", ", applied.Action.TargetFields)} ({applied.Action.Message})");
}

/// <summary>The host's startup module: grants its user the list-definition policies.</summary>
[DependsOn(typeof(GalralinDynamicEntityApplicationModule))]
public class ExampleModule : AbpModule
{
    public override void ConfigureServices(ServiceConfigurationContext context)
    {
        // UnionWith adds to what is already granted rather than replacing it; the names must match
        // the checked policy names exactly, since the set uses the default case-sensitive string
        // comparison.
        Configure<PermissionGrantOptions>(options => options.GrantedPolicies.UnionWith(
        [
            "EvreVex.Vcp.DynamicEntity.ListDefinition",
            "EvreVex.Vcp.DynamicEntity.ListDefinition.Create",
            "EvreVex.Vcp.DynamicEntity.ListDefinition.Update",
            "EvreVex.Vcp.DynamicEntity.ListDefinition.Delete"
        ]));
    }
}
