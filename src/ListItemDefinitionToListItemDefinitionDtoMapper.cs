/*
 * Declares a Mapperly mapper whose source generator implements both partial Map overloads, copying
 * ListItemDefinition members onto ListItemDefinitionDto by matching names, with no custom logic.
 */
using Riok.Mapperly.Abstractions;
using Volo.Abp.Mapperly;
using EvreVex.Galralin.DynamicEntity.ListDefinitions;
using EvreVex.Galralin.DynamicEntity.ListDefinitions.Dtos;

namespace EvreVex.Galralin.DynamicEntity;

[Mapper]
public partial class ListItemDefinitionToListItemDefinitionDtoMapper : MapperBase<ListItemDefinition, ListItemDefinitionDto>
{
    public override partial ListItemDefinitionDto Map(ListItemDefinition source);
    
    public override partial void Map(ListItemDefinition source, ListItemDefinitionDto destination);
}
