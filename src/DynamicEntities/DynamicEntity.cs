using System;
using EvreVex.Galralin.DynamicEntity.ModelDefinitions;
using Volo.Abp.Domain.Entities.Auditing;

namespace EvreVex.Galralin.DynamicEntity.DynamicEntities;

/// <summary>An entity of a model definition; its field values are held in ExtraProperties.</summary>
public class DynamicEntity : FullAuditedAggregateRoot<Guid>, IHasFieldsObject
{
    public string Name { get; set; } = null!;

    public string? DisplayName { get; set; }

    public ModelDefinition? ModelDefinition { get; set; }
}
