/*
 * Shapes model definitions for the application layer: a read carries the fields twice, as plain
 * definitions and with their placement in the model, plus the rules and permissions, while create
 * and update inputs carry only the name, display name and permissions.
 */
using System;
using System.Collections.Generic;
using EvreVex.Galralin.DynamicEntity.FieldDefinitions.Dtos;
using EvreVex.Galralin.DynamicEntity.ValidationRules.Dtos;
using Volo.Abp.Application.Dtos;

namespace EvreVex.Galralin.DynamicEntity.ModelDefinitions.Dtos;

public class ModelDefinitionDto : EntityDto<Guid>
{
    public string Name { get; set; } = null!;

    public string? DisplayName { get; set; }

    /// <summary>
    /// Only the definitions; order, mandatory flag and default value are in FieldsWithMetadata.
    /// </summary>
    public List<FieldDefinitionDto> Fields { get; set; } = new();

    /// <summary>The same fields as Fields, in the same order, with what the model says of each.</summary>
    public List<FieldDto> FieldsWithMetadata { get; set; } = new();

    public List<FormValidationRuleDto> ValidationRules { get; set; } = new();

    public PermissionSetDto PermissionSet { get; set; } = new();
}

public class FieldDto
{
    public Guid FieldDefinitionId { get; set; }
    public string? DisplayName { get; set; }
    public string? Name { get; set; }
    public int Order { get; set; }
    /// <summary>
    /// Not nullable here, unlike ModelField.Mandatory, whose null counts as optional.
    /// </summary>
    public bool Mandatory { get; set; }
    public string? DefaultValue { get; set; }
}

public class PermissionSetDto
{
    public bool Get { get; set; }
    public bool GetList { get; set; }
    public bool Create { get; set; }
    public bool Update { get; set; }
    public bool Delete { get; set; }
    public bool Manage { get; set; }
    public bool AnonymousGet { get; set; }
    public bool AnonymousGetList { get; set; }
    public bool AnonymousCreate { get; set; }
    public bool AnonymousUpdate { get; set; }
    public bool AnonymousDelete { get; set; }
}

public class CreateModelDefinitionDto
{
    public string Name { get; set; } = null!;

    public string? DisplayName { get; set; }

    /// <summary>
    /// Left unset, every flag is false and the model allows nothing to anyone.
    /// </summary>
    public PermissionSetDto PermissionSet { get; set; } = new();
}

public class UpdateModelDefinitionDto
{
    public string Name { get; set; } = null!;

    public string? DisplayName { get; set; }

    public PermissionSetDto PermissionSet { get; set; } = new();
}
