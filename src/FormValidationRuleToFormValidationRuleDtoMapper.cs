using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using EvreVex.Galralin.DynamicEntity.ValidationRules;
using EvreVex.Galralin.DynamicEntity.ValidationRules.Dtos;
using Volo.Abp.Domain.Entities;
using Volo.Abp.Mapperly;

namespace EvreVex.Galralin.DynamicEntity;

public class FormValidationRuleToFormValidationRuleDtoMapper : MapperBase<FormValidationRule,
    FormValidationRuleDto>
{
    [GeneratedCode("Riok.Mapperly", "4.3.1.0")]
    [return: NotNullIfNotNull("source")]
    public override FormValidationRuleDto? Map(FormValidationRule? source)
    {
        if (source == null) return default;
        var formValidationRuleDto = new FormValidationRuleDto
        {
            Name = source.Name, Description = source.Description, IsActive = source.IsActive, Priority = source.Priority
        };
        if (source.Condition != null)
        {
            formValidationRuleDto.Condition = MapToRuleConditionDto(source.Condition);
        }
        else
        {
            formValidationRuleDto.Condition = default;
        }

        if (source.Actions != null)
        {
            formValidationRuleDto.Actions = MapToListOfRuleActionDto(source.Actions);
        }
        else
        {
            formValidationRuleDto.Actions = default;
        }

        formValidationRuleDto.Id = source.Id;
        return formValidationRuleDto;
    }

    [GeneratedCode("Riok.Mapperly", "4.3.1.0")]
    public override void Map(FormValidationRule source, FormValidationRuleDto destination)
    {
        if (source == null || destination == null) return;
        destination.Name = source.Name;
        destination.Description = source.Description;
        destination.IsActive = source.IsActive;
        destination.Priority = source.Priority;
        if (source.Condition != null)
        {
            destination.Condition = MapToRuleConditionDto(source.Condition);
        }
        else
        {
            destination.Condition = default;
        }

        if (source.Actions != null)
        {
            destination.Actions = MapToListOfRuleActionDto(source.Actions);
        }
        else
        {
            destination.Actions = default;
        }

        destination.Id = source.Id;
    }

    [GeneratedCode("Riok.Mapperly", "4.3.1.0")]
    private RuleConditionDto MapToRuleConditionDto(RuleCondition source)
    {
        var ruleConditionDto = new RuleConditionDto { Operator = source.Operator };
        if (source.Expressions != null)
        {
            ruleConditionDto.Expressions = MapToListOfRuleExpressionDto(source.Expressions);
        }
        else
        {
            ruleConditionDto.Expressions = default;
        }

        return ruleConditionDto;
    }

    [GeneratedCode("Riok.Mapperly", "4.3.1.0")]
    [return: NotNullIfNotNull("source")]
    private RuleActionDto? MapToRuleActionDto(RuleAction? source)
    {
        if (source == null) return default;
        var ruleActionDto = new RuleActionDto { Type = source.Type, TargetFields = source.TargetFields };
        if (source.Value != null)
        {
            ruleActionDto.Value = source.Value;
        }
        else
        {
            ruleActionDto.Value = default;
        }

        ruleActionDto.Message = source.Message;
        return ruleActionDto;
    }

    [GeneratedCode("Riok.Mapperly", "4.3.1.0")]
    private List<RuleActionDto> MapToListOfRuleActionDto(IReadOnlyCollection<RuleAction> source)
    {
        var ruleActionDtoList = new List<RuleActionDto>(source.Count);
        foreach (var item in source)
        {
            ruleActionDtoList.Add(MapToRuleActionDto(item));
        }

        return ruleActionDtoList;
    }

    [GeneratedCode("Riok.Mapperly", "4.3.1.0")]
    [return: NotNullIfNotNull("source")]
    private RuleExpressionDto? MapToRuleExpressionDto(RuleExpression? source)
    {
        if (source == null) return default;
        var ruleExpressionDto = new RuleExpressionDto { Field = source.Field, Operator = source.Operator };
        if (source.Value != null)
        {
            ruleExpressionDto.Value = source.Value;
        }
        else
        {
            ruleExpressionDto.Value = default;
        }

        ruleExpressionDto.ValueType = source.ValueType;
        return ruleExpressionDto;
    }

    [GeneratedCode("Riok.Mapperly", "4.3.1.0")]
    private List<RuleExpressionDto> MapToListOfRuleExpressionDto(IReadOnlyCollection<RuleExpression> source)
    {
        var ruleExpressionDtoList = new List<RuleExpressionDto>(source.Count);
        foreach (var item in source)
        {
            ruleExpressionDtoList.Add(MapToRuleExpressionDto(item));
        }

        return ruleExpressionDtoList;
    }
}
