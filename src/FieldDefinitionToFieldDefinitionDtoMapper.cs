/*
 * Maps a FieldDefinition entity to its DTO using code that Mapperly generates for the partial Map
 * overloads. AfterMap then overwrites the display name and language with the values the entity
 * resolves for the current UI culture.
 */
using Riok.Mapperly.Abstractions;
using Volo.Abp.Mapperly;
using EvreVex.Galralin.DynamicEntity.FieldDefinitions;
using EvreVex.Galralin.DynamicEntity.FieldDefinitions.Dtos;
using System.Globalization;

namespace EvreVex.Galralin.DynamicEntity;

[Mapper]
public partial class FieldDefinitionToFieldDefinitionDtoMapper
    : MapperBase<FieldDefinition, FieldDefinitionDto>
{
    public override partial FieldDefinitionDto Map(FieldDefinition source);

    public override partial void Map(FieldDefinition source, FieldDefinitionDto destination);

    /// <summary>
    /// Both values are looked up with CurrentUICulture.Name, so the same entity can produce
    /// different text in requests with different UI cultures.
    /// </summary>
    public override void AfterMap(FieldDefinition source, FieldDefinitionDto destination)
    {
        destination.DisplayName =
            source.GetDisplayName(CultureInfo.CurrentUICulture.Name);

        destination.Language =
            source.GetLanguage(CultureInfo.CurrentUICulture.Name);
    }
}
