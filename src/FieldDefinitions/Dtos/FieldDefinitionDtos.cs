/*
 * Shapes field definitions for the application layer: a read gives one DisplayName with its
 * Language, while create and update inputs carry the fallback DisplayName and every culture's
 * label.
 */
using System;
using System.Collections.Generic;
using Volo.Abp.Application.Dtos;

namespace EvreVex.Galralin.DynamicEntity.FieldDefinitions.Dtos;

public class FieldDefinitionDto : EntityDto<Guid>
{
    public string Name { get; set; } = null!;

    public string DisplayName { get; set; } = null!;

    /// <summary>The culture of DisplayName, or null when it is the label without a culture.</summary>
    public string? Language { get; set; }
}

public class CreateFieldDefinitionDto
{
    public string Name { get; set; } = null!;

    public string DisplayName { get; set; } = null!;

    /// <summary>
    /// Labels by culture name, such as "es" or "es-MX"; an empty map leaves only DisplayName.
    /// </summary>
    public Dictionary<string, string> Labels { get; set; } = new();
}

public class UpdateFieldDefinitionDto
{
    public string Name { get; set; } = null!;

    public string DisplayName { get; set; } = null!;

    public Dictionary<string, string> Labels { get; set; } = new();
}
