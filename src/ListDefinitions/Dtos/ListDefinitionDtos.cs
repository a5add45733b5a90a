/*
 * Shapes list definitions for the application layer: a list with its named items for reads, create
 * and update inputs with the same fields, and a filter input for listing.
 */
using System;
using System.Collections.Generic;
using Volo.Abp.Application.Dtos;

namespace EvreVex.Galralin.DynamicEntity.ListDefinitions.Dtos;

public class ListDefinitionDto : EntityDto<Guid>
{
    public string Name { get; set; } = null!;

    /// <summary>
    /// Null for a list that is not nested under another.
    /// </summary>
    public Guid? ParentId { get; set; }

    public List<ListItemDefinitionDto> Items { get; set; } = new();
}

public class ListItemDefinitionDto
{
    public string Name { get; set; } = null!;

    /// <summary>
    /// An item may have a name and no value.
    /// </summary>
    public string? Value { get; set; }
}

public class CreateListDefinitionDto
{
    public string Name { get; set; } = null!;

    public Guid? ParentId { get; set; }

    public List<ListItemDefinitionDto> Items { get; set; } = new();
}

public class UpdateListDefinitionDto
{
    public string Name { get; set; } = null!;

    public Guid? ParentId { get; set; }

    public List<ListItemDefinitionDto> Items { get; set; } = new();
}

public class GetListDefinitionListInput
{
    /// <summary>Only the lists under this parent, when set.</summary>
    public Guid? ParentId { get; set; }

    /// <summary>Only the lists whose name contains this text, when set.</summary>
    public string? Filter { get; set; }
}
