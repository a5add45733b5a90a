/*
 * Applies a model definition's rules to submitted field values, read through IHasFields so any
 * object with HasField and GetField can be checked; the rule and required-field operations come in
 * synchronous and asynchronous forms, and EvaluateCondition tests one condition on its own.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using EvreVex.Galralin.DynamicEntity.DynamicEntities;
using EvreVex.Galralin.DynamicEntity.ValidationRules.Dtos;

namespace EvreVex.Galralin.DynamicEntity.ValidationRules;

public interface IFormValidationService
{
    bool EvaluateCondition(RuleConditionDto? condition, IHasFields fields);

    Task<FormValidationResultDto> ApplyRulesAsync(Guid modelDefinitionId, IHasFields fields);

    FormValidationResultDto ApplyRules(Guid modelDefinitionId, IHasFields fields);

    Task<Dictionary<string, bool>> GetRequiredFieldsAsync(Guid modelDefinitionId, IHasFields fields);

    Dictionary<string, bool> GetRequiredFields(Guid modelDefinitionId, IHasFields fields);
}
