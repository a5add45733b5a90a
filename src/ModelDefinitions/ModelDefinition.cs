using System;
using System.Collections.Generic;
using EvreVex.Galralin.DynamicEntity.FieldDefinitions;
using EvreVex.Galralin.DynamicEntity.ValidationRules;
using Volo.Abp.Domain.Entities;

namespace EvreVex.Galralin.DynamicEntity.ModelDefinitions;

/// <summary>The definition of a form: its fields, the rules over them, and who may use its entities.</summary>
public class ModelDefinition : AggregateRoot<Guid>
{
    public string Name { get; set; } = null!;

    public string? DisplayName { get; set; }

    public List<ModelField>? Fields { get; set; } = new();

    public List<FormValidationRule>? ValidationRules { get; set; } = new();

    public PermissionSetValueObject PermissionSet { get; set; } = new();
}

/// <summary>A field definition placed in a model.</summary>
public class ModelField
{
    public Guid FieldDefinitionId { get; set; }

    public FieldDefinition FieldDefinition { get; set; } = null!;

    public int Order { get; set; }

    /// <summary>Whether the field is required; null counts as optional.</summary>
    public bool? Mandatory { get; set; }

    public string? DefaultValue { get; set; }
}
