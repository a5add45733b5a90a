/*
 * Carries a dynamic entity to clients: its field values travel in the ExtraProperties of the
 * extensible base, which IHasFieldsObject reads, and ModelDefinition can carry its form
 * definition.
 */
using System;
using EvreVex.Galralin.DynamicEntity.ModelDefinitions.Dtos;
using Volo.Abp.Application.Dtos;

namespace EvreVex.Galralin.DynamicEntity.DynamicEntities.Dtos;

public class DynamicEntityDto : ExtensibleFullAuditedEntityDto<Guid>, IHasFieldsObject
{
    public string Name { get; set; } = null!;

    public string? DisplayName { get; set; }

    public ModelDefinitionDto? ModelDefinition { get; set; }
}
