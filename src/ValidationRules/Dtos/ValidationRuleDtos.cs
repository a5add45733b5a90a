/*
 * Shapes validation rules and their results for the application layer, mirroring the rule,
 * condition, expression and action classes with settable properties; the result gathers the
 * applied actions, each tagged with its rule's id and name.
 */
using System;
using System.Collections.Generic;
using Volo.Abp.Application.Dtos;

namespace EvreVex.Galralin.DynamicEntity.ValidationRules.Dtos;

public class FormValidationRuleDto : EntityDto<Guid>
{
    public string Name { get; set; } = null!;
    public string? Description { get; set; }
    public bool IsActive { get; set; }
    public int Priority { get; set; }
    public RuleConditionDto? Condition { get; set; }
    public List<RuleActionDto> Actions { get; set; } = new();
}

public class RuleConditionDto
{
    public RuleOperator Operator { get; set; }
    public List<RuleExpressionDto> Expressions { get; set; } = new();
}

public class RuleExpressionDto
{
    public string Field { get; set; } = null!;
    public ComparisonOperator Operator { get; set; }
    /// <summary>
    /// Read as the kind that ValueType names, such as Number for 1000.
    /// </summary>
    public object? Value { get; set; }
    public ValueType ValueType { get; set; }
}

public class RuleActionDto
{
    public RuleActionType Type { get; set; }
    /// <summary>
    /// The field names the action acts on, as in ["Notes"].
    /// </summary>
    public List<string> TargetFields { get; set; } = new();
    public object? Value { get; set; }
    public string? Message { get; set; }
}

public class FormValidationResultDto
{
    public List<AppliedActionDto> AppliedActions { get; set; } = new();
}

/// <summary>An action of a rule whose condition held.</summary>
public class AppliedActionDto
{
    /// <summary>
    /// Lets a caller tell apart two rules that share a name.
    /// </summary>
    public Guid RuleId { get; set; }
    public string RuleName { get; set; } = null!;
    public RuleActionDto Action { get; set; } = null!;
}
