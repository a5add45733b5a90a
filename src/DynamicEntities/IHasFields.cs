using System.Collections.Generic;

namespace EvreVex.Galralin.DynamicEntity.DynamicEntities;

/// <summary>Field values by field name, as submitted in a form.</summary>
public interface IHasFields
{
    bool HasField(string name);

    object? GetField(string name);
}

/// <summary>An object whose field values are held in its ExtraProperties.</summary>
public interface IHasFieldsObject : IHasFields
{
    Dictionary<string, object?> ExtraProperties { get; }

    bool IHasFields.HasField(string name) => ExtraProperties.ContainsKey(name);

    object? IHasFields.GetField(string name) => ExtraProperties.GetValueOrDefault(name);
}
