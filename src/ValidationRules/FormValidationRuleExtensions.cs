using System;
using System.Collections.Generic;
using System.Linq;
using EvreVex.Galralin.DynamicEntity.ValidationRules.Dtos;

namespace EvreVex.Galralin.DynamicEntity.ValidationRules;

/// <summary>
/// Extensions de mapping <see cref="FormValidationRule"/> ⇄ <see cref="FormValidationRuleDto"/>.
/// Conventions : <c>ToDto()</c> (instance) et <c>FromDto(...)</c> (static), tolérantes aux collections
/// <c>null</c>.
/// </summary>
public static class FormValidationRuleExtensions
{
    /// <summary>Mappe une <see cref="FormValidationRule"/> de domaine vers son DTO (projection)</summary>
    public static FormValidationRuleDto? ToDto(this FormValidationRule entity)
    {
        // The null check returns null even though the parameter is declared non-nullable.
        if (entity is null)
        {
            return null;
        }

        return new FormValidationRuleDto
        {
            Id = entity.Id,
            Name = entity.Name,
            Description = entity.Description,
            IsActive = entity.IsActive,
            Priority = entity.Priority,
            Condition = entity.Condition.ToDto(),
            Actions = entity.Actions?.Select(a => a.ToDto()!).ToList() ?? new List<RuleActionDto>()
        };
    }

    /// <summary>Mappe un <see cref="FormValidationRuleDto"/> vers le modèle de domaine (sans résolution de type)</summary>
    public static FormValidationRule? FromDto(Guid modelDefinitionId, FormValidationRuleDto? dto)
    {
        // Without a type map, expressions keep the ValueType sent by the client.
        return FromDto(modelDefinitionId, dto, fieldTypeMap: null);
    }

    /// <summary>
    /// Mappe un <see cref="FormValidationRuleDto"/> vers le domaine en résolvant les <see cref="ValueType"/>
    /// des expressions depuis <paramref name="fieldTypeMap"/> (champ → type).
    /// </summary>
    public static FormValidationRule? FromDto(Guid modelDefinitionId, FormValidationRuleDto? dto, IReadOnlyDictionary<string, ValueType>? fieldTypeMap)
    {
        if (dto is null)
        {
            return null;
        }

        return new FormValidationRule(
            dto.Id != Guid.Empty ? dto.Id : Guid.NewGuid(),
            modelDefinitionId,
            dto.Name,
            RuleConditionExtensions.FromDto(dto.Condition, fieldTypeMap),
            dto.Actions?.Select(a => RuleActionExtensions.FromDto(a)!).ToList() ?? new List<RuleAction>(),
            dto.Description,
            dto.IsActive,
            dto.Priority);
    }
}
