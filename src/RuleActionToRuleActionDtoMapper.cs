using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using EvreVex.Galralin.DynamicEntity.ValidationRules;
using EvreVex.Galralin.DynamicEntity.ValidationRules.Dtos;
using Volo.Abp.Domain.Entities;
using Volo.Abp.Mapperly;

namespace EvreVex.Galralin.DynamicEntity;

public class RuleActionToRuleActionDtoMapper :MapperBase<RuleAction,
    RuleActionDto>
{
    [GeneratedCode("Riok.Mapperly", "4.3.1.0")]
    [return: NotNullIfNotNull("source")]
    public override RuleActionDto? Map(RuleAction? source)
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
    public override void Map(RuleAction source, RuleActionDto destination)
    {
        if (source == null || destination == null) return;
        destination.Type = source.Type;
        destination.TargetFields = source.TargetFields;
        if (source.Value != null)
        {
            destination.Value = source.Value;
        }
        else
        {
            destination.Value = default;
        }

        destination.Message = source.Message;
    }
}
