using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using EvreVex.Galralin.DynamicEntity.ValidationRules;
using EvreVex.Galralin.DynamicEntity.ValidationRules.Dtos;
using Volo.Abp.Mapperly;

namespace EvreVex.Galralin.DynamicEntity;

public class RuleConditionToRuleConditionDtoMapper : MapperBase<RuleCondition,RuleConditionDto>
{
    [GeneratedCode("Riok.Mapperly", "4.3.1.0")]
    [return: NotNullIfNotNull("source")]
    public override RuleConditionDto? Map(RuleCondition? source)
    {
        if (source == null) return default;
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
    public override void Map(RuleCondition source, RuleConditionDto destination)
    {
        if (source == null || destination == null) return;
        destination.Operator = source.Operator;
        if (source.Expressions != null)
        {
            destination.Expressions = MapToListOfRuleExpressionDto(source.Expressions);
        }
        else
        {
            destination.Expressions = default;
        }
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
