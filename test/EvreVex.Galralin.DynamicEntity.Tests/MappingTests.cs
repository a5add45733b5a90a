/*
 * Tests both object mapping routes for the module's definitions and entities: the AutoMapper
 * profiles reached through the module's IObjectMapper, and the Mapperly mappers resolved one by
 * one as services. Model builds a person model whose stored field and rule order differs from the
 * expected output, and InCulture switches the UI culture around a map call so localized labels can
 * be checked. The assertions show where the routes differ: the profile sorts rules by priority and
 * name and drops entity field values, while the Mapperly mappers keep the stored rule order and
 * copy field values.
 */
using System.Globalization;
using AutoMapper;
using EvreVex.Galralin.DynamicEntity.DynamicEntities.Dtos;
using EvreVex.Galralin.DynamicEntity.FieldDefinitions;
using EvreVex.Galralin.DynamicEntity.FieldDefinitions.Dtos;
using EvreVex.Galralin.DynamicEntity.ListDefinitions;
using EvreVex.Galralin.DynamicEntity.ListDefinitions.Dtos;
using EvreVex.Galralin.DynamicEntity.ModelDefinitions;
using EvreVex.Galralin.DynamicEntity.ModelDefinitions.Dtos;
using EvreVex.Galralin.DynamicEntity.ValidationRules;
using EvreVex.Galralin.DynamicEntity.ValidationRules.Dtos;
using Volo.Abp.ObjectMapping;
using Xunit;
using DynamicEntityEntity = EvreVex.Galralin.DynamicEntity.DynamicEntities.DynamicEntity;
using ValueType = EvreVex.Galralin.DynamicEntity.ValidationRules.ValueType;

namespace EvreVex.Galralin.DynamicEntity.Tests;

/// <summary>A caller's view of an entity whose fields come through <see cref="FieldsConverter"/>.</summary>
public class FormView
{
    public IEnumerable<FieldDefinitionDto> Fields { get; set; } = [];
}

public class CallerProfile : Profile
{
    /// <summary>
    /// Passes the entity's ModelDefinition to FieldsConverter; the FormView test expects an entity
    /// without a model to map to no fields.
    /// </summary>
    public CallerProfile() => CreateMap<DynamicEntityEntity, FormView>()
        .ForMember(d => d.Fields, o => o.ConvertUsing(new FieldsConverter(), s => s.ModelDefinition!));
}

public class MappingTests : ApplicationTestBase
{
    /// <summary>
    /// The object mapper chosen for the application module's context.
    /// </summary>
    private IObjectMapper Mapper => Get<IObjectMapper<GalralinDynamicEntityApplicationModule>>();

    /// <summary>
    /// A field's display name is its name plus " label", and its labels are keyed by culture name;
    /// a repeated culture would make ToDictionary throw.
    /// </summary>
    private static FieldDefinition Field(string name, params (string Culture, string Label)[] labels) =>
        new() { Id = Guid.NewGuid(), Name = name, DisplayName = name + " label", Labels = labels.ToDictionary(l => l.Culture, l => l.Label) };

    /// <summary>
    /// Every rule has the same condition (Email is empty) and one action that requires Name with
    /// the value 1; only the name and priority vary.
    /// </summary>
    private static FormValidationRule Rule(string name, int priority) => new(
        Guid.NewGuid(), Guid.Empty, name,
        new RuleCondition(RuleOperator.Or, [new RuleExpression("Email", ComparisonOperator.IsEmpty, null, ValueType.String)]),
        [new RuleAction(RuleActionType.RequireField, ["Name"], 1, "Needed")], null, true, priority);

    /// <summary>Two fields stored out of order, the first with a Spanish label; two rules out of order.</summary>
    private static ModelDefinition Model()
    {
        var email = Field("Email");
        var name = Field("Name", ("es", "Nombre"));
        // Email is stored first with Order 2 and Name second with Order 1. Of the permission
        // flags, the assertions read Get and AnonymousDelete as set and GetList as not set.
        return new ModelDefinition
        {
            Id = Guid.NewGuid(),
            Name = "Person",
            Fields =
            [
                new() { FieldDefinitionId = email.Id, FieldDefinition = email, Order = 2, Mandatory = true, DefaultValue = "@" },
                new() { FieldDefinitionId = name.Id, FieldDefinition = name, Order = 1 }
            ],
            ValidationRules = [Rule("B", 1), Rule("Z", 0), Rule("A", 1)],
            PermissionSet = new PermissionSetValueObject(true, false, false, false, false, false, false, false, false, false, true)
        };
    }

    private static T InCulture<T>(string culture, Func<T> map)
    {
        // The previous culture is restored in finally, so a map that throws does not leave the
        // thread in the chosen culture.
        var previous = CultureInfo.CurrentUICulture;
        CultureInfo.CurrentUICulture = new CultureInfo(culture);
        try
        {
            return map();
        }
        finally
        {
            CultureInfo.CurrentUICulture = previous;
        }
    }

    [Fact]
    public void Profile_maps_a_model_definition_through_the_module_object_mapper()
    {
        var dto = InCulture("es-MX", () => Mapper.Map<ModelDefinition, ModelDefinitionDto>(Model()));

        // Fields come in Order, Name before Email. es-MX falls back to the es label and reports
        // the language it used, while Email, which has no labels, keeps its display name.
        Assert.Equal(["Nombre", "Email label"], dto.Fields.Select(f => f.DisplayName));
        Assert.Equal("es", dto.Fields[0].Language);
        // FieldsWithMetadata carry the plain display names, not the localized ones, along with
        // Mandatory (false where unset), the name and the default value.
        Assert.Equal(["Name label", "Email label"], dto.FieldsWithMetadata.Select(f => f.DisplayName));
        Assert.Equal([false, true], dto.FieldsWithMetadata.Select(f => f.Mandatory));
        Assert.Equal(["Name", "Email"], dto.FieldsWithMetadata.Select(f => f.Name));
        Assert.Equal("@", dto.FieldsWithMetadata[1].DefaultValue);
        // Rules are sorted by priority and then by name: Z (0), then A and B (1).
        Assert.Equal(["Z", "A", "B"], dto.ValidationRules.Select(r => r.Name));
        Assert.True(dto.PermissionSet.Get && dto.PermissionSet.AnonymousDelete && !dto.PermissionSet.GetList);
    }

    [Fact]
    public void Field_labels_follow_the_current_ui_culture()
    {
        var field = Field("City", ("es", "Ciudad"), ("es-AR", "Localidad"));
        FieldDefinitionDto Map(string culture) => InCulture(culture, () => Mapper.Map<FieldDefinition, FieldDefinitionDto>(field));

        // An exact culture label wins, a regional culture falls back to its parent culture, and a
        // culture with no label gives the display name with a null language.
        Assert.Equal(("Localidad", "es-AR"), (Map("es-AR").DisplayName, Map("es-AR").Language));
        Assert.Equal(("Ciudad", "es"), (Map("es-MX").DisplayName, Map("es-MX").Language));
        Assert.Equal(("City label", null), (Map("fr-FR").DisplayName, Map("fr-FR").Language));
    }

    [Fact]
    public void Profile_maps_inputs_onto_definitions()
    {
        var field = Mapper.Map<CreateFieldDefinitionDto, FieldDefinition>(new() { Name = "F", DisplayName = "Field", Labels = { ["es"] = "Campo" } });
        Assert.Equal("Campo", field.GetDisplayName("es"));

        var created = Mapper.Map<CreateModelDefinitionDto, ModelDefinition>(new() { Name = "M", PermissionSet = new() { Create = true } });
        Assert.True(created.PermissionSet.Create);

        var model = Model();
        var (permissions, fields) = (model.PermissionSet, model.Fields);
        // Mapping an update onto an existing model renames it, but keeps the same PermissionSet
        // and Fields instances and all three rules.
        Mapper.Map(new UpdateModelDefinitionDto { Name = "Renamed", PermissionSet = new() { Manage = true } }, model);
        Assert.Equal("Renamed", model.Name);
        Assert.Same(permissions, model.PermissionSet);
        Assert.Same(fields, model.Fields);
        Assert.Equal(3, model.ValidationRules!.Count);
    }

    [Fact]
    public void Profile_maps_entities_without_their_field_values_and_rules_through_to_dto()
    {
        var entity = new DynamicEntityEntity { Id = Guid.NewGuid(), Name = "P1", ModelDefinition = Model() };
        entity.ExtraProperties["Email"] = "a@b.c";
        var dto = Mapper.Map<DynamicEntityEntity, DynamicEntityDto>(entity);
        Assert.Equal((entity.Id, "Person"), (dto.Id, dto.ModelDefinition!.Name));
        // The profile does not copy the entity's field values, so ExtraProperties stays empty even
        // though Email was set.
        Assert.Empty(dto.ExtraProperties);

        var rule = Mapper.Map<FormValidationRule, FormValidationRuleDto>(Rule("R", 5));
        Assert.Equal(("R", 5), (rule.Name, rule.Priority));
        Assert.Equal(ComparisonOperator.IsEmpty, Assert.Single(rule.Condition!.Expressions).Operator);
        Assert.Equal(["Name"], Assert.Single(rule.Actions).TargetFields);
    }

    [Fact]
    public void Fields_converter_orders_a_model_fields_in_a_caller_map()
    {
        var view = InCulture("es", () => Mapper.Map<DynamicEntityEntity, FormView>(new() { Name = "P1", ModelDefinition = Model() }));
        Assert.Equal(["Nombre", "Email label"], view.Fields.Select(f => f.DisplayName));

        // An entity with no model maps to an empty field list instead of throwing.
        Assert.Empty(Mapper.Map<DynamicEntityEntity, FormView>(new() { Name = "P2" }).Fields);
    }

    [Fact]
    public void Mapperly_model_mapper_fills_fields_with_metadata()
    {
        var model = Model();
        var dto = Get<ModelDefinitionToModelDefinitionDtoMapper>().Map(model);

        // Like the profile, the Mapperly mapper sorts fields by Order, but it keeps the rules in
        // stored order: B, Z, A.
        Assert.Equal(["Name", "Email"], dto.Fields.Select(f => f.Name));
        Assert.Equal(["Name label", "Email label"], dto.FieldsWithMetadata.Select(f => f.DisplayName));
        Assert.Equal([false, true], dto.FieldsWithMetadata.Select(f => f.Mandatory));
        Assert.Equal(["B", "Z", "A"], dto.ValidationRules.Select(r => r.Name));
        Assert.True(dto.PermissionSet.AnonymousDelete);

        var existing = new ModelDefinitionDto();
        // Mapping into an existing dto fills FieldsWithMetadata as well.
        Get<ModelDefinitionToModelDefinitionDtoMapper>().Map(model, existing);
        Assert.Equal(2, existing.FieldsWithMetadata.Count);
    }

    [Fact]
    public void Each_mapperly_mapper_maps_its_pair()
    {
        var model = Model();
        var entity = new DynamicEntityEntity { Name = "P1", ModelDefinition = model };
        entity.ExtraProperties["Email"] = "a@b.c";
        // Unlike the profile, this mapper copies field values into ExtraProperties.
        var entityDto = Get<DynamicEntityToDynamicEntityDtoMapper>().Map(entity)!;
        Assert.Equal("a@b.c", entityDto.ExtraProperties["Email"]);
        Assert.Equal("Person", entityDto.ModelDefinition!.Name);

        var list = new ListDefinition { Name = "L" };
        // AddItems takes item names mapped to values, so item a gets the value 1.
        list.AddItems(new() { ["a"] = "1" });
        Assert.Equal("1", Get<ListDefinitionToListDefinitionDtoMapper>().Map(list).Items.Single().Value);
        Assert.Equal("a", Get<ListItemDefinitionToListItemDefinitionDtoMapper>().Map(list.Items[0]).Name);

        // Fields[1] is the Name field, the one with a Spanish label.
        var name = model.Fields![1];
        var fieldMapper = Get<FieldDefinitionToFieldDefinitionDtoMapper>();
        var fieldDto = fieldMapper.Map(name.FieldDefinition);
        // A plain Map gives the display name and no language here; AfterMap, run under es, then
        // writes the Spanish label and its culture into that same dto.
        Assert.Equal(("Name label", null), (fieldDto.DisplayName, fieldDto.Language));
        InCulture("es", () => { fieldMapper.AfterMap(name.FieldDefinition, fieldDto); return 0; });
        Assert.Equal(("Nombre", "es"), (fieldDto.DisplayName, fieldDto.Language));
        Assert.Equal("Name", Get<ModelFieldToFieldDefinitionDtoMapper>().Map(name)!.Name);
        // A ModelField without a FieldDefinition maps to null.
        Assert.Null(Get<ModelFieldToFieldDefinitionDtoMapper>().Map(new ModelField()));
        // Name's Mandatory flag is never set in Model, and this mapper turns that into false.
        Assert.False(Get<ModelFieldToFieldDtoMapper>().Map(name).Mandatory);

        var permissions = Get<PermissionSetValueObjectToPermissionSetDtoMapper>().Map(model.PermissionSet)!;
        // A round trip through the dto keeps AnonymousDelete.
        Assert.True(Get<PermissionSetDtoToPermissionSetValueObjectMapper>().Map(permissions)!.AnonymousDelete);

        // ValidationRules[0] is B, because Model stores the rules unsorted.
        var rule = model.ValidationRules![0];
        Assert.Equal("B", Get<FormValidationRuleToFormValidationRuleDtoMapper>().Map(rule)!.Name);
        Assert.Equal(RuleOperator.Or, Get<RuleConditionToRuleConditionDtoMapper>().Map(rule.Condition)!.Operator);
        Assert.Equal("Email", Get<RuleExpressionToRuleExpressionDtoMapper>().Map(rule.Condition!.Expressions.First())!.Field);
        Assert.Equal(1, Get<RuleActionToRuleActionDtoMapper>().Map(rule.Actions.First())!.Value);
    }

    [Fact]
    public void Rule_conversions_resolve_value_types_and_fill_missing_ids_and_lists()
    {
        var dto = new FormValidationRuleDto
        {
            Name = "R",
            Condition = new()
            {
                Expressions =
                [
                    new() { Field = "Age", ValueType = ValueType.String },
                    new() { Field = "Note", ValueType = ValueType.String }
                ]
            },
            Actions = null!
        };

        // Age takes Number from the supplied map of value types, while Note, which is not in that
        // map, keeps String. An empty id is replaced by a new one, and null Actions becomes an
        // empty list.
        var rule = FormValidationRuleExtensions.FromDto(Guid.NewGuid(), dto, new Dictionary<string, ValueType> { ["Age"] = ValueType.Number })!;
        Assert.NotEqual(Guid.Empty, rule.Id);
        Assert.Equal([ValueType.Number, ValueType.String], rule.Condition!.Expressions.Select(e => e.ValueType));
        Assert.Empty(rule.Actions);

        // An existing id is kept, and null expressions become an empty list that survives ToDto.
        var kept = FormValidationRuleExtensions.FromDto(Guid.Empty, new FormValidationRuleDto { Id = rule.Id, Name = "R", Condition = new() { Expressions = null! } })!;
        Assert.Equal(rule.Id, kept.Id);
        Assert.Empty(kept.Condition!.Expressions);
        Assert.Empty(kept.ToDto()!.Condition!.Expressions);

        // Null in gives null out, for FromDto and for both ToDto extensions.
        Assert.Null(FormValidationRuleExtensions.FromDto(Guid.Empty, null));
        Assert.Null(((FormValidationRule)null!).ToDto());
        Assert.Null(RuleActionExtensions.ToDto(null));
        Assert.Equal(["Name"], Assert.Single(Rule("R", 0).ToDto()!.Actions).TargetFields);
    }
}
