/*
 * Registers the AutoMapper mappings between the dynamic-entity domain types (lists, fields,
 * models, entities, validation rules) and their DTOs. Read mappings shape the output: field names
 * and languages follow the current UI culture, model fields are sorted by Order, and rules are
 * sorted by Priority then Name. Write mappings from create and update DTOs skip collections that
 * the domain type fills itself, such as list items added through AddItems after mapping.
 * Validation-rule types are built by their own ToDto methods.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using AutoMapper;
using EvreVex.Galralin.AutoMapper;
using Volo.Abp.AutoMapper;
using EvreVex.Galralin.DynamicEntity.DynamicEntities;
using EvreVex.Galralin.DynamicEntity.DynamicEntities.Dtos;
using EvreVex.Galralin.DynamicEntity.FieldDefinitions;
using EvreVex.Galralin.DynamicEntity.FieldDefinitions.Dtos;
using EvreVex.Galralin.DynamicEntity.ListDefinitions;
using EvreVex.Galralin.DynamicEntity.ListDefinitions.Dtos;
using EvreVex.Galralin.DynamicEntity.ModelDefinitions;
using EvreVex.Galralin.DynamicEntity.ModelDefinitions.Dtos;
using EvreVex.Galralin.DynamicEntity.ValidationRules;
using EvreVex.Galralin.DynamicEntity.ValidationRules.Dtos;

namespace EvreVex.Galralin.DynamicEntity;

/// <summary>
/// Configures all AutoMapper type mappings for the Dynamic Entity bounded context.
/// </summary>
public class DynamicEntityApplicationAutoMapperProfile : Profile
{
    /// <summary>
    /// Initializes all AutoMapper type mappings.
    /// </summary>
    public DynamicEntityApplicationAutoMapperProfile()
    {
        CreateMap<ListItemDefinition, ListItemDefinitionDto>();
        CreateMap<ListDefinition, ListDefinitionDto>();

        // Ignore Items and populate via AddItems.
        CreateMap<CreateListDefinitionDto, ListDefinition>(MemberList.Source)
            .ForSourceMember(s => s.Items, opt => opt.DoNotValidate())
            .Ignore(dest => dest.Items)
            .AfterMap((src, dest) =>
            {
                // Items are keyed by Name, so two items with the same Name make ToDictionary throw
                // an ArgumentException; for example [{a,1},{b,2}] becomes {"a":1,"b":2}.
                dest.AddItems(src.Items.ToDictionary(
                    item => item.Name,
                    item => item.Value));
            });

        // MemberList.Source makes configuration validation check each DTO member; Items is
        // exempted because AfterMap handles it.
        CreateMap<UpdateListDefinitionDto, ListDefinition>(MemberList.Source)
            .ForSourceMember(s => s.Items, opt => opt.DoNotValidate())
            .Ignore(dest => dest.Items)
            .AfterMap((src, dest) =>
            {
                dest.AddItems(src.Items.ToDictionary(
                    item => item.Name,
                    item => item.Value));
            });

        // DisplayName and Language depend on the thread's UI culture at mapping time, so the same
        // field maps differently under "en-US" and "fr-FR".
        CreateMap<FieldDefinition, FieldDefinitionDto>()
            .ForMember(dest => dest.DisplayName, opt => opt.MapFrom(src => src.GetDisplayName(CultureInfo.CurrentUICulture.Name)))
            .ForMember(dest => dest.Language, opt => opt.MapFrom(src => src.GetLanguage(CultureInfo.CurrentUICulture.Name)));

        // Only source members are validated, so destination members the DTO lacks are left as they
        // are.
        CreateMap<CreateFieldDefinitionDto, FieldDefinition>(MemberList.Source);
        CreateMap<UpdateFieldDefinitionDto, FieldDefinition>(MemberList.Source);

        // Fields goes through the FieldDefinition to FieldDefinitionDto mapping above. OrderBy is
        // stable, so orders 3, 1, 1 come out as the two 1s in source order, then 3. A null
        // Mandatory becomes false.
        CreateMap<ModelDefinition, ModelDefinitionDto>()
            .ForMember(dest => dest.Fields, opt => opt.MapFrom(src =>
                src.Fields
                    .OrderBy(f => f.Order)
                    .Select(mf => mf.FieldDefinition)))
            .ForMember(dest => dest.FieldsWithMetadata, opt => opt.MapFrom(src =>
                src.Fields
                    .OrderBy(f => f.Order)
                    .Select(mf => new FieldDto
                    {
                        FieldDefinitionId = mf.FieldDefinitionId,
                        DisplayName = mf.FieldDefinition != null ? mf.FieldDefinition.DisplayName : null,
                        Name = mf.FieldDefinition != null ? mf.FieldDefinition.Name : null,
                        Order = mf.Order,
                        Mandatory = mf.Mandatory ?? false,
                        DefaultValue = mf.DefaultValue
                    })))
            .AfterMap((src, dest) =>
            {
                // Resolve each field's display name from its field definition.
                if (dest.FieldsWithMetadata != null && src.Fields != null)
                {
                    // This runs after the member mappings, so it replaces the plain DisplayName
                    // copied in the projection with the value from GetDisplayName().
                    foreach (var fieldDto in dest.FieldsWithMetadata)
                    {
                        // The match is by FieldDefinitionId, so if two model fields share an id,
                        // both DTOs take the first field's name.
                        var modelField = src.Fields.FirstOrDefault(mf => mf.FieldDefinitionId == fieldDto.FieldDefinitionId);
                        // A field with no loaded FieldDefinition keeps the null DisplayName set by
                        // the projection.
                        if (modelField?.FieldDefinition != null)
                        {
                            fieldDto.DisplayName = modelField.FieldDefinition.GetDisplayName();
                        }
                    }
                }
            })
            .ForMember(dest => dest.ValidationRules, opt => opt.MapFrom(src =>
                src.ValidationRules != null
                    ? src.ValidationRules
                        .OrderBy(r => r.Priority)
                        .ThenBy(r => r.Name)
                        .Select(r => r.ToDto()).ToList()
                    : new List<FormValidationRuleDto>()));

        // Passing the field definition back through ctx.Mapper reuses the culture-aware
        // FieldDefinition mapping rather than copying members from ModelField.
        CreateMap<ModelField, FieldDefinitionDto>(MemberList.None)
            .ConstructUsing((src, ctx) => ctx.Mapper.Map<FieldDefinitionDto>(src.FieldDefinition));

        // Builds the same FieldDto shape as FieldsWithMetadata above, for mapping a single
        // ModelField.
        CreateMap<ModelField, FieldDto>(MemberList.None)
            .ConstructUsing((src, ctx) => new FieldDto
            {
                FieldDefinitionId = src.FieldDefinitionId,
                DisplayName = src.FieldDefinition != null ? src.FieldDefinition.DisplayName : null,
                Name = src.FieldDefinition != null ? src.FieldDefinition.Name : null,
                Order = src.Order,
                Mandatory = src.Mandatory ?? false,
                DefaultValue = src.DefaultValue
            })
            // Resolve the display name from the field definition.
            .AfterMap((src, dest) =>
            {
                if (src.FieldDefinition != null)
                {
                    // GetDisplayName() is called here without a culture name, unlike the
                    // FieldDefinition mapping, which passes the current UI culture.
                    dest.DisplayName = src.FieldDefinition.GetDisplayName();
                }
            });

        // Fields and ValidationRules are not mapped from the DTO; ignore both.
        CreateMap<CreateModelDefinitionDto, ModelDefinition>(MemberList.None)
            .Ignore(x => x.Fields)
            .Ignore(x => x.ValidationRules);

        // Unlike the create mapping, the update mapping also ignores PermissionSet, so mapping
        // onto an existing model leaves its permission set unchanged.
        CreateMap<UpdateModelDefinitionDto, ModelDefinition>(MemberList.None)
            .Ignore(x => x.Fields)
            .Ignore(x => x.ValidationRules)
            .Ignore(x => x.PermissionSet);

        // Mapped in both directions so the permission set can be read from a DTO and written back
        // out to one.
        CreateMap<PermissionSetDto, PermissionSetValueObject>();
        CreateMap<PermissionSetValueObject, PermissionSetDto>();

        CreateMap<DynamicEntities.DynamicEntity, DynamicEntityDto>().IgnoreIHasFieldsObjectProperties();

        // ValidationRules DTO mappings
        CreateMap<FormValidationRule, FormValidationRuleDto>()
            .ConstructUsing(src => src.ToDto());
        // The ToDto result is only the starting instance; AutoMapper still applies its
        // member-by-member mapping onto the object it returns.
        CreateMap<RuleCondition, RuleConditionDto>()
            .ConstructUsing(src => src.ToDto());
        CreateMap<RuleExpression, RuleExpressionDto>()
            .ConstructUsing(src => src.ToDto());
        CreateMap<RuleAction, RuleActionDto>()
            .ConstructUsing(src => src.ToDto());
    }
}
