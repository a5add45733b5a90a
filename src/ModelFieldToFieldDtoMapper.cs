/*
 * Copies a ModelField into a FieldDto, taking id, order and default value directly and name and
 * display name from its linked FieldDefinition. One Map overload builds a new FieldDto, the other
 * overwrites an existing one.
 */
using EvreVex.Galralin.DynamicEntity.ModelDefinitions;
using EvreVex.Galralin.DynamicEntity.ModelDefinitions.Dtos;
using Volo.Abp.Mapperly;

namespace EvreVex.Galralin.DynamicEntity;

public class ModelFieldToFieldDtoMapper :MapperBase<ModelField,
    FieldDto>
{
    
    public override FieldDto Map(ModelField source)
    {
        // A null FieldDefinition leaves Name and DisplayName null, and a null Mandatory becomes
        // false.
        return new FieldDto
        {
            FieldDefinitionId =  source.FieldDefinitionId,
            DisplayName= source.FieldDefinition?.GetDisplayName(),
            Name = source.FieldDefinition?.Name,
            
            Order= source.Order,
            Mandatory = source.Mandatory??false,
            DefaultValue= source.DefaultValue
        };
    }

    public override void Map(ModelField source, FieldDto destination)
    {
       
            destination.FieldDefinitionId =  source.FieldDefinitionId;
            destination.Name = source.FieldDefinition?.Name;
            destination.DisplayName= source.FieldDefinition?.GetDisplayName();
            destination.Order= source.Order;
            // GetValueOrDefault turns null into false, matching the ?? false in the other
            // overload.
            destination.Mandatory = source.Mandatory.GetValueOrDefault();
            destination.DefaultValue= source.DefaultValue;
        
    }
}
