/*
 * Holds a model's validation rules as immutable objects: a rule joins an optional condition, made
 * of field expressions under one And or Or operator, to the actions that apply when it holds, such
 * as making fields required or optional. Each value is set once in a constructor, so a rule is
 * changed only by replacing it.
 */
using System;
using System.Collections.Generic;
using Volo.Abp.Domain.Entities;

namespace EvreVex.Galralin.DynamicEntity.ValidationRules;

/// <summary>A rule of a model definition: when its condition holds, its actions apply.</summary>
public class FormValidationRule : Entity<Guid>
{
    public Guid ModelDefinitionId { get; }
    public string Name { get; }
    public string? Description { get; }
    public bool IsActive { get; }

    /// <summary>Rules run in ascending Priority, then by Name.</summary>
    public int Priority { get; }

    /// <summary>No condition, or one without expressions, always holds.</summary>
    public RuleCondition? Condition { get; }

    public IReadOnlyCollection<RuleAction> Actions { get; }

    /// <summary>
    /// The argument order differs from the property order: condition and actions come before
    /// description, so positional calls must follow it.
    /// </summary>
    public FormValidationRule(
        Guid id,
        Guid modelDefinitionId,
        string name,
        RuleCondition? condition,
        IReadOnlyCollection<RuleAction> actions,
        string? description,
        bool isActive,
        int priority)
    {
        Id = id;
        ModelDefinitionId = modelDefinitionId;
        Name = name;
        Condition = condition;
        // The collection is kept as passed, not copied.
        Actions = actions;
        Description = description;
        IsActive = isActive;
        Priority = priority;
    }
}

/// <summary>Expressions joined by one operator.</summary>
public class RuleCondition
{
    public RuleOperator Operator { get; }
    public IReadOnlyCollection<RuleExpression> Expressions { get; }

    public RuleCondition(RuleOperator @operator, IReadOnlyCollection<RuleExpression> expressions)
    {
        Operator = @operator;
        Expressions = expressions;
    }
}

/// <summary>Compares the value of one field with Value.</summary>
public class RuleExpression
{
    public string Field { get; }
    public ComparisonOperator Operator { get; }
    /// <summary>
    /// Compared with the field's value; in the host's rule, 1000 is compared with Total as a
    /// Number.
    /// </summary>
    public object? Value { get; }
    public ValueType ValueType { get; }

    public RuleExpression(string field, ComparisonOperator @operator, object? value, ValueType valueType)
    {
        Field = field;
        Operator = @operator;
        Value = value;
        ValueType = valueType;
    }
}

public class RuleAction
{
    public RuleActionType Type { get; }
    /// <summary>
    /// Field names, as in ["Notes"] for a RequireField action.
    /// </summary>
    public List<string> TargetFields { get; }
    public object? Value { get; }
    public string? Message { get; }

    public RuleAction(RuleActionType type, List<string> targetFields, object? value, string? message)
    {
        Type = type;
        TargetFields = targetFields;
        Value = value;
        Message = message;
    }
}
