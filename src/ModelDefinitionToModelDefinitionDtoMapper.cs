/*
 * Maps a ModelDefinition to its DTO with Mapperly. Nested parts go through private helper methods,
 * which the generator can use wherever their source and target types match. Field definitions go
 * through the injected field mapper, and validation rules go through the injected rule mapper.
 * Permission sets are copied member by member. MapProperty sends the source Fields list to
 * FieldsWithMetadata, which MapFieldsWithMetadata turns into lighter entries that carry per-model
 * metadata.
 */
using Riok.Mapperly.Abstractions;
using Volo.Abp.Mapperly;
using EvreVex.Galralin.DynamicEntity.FieldDefinitions.Dtos;
using EvreVex.Galralin.DynamicEntity.ModelDefinitions;
using EvreVex.Galralin.DynamicEntity.ModelDefinitions.Dtos;
using EvreVex.Galralin.DynamicEntity.ValidationRules;
using EvreVex.Galralin.DynamicEntity.ValidationRules.Dtos;
using System.Collections.Generic;
using System.Linq;

namespace EvreVex.Galralin.DynamicEntity;

[Mapper]
public partial class ModelDefinitionToModelDefinitionDtoMapper
    : MapperBase<ModelDefinition, ModelDefinitionDto>
{
    /// <summary>
    /// Using the shared field mapper gives nested field DTOs the same culture-specific display name
    /// and language as standalone field mappings.
    /// </summary>
    private readonly FieldDefinitionToFieldDefinitionDtoMapper fieldMapper;
    private readonly FormValidationRuleToFormValidationRuleDtoMapper validationRuleDtoMapper;

    public ModelDefinitionToModelDefinitionDtoMapper(
        FieldDefinitionToFieldDefinitionDtoMapper fieldMapper,
        FormValidationRuleToFormValidationRuleDtoMapper validationRuleDtoMapper)
    {
        this.fieldMapper = fieldMapper;
        this.validationRuleDtoMapper = validationRuleDtoMapper;
    }

    /// <summary>
    /// Fields has no same-named target here, so it is routed explicitly to FieldsWithMetadata, and
    /// MapFieldsWithMetadata performs the conversion.
    /// </summary>
    [MapProperty(nameof(ModelDefinition.Fields), nameof(ModelDefinitionDto.FieldsWithMetadata))]
    public override partial ModelDefinitionDto Map(ModelDefinition source);

    [MapProperty(nameof(ModelDefinition.Fields), nameof(ModelDefinitionDto.FieldsWithMetadata))]
    public override partial void Map(ModelDefinition source, ModelDefinitionDto destination);

    /// <summary>
    /// A null list yields an empty list rather than null. Fields are sorted by Order first: orders
    /// 3, 1, 2 come out as 1, 2, 3. OrderBy is stable, so equal orders keep their input sequence.
    /// </summary>
    private List<FieldDefinitionDto> MapFields(
        List<ModelField>? fields)
    {
        if (fields == null)
            return new List<FieldDefinitionDto>();

        return fields
            .OrderBy(f => f.Order)
            .Select(mf => fieldMapper.Map(mf.FieldDefinition))
            .ToList();
    }

    /// <summary>
    /// Builds per-model field entries in ascending Order and returns an empty list on null input. A
    /// Mandatory value that is not set becomes false.
    /// </summary>
    private List<FieldDto> MapFieldsWithMetadata(
        List<ModelField>? fields)
    {
        if (fields == null)
            return new List<FieldDto>();

        return fields
            .OrderBy(f => f.Order)
            .Select(mf => new FieldDto
            {
                FieldDefinitionId = mf.FieldDefinitionId,
                DisplayName = mf.FieldDefinition.GetDisplayName(null),
                Name = mf.FieldDefinition?.Name,
                Order = mf.Order,
                Mandatory = mf.Mandatory ?? false,
                DefaultValue = mf.DefaultValue
            })
            .ToList();
    }

    /// <summary>
    /// Maps each rule through the injected rule mapper and keeps the input order. A null list gives
    /// an empty list.
    /// </summary>
    private List<FormValidationRuleDto> MapValidationRules(
        List<FormValidationRule>? rules)
    {
        if (rules == null)
            return new List<FormValidationRuleDto>();

        return rules
            .Select(x => validationRuleDtoMapper.Map(x))
            .ToList();
    }

    /// <summary>
    /// Copies the authenticated and anonymous flags by hand. Manage has no anonymous counterpart.
    /// </summary>
    private PermissionSetDto MapToPermissionSetDto(PermissionSetValueObject source)
    {
        return new PermissionSetDto
        {
            Get = source.Get,
            GetList = source.GetList,
            Create = source.Create,
            Update = source.Update,
            Delete = source.Delete,
            Manage = source.Manage,

            AnonymousGet = source.AnonymousGet,
            AnonymousGetList = source.AnonymousGetList,
            AnonymousCreate = source.AnonymousCreate,
            AnonymousUpdate = source.AnonymousUpdate,
            AnonymousDelete = source.AnonymousDelete
        };
    }
}
