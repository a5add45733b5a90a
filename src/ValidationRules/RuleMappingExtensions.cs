using System.Collections.Generic;
using System.Linq;
using EvreVex.Galralin.DynamicEntity.ValidationRules.Dtos;

namespace EvreVex.Galralin.DynamicEntity.ValidationRules;

/// <summary>
/// Null inputs map to null, and null collections map to empty lists, in both directions.
/// </summary>
public static class RuleConditionExtensions
{
    /// <summary>Mappe un <see cref="RuleCondition"/> de domaine vers son DTO</summary>
    public static RuleConditionDto? ToDto(this RuleCondition? condition)
    {
        if (condition is null)
        {
            return null;
        }

        return new RuleConditionDto
        {
            Operator = condition.Operator,
            Expressions = condition.Expressions?.Select(e => e.ToDto()!).ToList() ?? new List<RuleExpressionDto>()
        };
    }

    /// <summary>Mappe un <see cref="RuleConditionDto"/> vers le modèle de domaine (sans résolution de type)</summary>
    public static RuleCondition? FromDto(RuleConditionDto? dto)
    {
        // Without a type map, every expression keeps the ValueType carried by its DTO.
        return FromDto(dto, fieldTypeMap: null);
    }

    /// <summary>
    /// Mappe un <see cref="RuleConditionDto"/> vers le domaine en résolvant le
    /// <see cref="ValueType"/> de chaque expression depuis <paramref name="fieldTypeMap"/>
    /// (champ → type).
    /// </summary>
    public static RuleCondition? FromDto(RuleConditionDto? dto, IReadOnlyDictionary<string, ValueType>? fieldTypeMap)
    {
        if (dto is null)
        {
            return null;
        }

        // The same type map is passed to every expression, so one lookup table covers the whole
        // condition.
        return new RuleCondition(
            dto.Operator,
            dto.Expressions?.Select(e => RuleExpressionExtensions.FromDto(e, fieldTypeMap)!).ToList() ?? new List<RuleExpression>());
    }
}

/// <summary>
/// Type resolution applies only when going from DTO to domain; ToDto copies ValueType exactly as
/// stored.
/// </summary>
public static class RuleExpressionExtensions
{
    /// <summary>Mappe une <see cref="RuleExpression"/> de domaine vers son DTO</summary>
    public static RuleExpressionDto? ToDto(this RuleExpression? expression)
    {
        if (expression is null)
        {
            return null;
        }

        return new RuleExpressionDto
        {
            Field = expression.Field,
            Operator = expression.Operator,
            Value = expression.Value,
            ValueType = expression.ValueType
        };
    }

    /// <summary>Mappe une <see cref="RuleExpressionDto"/> vers le modèle de domaine (sans résolution de type)</summary>
    public static RuleExpression? FromDto(RuleExpressionDto? dto)
    {
        return FromDto(dto, fieldTypeMap: null);
    }

    /// <summary>
    /// Mappe une <see cref="RuleExpressionDto"/> vers le domaine. Si <paramref name="fieldTypeMap"/> connaît le
    /// champ ciblé, son <see cref="ValueType"/> réel est utilisé (et non celui du DTO).
    /// </summary>
    public static RuleExpression? FromDto(RuleExpressionDto? dto, IReadOnlyDictionary<string, ValueType>? fieldTypeMap)
    {
        if (dto is null)
        {
            return null;
        }

        // Le type déclaré depuis la définition du champ prime sur celui porté par le DTO.
        var valueType = fieldTypeMap is not null && fieldTypeMap.TryGetValue(dto.Field, out var resolved)
            ? resolved
            : dto.ValueType;

        return new RuleExpression(dto.Field, dto.Operator, dto.Value, valueType);
    }
}

/// <summary>
/// Target fields are copied into a new list, so the DTO and the domain object share no collection
/// instance.
/// </summary>
public static class RuleActionExtensions
{
    /// <summary>Mappe une <see cref="RuleAction"/> de domaine vers son DTO</summary>
    public static RuleActionDto? ToDto(this RuleAction? action)
    {
        if (action is null)
        {
            return null;
        }

        return new RuleActionDto
        {
            Type = action.Type,
            TargetFields = action.TargetFields?.ToList() ?? new List<string>(),
            Value = action.Value,
            Message = action.Message
        };
    }

    /// <summary>Mappe une <see cref="RuleActionDto"/> vers le modèle de domaine</summary>
    public static RuleAction? FromDto(RuleActionDto? dto)
    {
        if (dto is null)
        {
            return null;
        }

        // Actions carry no ValueType and take no type map, so their Value is passed through
        // unchanged.
        return new RuleAction(
            dto.Type,
            dto.TargetFields?.ToList() ?? new List<string>(),
            dto.Value,
            dto.Message);
    }
}
