/*
 * Names the parts a rule is made of: how expressions join, how a field is compared, what an action
 * does, and what kind of value a field holds.
 */
namespace EvreVex.Galralin.DynamicEntity.ValidationRules;

public enum RuleOperator
{
    And,
    Or
}

public enum ComparisonOperator
{
    Equals,
    NotEquals,
    GreaterThan,
    LessThan,
    GreaterThanOrEqual,
    LessThanOrEqual,
    Contains,
    NotContains,
    StartsWith,
    EndsWith,
    IsEmpty,
    IsNotEmpty,
    IsNull,
    IsNotNull,
    Matches,
    In,
    NotIn
}

public enum RuleActionType
{
    RequireField,
    MakeOptional
}

/// <summary>The kind of value a field holds.</summary>
public enum ValueType
{
    String,
    Number,
    Boolean,
    Date
}
