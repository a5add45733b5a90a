/*
 * Adapts a ModelField to a field-definition DTO by handing its FieldDefinition to the shared field
 * mapper, so culture handling matches the plain field mapping. Both overloads are written by hand
 * instead of generated. A null field, or one with no definition, is skipped.
 */
using Volo.Abp.Mapperly;
using EvreVex.Galralin.DynamicEntity.ModelDefinitions;
using EvreVex.Galralin.DynamicEntity.FieldDefinitions.Dtos;
using Riok.Mapperly.Abstractions;

namespace EvreVex.Galralin.DynamicEntity;

[Mapper]
public partial class ModelFieldToFieldDefinitionDtoMapper
    : MapperBase<ModelField, FieldDefinitionDto>
{
    private readonly FieldDefinitionToFieldDefinitionDtoMapper _fieldDefinitionMapper;

    public ModelFieldToFieldDefinitionDtoMapper(
        FieldDefinitionToFieldDefinitionDtoMapper fieldDefinitionMapper)
    {
        _fieldDefinitionMapper = fieldDefinitionMapper;
    }

    /// <summary>
    /// Returns null rather than an empty DTO when the definition is absent.
    /// </summary>
    public override FieldDefinitionDto? Map(ModelField source)
    {
        if (source?.FieldDefinition == null)
            return null;

        return _fieldDefinitionMapper.Map(source.FieldDefinition);
    }

    /// <summary>
    /// Leaves the destination untouched when there is no definition to copy.
    /// </summary>
    public override void Map(ModelField source, FieldDefinitionDto destination)
    {
        if (source?.FieldDefinition == null)
            return;

        _fieldDefinitionMapper.Map(source.FieldDefinition, destination);
    }
}
