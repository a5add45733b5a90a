using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using EvreVex.Galralin.DynamicEntity.DynamicEntities;
using EvreVex.Galralin.DynamicEntity.DynamicEntities.Dtos;
using EvreVex.Galralin.DynamicEntity.ModelDefinitions;
using EvreVex.Galralin.DynamicEntity.ModelDefinitions.Dtos;
using Volo.Abp.Domain.Entities;
using Volo.Abp.Domain.Entities.Auditing;
using Volo.Abp.Mapperly;

namespace EvreVex.Galralin.DynamicEntity;

public class DynamicEntityToDynamicEntityDtoMapper: MapperBase<DynamicEntities.DynamicEntity,DynamicEntityDto>
{
    private readonly ModelDefinitionToModelDefinitionDtoMapper _modelDefinitionToModelDefinitionDtoMapper;
    public DynamicEntityToDynamicEntityDtoMapper(ModelDefinitionToModelDefinitionDtoMapper modelDefinitionToModelDefinitionDtoMapper)
    {
        _modelDefinitionToModelDefinitionDtoMapper = modelDefinitionToModelDefinitionDtoMapper;
    }
    [GeneratedCode("Riok.Mapperly", "4.3.1.0")]
    [return: NotNullIfNotNull("source")]
    public override DynamicEntityDto? Map(DynamicEntities.DynamicEntity? source)
    {
        if (source == null) return default;
        var dynamicEntityDto = new DynamicEntityDto
        {
            Name = source.Name, DisplayName = source.DisplayName, ModelDefinition = MapModelDefinition(source.ModelDefinition), IsDeleted = source.IsDeleted, DeleterId = source.DeleterId, DeletionTime = source.DeletionTime, LastModificationTime = source.LastModificationTime, LastModifierId = source.LastModifierId, CreationTime = source.CreationTime, CreatorId = source.CreatorId, Id = source.Id
        };
        dynamicEntityDto.ExtraProperties.EnsureCapacity(source.ExtraProperties.Count + dynamicEntityDto.ExtraProperties.Count);
        foreach (var item in source.ExtraProperties)
        {
            dynamicEntityDto.ExtraProperties[item.Key] = item.Value == null ? null : item.Value;
        }

        return dynamicEntityDto;
    }

    [GeneratedCode("Riok.Mapperly", "4.3.1.0")]
    public override void Map(DynamicEntities.DynamicEntity source, DynamicEntityDto destination)
    {
        if (source == null || destination == null) return;
        destination.Name = source.Name;
        destination.DisplayName = source.DisplayName;
        destination.ModelDefinition = MapModelDefinition(source.ModelDefinition);
        destination.IsDeleted = source.IsDeleted;
        destination.DeleterId = source.DeleterId;
        destination.DeletionTime = source.DeletionTime;
        destination.LastModificationTime = source.LastModificationTime;
        destination.LastModifierId = source.LastModifierId;
        destination.CreationTime = source.CreationTime;
        destination.CreatorId = source.CreatorId;
        destination.Id = source.Id;
        destination.ExtraProperties.EnsureCapacity(source.ExtraProperties.Count + destination.ExtraProperties.Count);
        foreach (var item in source.ExtraProperties)
        {
            destination.ExtraProperties[item.Key] = item.Value == null ? null : item.Value;
        }
    }

    public ModelDefinitionDto? MapModelDefinition(ModelDefinition? source)
    {
       
        if (source == null) return default;
        return _modelDefinitionToModelDefinitionDtoMapper.Map(source);
    }
}
