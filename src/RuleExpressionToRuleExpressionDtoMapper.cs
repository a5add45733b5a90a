using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using EvreVex.Galralin.DynamicEntity.ValidationRules;
using EvreVex.Galralin.DynamicEntity.ValidationRules.Dtos;
using Volo.Abp.Mapperly;

namespace EvreVex.Galralin.DynamicEntity;

public class RuleExpressionToRuleExpressionDtoMapper : MapperBase<RuleExpression,RuleExpressionDto>
{
    [GeneratedCode("Riok.Mapperly", "4.3.1.0")]
    [return: NotNullIfNotNull("source")]
    public override RuleExpressionDto? Map(RuleExpression? source)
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
    public override void Map(RuleExpression source, RuleExpressionDto destination)
    {
        if (source == null || destination == null) return;
        destination.Field = source.Field;
        destination.Operator = source.Operator;
        if (source.Value != null)
        {
            destination.Value = source.Value;
        }
        else
        {
            destination.Value = default;
        }

        destination.ValueType = source.ValueType;
    }
}
