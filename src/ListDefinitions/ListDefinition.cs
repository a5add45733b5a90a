using System;
using System.Collections.Generic;
using Volo.Abp.Domain.Entities;

namespace EvreVex.Galralin.DynamicEntity.ListDefinitions;

/// <summary>A named list of values, such as the options of a field; lists may nest under a parent list.</summary>
public class ListDefinition : AggregateRoot<Guid>
{
    public string Name { get; set; } = null!;

    public Guid? ParentId { get; set; }

    public List<ListItemDefinition> Items { get; set; } = new();

    /// <summary>Adds an item for each name, with its value.</summary>
    public void AddItems(Dictionary<string, string?> items)
    {
        foreach (var (name, value) in items)
        {
            Items.Add(new ListItemDefinition(name, value));
        }
    }
}

public class ListItemDefinition
{
    public string Name { get; }

    public string? Value { get; }

    public ListItemDefinition(string name, string? value)
    {
        Name = name;
        Value = value;
    }
}
