/*
 * Checks a model definition's active validation rules against one record's field values and
 * reports which rule actions fire, along with a map of which fields are required. ApplyRulesAsync
 * loads the model through the repository, sorts its active rules, and tests each rule's condition
 * with EvaluateCondition. Each expression in a condition reads its field through IHasFields and
 * turns @TODAY-style date tokens in the expected value into dates. It then compares the two values
 * as numbers first, then as dates, then as ordinal strings. GetRequiredFieldsAsync starts from
 * each field's Mandatory flag and lets RequireField and MakeOptional actions overwrite it in rule
 * order. The synchronous methods block on the async ones, and the only state is the injected
 * repository.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Text.Json;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using EvreVex.Galralin.DynamicEntity.DynamicEntities;
using EvreVex.Galralin.DynamicEntity.ModelDefinitions;
using EvreVex.Galralin.DynamicEntity.ValidationRules.Dtos;
using Volo.Abp.Application.Services;

namespace EvreVex.Galralin.DynamicEntity.ValidationRules
{
    /// <summary>
    /// Servicio para aplicar reglas de validación y visibilidad en formularios dinámicos
    /// </summary>
    public class FormValidationService : ApplicationService, IFormValidationService
    {
        /// <summary>
        /// Both async entry points read the model definition, with its rules and fields, through
        /// this repository; it is set once in the constructor.
        /// </summary>
        private readonly IModelDefinitionRepository _modelDefinitionRepository;
        #region Evaluación de condiciones

        /// <summary>
        /// Evalúa una condición completa (grupo de expresiones)
        /// </summary>
        public bool EvaluateCondition(RuleConditionDto? condition, IHasFields fields)
        {
            // A null condition, a null expression list or an empty one counts as satisfied, so a
            // rule with no expressions always fires.
            if (condition == null || condition.Expressions == null || !condition.Expressions.Any())
            {
                return true; // Sin condiciones, aplicar siempre
            }

            // ToList forces every expression to be evaluated before the operator is applied, so no
            // expression is skipped by short-circuiting.
            var results = condition.Expressions
                .Select(expr => EvaluateExpression(expr, fields))
                .ToList();

            // Only RuleOperator.And requires all results to be true; any other operator value
            // falls back to "at least one is true".
            return condition.Operator == RuleOperator.And
                ? results.All(r => r)
                : results.Any(r => r);
        }

        /// <summary>
        /// Evalúa una expresión individual
        /// </summary>
        private bool EvaluateExpression(RuleExpressionDto expression, IHasFields fields)
        {
            // A field that IHasFields does not report stays null, so IsNull and IsEmpty are true
            // for it and Equals matches only when the expected value is also null.
            object? fieldValue = null;

            Logger.LogDebug("EvaluateExpression START: Field={Field}, Operator={Operator}, Value={Value} (Type: {ValueType})", 
                expression.Field, expression.Operator, expression.Value, expression.Value?.GetType());

            // Intentar obtener valor de campo estándar (F1, F2...)
            if (fields.HasField(expression.Field))
            {
                fieldValue = fields.GetField(expression.Field);
                Logger.LogDebug("Field found! Value: {FieldValue} (Type: {FieldValueType})", 
                    fieldValue, fieldValue?.GetType());
            }
            else
            {
                Logger.LogDebug("Field '{Field}' NOT found in fields", expression.Field);
            }

            // Evaluar según el operador
            bool result = EvaluateExpressionForValue(expression, fieldValue);
            Logger.LogDebug("Evaluation result: {Result}", result);
            Logger.LogDebug("EvaluateExpression END");
            return result;
        }

        /// <summary>
        /// Evalúa una expresión contra un valor específico
        /// </summary>
        private bool EvaluateExpressionForValue(RuleExpressionDto expression, object? fieldValue)
        {
            // The expected value is resolved before the switch, so every operator sees a date
            // rather than the raw token for @TODAY, @NOW and their offset forms.
            var operatorValue = expression.Operator;
            var expectedValue = ResolveDynamicValue(expression.Value);

            Logger.LogDebug("EvaluateExpressionForValue: Field Value={FieldValue} (Type: {FieldValueType}), Expected Value={ExpectedValue} (Type: {ExpectedValueType}), Operator={Operator}", 
                fieldValue, fieldValue?.GetType(), expectedValue, expectedValue?.GetType(), operatorValue);

            switch (operatorValue)
            {
                // The ordering operators all go through CompareValues, so the numeric, date or
                // string choice made there decides the outcome; for example, field "10" with
                // expected 9 compares as numbers and gives 1.
                case ComparisonOperator.Equals:
                    var comparison = CompareValues(fieldValue, expectedValue);
                    Logger.LogDebug("CompareValues result: {CompareResult} (0 = equal)", comparison);
                    var result = comparison == 0;
                    Logger.LogDebug("Equals result: {EqualsResult}", result);
                    return result;

                case ComparisonOperator.NotEquals:
                    return CompareValues(fieldValue, expectedValue) != 0;

                case ComparisonOperator.GreaterThan:
                    return CompareValues(fieldValue, expectedValue) > 0;

                case ComparisonOperator.LessThan:
                    return CompareValues(fieldValue, expectedValue) < 0;

                case ComparisonOperator.GreaterThanOrEqual:
                    return CompareValues(fieldValue, expectedValue) >= 0;

                case ComparisonOperator.LessThanOrEqual:
                    return CompareValues(fieldValue, expectedValue) <= 0;

                // A null expected value becomes an empty string, and any string contains the empty
                // string, so this returns true for every non-null field. A null field gives false.
                case ComparisonOperator.Contains:
                    return fieldValue?.ToString()?.Contains(expectedValue?.ToString() ?? "") ?? false;

                // Negation of the Contains test, so a null field makes NotContains true.
                case ComparisonOperator.NotContains:
                    return !(fieldValue?.ToString()?.Contains(expectedValue?.ToString() ?? "") ?? false);

                // A null or empty expected value turns into "", which every non-null field starts
                // with. Culture-sensitive string comparison applies because no StringComparison is
                // passed.
                case ComparisonOperator.StartsWith:
                    return fieldValue?.ToString()?.StartsWith(expectedValue?.ToString() ?? "") ?? false;

                case ComparisonOperator.EndsWith:
                    return fieldValue?.ToString()?.EndsWith(expectedValue?.ToString() ?? "") ?? false;

                // Emptiness is decided by IsEmpty, so a whitespace-only string or a zero-count
                // collection counts as empty, unlike the IsNull check below.
                case ComparisonOperator.IsEmpty:
                    return IsEmpty(fieldValue);

                case ComparisonOperator.IsNotEmpty:
                    return !IsEmpty(fieldValue);

                case ComparisonOperator.IsNull:
                    return fieldValue == null;

                case ComparisonOperator.IsNotNull:
                    return fieldValue != null;

                // The expected value is used as the regex pattern. An invalid pattern makes Regex
                // throw, and that is caught and reported as no match.
                case ComparisonOperator.Matches:
                    if (fieldValue == null || expectedValue == null)
                        return false;
                    try
                    {
                        return Regex.IsMatch(fieldValue.ToString()!, expectedValue.ToString()!);
                    }
                    catch
                    {
                        return false;
                    }

                // Membership uses CompareValues equality, so the numeric or date conversion also
                // applies to list items.
                case ComparisonOperator.In:
                    return IsInList(fieldValue, expectedValue);

                case ComparisonOperator.NotIn:
                    return !IsInList(fieldValue, expectedValue);

                // Operators not listed above never match.
                default:
                    return false;
            }
        }

        /// <summary>
        /// Compara dos valores de forma genérica
        /// </summary>
        private int CompareValues(object? value1, object? value2)
        {
            // Returns a sign-style result (negative, zero, positive), not a fixed -1 or 1, except
            // in the null cases below.
            Logger.LogDebug("CompareValues: Value1={Value1} (Type: {Value1Type}), Value2={Value2} (Type: {Value2Type})", 
                value1, value1?.GetType(), value2, value2?.GetType());
                
            // Nulls order below any non-null value: null vs null gives 0, null vs value gives -1,
            // value vs null gives 1.
            if (value1 == null && value2 == null)
            {
                Logger.LogDebug("Both values are null, returning 0");
                return 0;
            }
            
            if (value1 == null)
            {
                Logger.LogDebug("Value1 is null, returning -1");
                return -1;
            }
            
            if (value2 == null)
            {
                Logger.LogDebug("Value2 is null, returning 1");
                return 1;
            }

            // Intentar comparar como número
            if (TryConvertToNumber(value1, out var num1) && TryConvertToNumber(value2, out var num2))
            {
                var result = num1.CompareTo(num2);
                Logger.LogDebug("Comparing as Number: {Num1} vs {Num2} = {Result}", num1, num2, result);
                return result;
            }

            // Intentar comparar como DateTime
            if (TryConvertToDateTime(value1, out var dt1) && TryConvertToDateTime(value2, out var dt2))
            {
                var result = dt1.CompareTo(dt2);
                Logger.LogDebug("Comparing as DateTime: {Date1} vs {Date2} = {Result}", dt1, dt2, result);
                return result;
            }

            // Comparar como string
            var stringResult = string.Compare(value1.ToString(), value2?.ToString(), StringComparison.Ordinal);
            Logger.LogDebug("Comparing as String: '{Value1}' vs '{Value2}' = {StringResult}", value1, value2, stringResult);
            return stringResult;
        }

        /// <summary>
        /// Intenta convertir un valor a DateTime
        /// </summary>
        private bool TryConvertToDateTime(object? value, out DateTime dateTime)
        {
            dateTime = default;

            if (value == null)
                return false;

            // Native DateTime and DateTimeOffset values are used directly. For DateTimeOffset,
            // only the clock time in its own offset is kept and the offset is dropped.
            if (value is DateTime dt)
            {
                dateTime = dt;
                return true;
            }

            if (value is DateTimeOffset dateTimeOffset)
            {
                dateTime = dateTimeOffset.DateTime;
                return true;
            }

            // Any other value is parsed from its ToString text with the current culture's date
            // formats, so the same text can succeed or fail depending on the thread culture.
            if (DateTime.TryParse(value.ToString(), out dateTime))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Intenta convertir un valor a número
        /// </summary>
        private bool TryConvertToNumber(object? value, out decimal number)
        {
            number = default;

            if (value == null)
                return false;

            // The common numeric types are widened to decimal directly. Other types, such as short
            // or byte, go through the text parse below.
            if (value is decimal d) { number = d; return true; }
            if (value is double dbl) { number = (decimal)dbl; return true; }
            if (value is float f) { number = (decimal)f; return true; }
            if (value is int i) { number = i; return true; }
            if (value is long l) { number = l; return true; }

            // Parsing uses the current culture, so the decimal separator expected in text like
            // "1.5" or "1,5" depends on the thread culture.
            if (decimal.TryParse(value.ToString(), out number))
            {
                return true;
            }

            return false;
        }
        /// <summary>
        /// Resuelve valores dinámicos en tiempo de ejecución.
        /// Ejemplos: @TODAY, @NOW, @TODAY-1Y, @NOW+2M
        /// </summary>
        private object? ResolveDynamicValue(object? value)
        {
            // Values that are null, blank, or do not start with "@" are returned as given, so
            // ordinary literals pass through unchanged.
            if (value == null) return null;

            string? strVal = value.ToString();
            if (string.IsNullOrWhiteSpace(strVal)) return value;

            // Si no empieza con @, es un valor literal, devolverlo tal cual
            if (!strVal.StartsWith("@")) return value;

            // Procesar variables dinámicas
            try 
            {
                // @TODAY and @NOW both give today's local date at midnight, so @NOW carries no
                // time of day.
                var baseDate = DateTime.Now.Date; // Por defecto a medianoche (00:00) para comparaciones de fecha pura

                // Variables sin cálculo (devolver fecha actual)
                if (strVal.Equals("@TODAY", StringComparison.OrdinalIgnoreCase) || 
                    strVal.Equals("@NOW", StringComparison.OrdinalIgnoreCase))
                {
                    return baseDate;
                }

                // Variables con cálculo restando (ej: @TODAY-1Y)
                if (strVal.StartsWith("@TODAY-", StringComparison.OrdinalIgnoreCase) ||
                    strVal.StartsWith("@NOW-", StringComparison.OrdinalIgnoreCase))
                {
                    // The offset text is everything after the first '-', so "@TODAY-1Y" yields
                    // "1Y" and today minus one year.
                    var operation = strVal.Substring(strVal.IndexOf('-') + 1);
                    return CalculateDate(baseDate, operation, subtract: true);
                }
                    // Variables con cálculo sumando (ej: @NOW+2M)
                if (strVal.StartsWith("@TODAY+", StringComparison.OrdinalIgnoreCase) ||
                    strVal.StartsWith("@NOW+", StringComparison.OrdinalIgnoreCase))
                {
                    // Same split on the first '+': "@NOW+2M" yields "2M", which CalculateDate
                    // reads as two months added to today's midnight.
                    var operation = strVal.Substring(strVal.IndexOf('+') + 1);
                    return CalculateDate(baseDate, operation, subtract: false);
                }
            }
            catch 
            {
                // En caso de error de formato, devolver el valor original
                return value;
            }

            // A value starting with "@" that matches none of the known forms, such as "@USER", is
            // returned unchanged and compared as a literal.
            return value;
        }

        /// <summary>
        /// Calcula una nueva fecha aplicando una operación de tiempo
        /// </summary>
        private DateTime CalculateDate(DateTime baseDate, string expression, bool subtract)
        {
            // A blank offset, as in "@TODAY-", leaves the base date unchanged.
            if (string.IsNullOrWhiteSpace(expression)) return baseDate;
            
            // Upper-casing lets "1y", "2months" and "1Y" all match the unit patterns.
            expression = expression.Trim().ToUpperInvariant();
            
            // Regex para extraer número y unidad: 1Y, 2M, 30D, etc.
            var match = Regex.Match(expression, @"(\d+)(YEARS?|MONTHS?|DAYS?|WEEKS?|Y|M|D|W)");
            // The pattern is not anchored, so the first number-plus-unit found is used and any
            // surrounding text is ignored. Text with no match leaves the date unchanged.
            if (!match.Success) return baseDate;

            // A digit run too large for int makes int.Parse throw. An out-of-range result from
            // AddYears or AddDays also throws. ResolveDynamicValue catches both and keeps the
            // original token.
            int amount = int.Parse(match.Groups[1].Value);
            string unit = match.Groups[2].Value;

            // Subtraction is done by negating the amount, so "1Y" with subtract set gives
            // AddYears(-1).
            if (subtract) amount = -amount;

            // "M" means months, not minutes. "2W" becomes AddDays(14), and "30D" becomes
            // AddDays(30).
            return unit switch
            {
                "YEAR" or "YEARS" or "Y" => baseDate.AddYears(amount),
                "MONTH" or "MONTHS" or "M" => baseDate.AddMonths(amount),
                "WEEK" or "WEEKS" or "W" => baseDate.AddDays(amount * 7),
                "DAYS" or "DAY" or "D" => baseDate.AddDays(amount),
                _ => baseDate
            };
        }
        /// <summary>
        /// Verifica si un valor está vacío
        /// </summary>
        private bool IsEmpty(object? value)
        {
            // Only null, blank strings and zero-count ICollection values are empty; numbers such
            // as 0, dates and enumerables that are not ICollection are never empty.
            if (value == null)
                return true;

            if (value is string str)
                return string.IsNullOrWhiteSpace(str);

            if (value is ICollection collection)
                return collection.Count == 0;

            return false;
        }

        /// <summary>
        /// Verifica si un valor está en una lista
        /// </summary>
        private bool IsInList(object? value, object? listValue)
        {
            // A null value or a null list means no membership, so NotIn returns true in both
            // cases.
            if (value == null || listValue == null)
                return false;

            // Si listValue es una lista
            if (listValue is IEnumerable enumerable && !(listValue is string))
            {
                foreach (var item in enumerable)
                {
                    // Each item is compared with CompareValues, so field "5" matches item 5, and
                    // field 5 matches text item "5.0".
                    if (CompareValues(value, item) == 0)
                        return true;
                }
                return false;
            }

            // Si listValue es un string separado por comas
            var listStr = listValue.ToString();
            if (string.IsNullOrWhiteSpace(listStr))
                return false;

            // Commas and semicolons both separate items, and empty entries are dropped; "A, B;;C"
            // gives "A", " B" and "C", and each item is trimmed before comparing.
            var items = listStr.Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries);
            return items.Any(item => CompareValues(value, item.Trim()) == 0);
        }

        #endregion

        /// <summary>
        /// The repository is the service's only dependency and must be supplied here before any
        /// rules are applied.
        /// </summary>
        public FormValidationService(IModelDefinitionRepository modelDefinitionRepository)
        {
            _modelDefinitionRepository = modelDefinitionRepository;
        }

        /// <summary>
        /// The result's AppliedActions list is filled in rule order, then action order within each
        /// rule. Callers that resolve conflicts, such as GetRequiredFieldsAsync, depend on that
        /// order.
        /// </summary>
        public async Task<FormValidationResultDto> ApplyRulesAsync(Guid modelDefinitionId, IHasFields fields)
        {
            var result = new FormValidationResultDto();

            // Obtener el modelo con sus reglas
            var model = await _modelDefinitionRepository.GetAsync(modelDefinitionId);
            
            // A null model, a null rule list or an empty one returns an empty result rather than
            // failing.
            if (model?.ValidationRules == null || !model.ValidationRules.Any())
            {
                return result;
            }

            // Ordenar reglas por prioridad y nombre
            var sortedRules = model.ValidationRules
                .Where(r => r.IsActive)
                .OrderBy(r => r.Priority)
                .ThenBy(r => r.Name)
                .ToList();

            // Evaluar cada regla (los valores dinámicos y campos se resuelven dentro de EvaluateExpression/CompareValues)
            foreach (var rule in sortedRules)
            {
                // Each rule's condition is converted to a DTO so the shared evaluator can run it
                // against the same field set.
                var conditionDto = rule.Condition.ToDto();
                if (EvaluateCondition(conditionDto, fields))
                {
                    // Aplicar las acciones de la regla
                    foreach (var action in rule.Actions)
                    {
                        // Every action of a matching rule is recorded with the rule's id and name,
                        // so callers can trace each action back to its rule.
                        var actionDto = action.ToDto();
                        var appliedAction = new AppliedActionDto
                        {
                            RuleId = rule.Id,
                            RuleName = rule.Name,
                            Action = actionDto
                        };
                        
                        result.AppliedActions.Add(appliedAction);
                    }
                }
            }

            // Actions are only collected here, not applied to the fields, so later rules see the
            // same field values as earlier ones.
            return result;
        }

        public FormValidationResultDto ApplyRules(Guid modelDefinitionId, IHasFields fields)
        {
            // GetAwaiter().GetResult() blocks the calling thread until the async version finishes
            // and rethrows its exception directly, not wrapped in an AggregateException.
            return ApplyRulesAsync(modelDefinitionId, fields).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Returns a map from field name to required flag. Entries follow the model's Mandatory
        /// flags unless a fired rule changed them.
        /// </summary>
        public async Task<Dictionary<string, bool>> GetRequiredFieldsAsync(Guid modelDefinitionId, IHasFields fields)
        {
            var requiredFields = new Dictionary<string, bool>();

            // Obtener el modelo con sus campos y reglas
            var modelDefinition = await _modelDefinitionRepository.GetAsync(modelDefinitionId);
            
            // The model is loaded here and loaded again inside ApplyRulesAsync. A null rules
            // collection returns an empty map before any field defaults are read.
            if (modelDefinition?.ValidationRules == null)
            {
                return requiredFields;
            }

            // Aplicar reglas para obtener acciones
            var validationResult = await ApplyRulesAsync(modelDefinitionId, fields);

            // Establecer requerimientos basados en la definición del campo (Mandatory)
            foreach (var modelField in modelDefinition.Fields)
            {
                // A null Mandatory flag counts as not required.
                var mandatory = modelField.Mandatory ?? false;
                // Usamos el Name del FieldDefinition (F1, F2, etc.) como llave
                requiredFields[modelField.FieldDefinition.Name] = mandatory;
            }

            // Sobrescribir con RequireField (si se disparó alguna regla de obligatoriedad dinámica)
            foreach (var appliedAction in validationResult.AppliedActions)
            {
                if (appliedAction.Action.Type == RuleActionType.RequireField)
                {
                    foreach (var fieldName in appliedAction.Action.TargetFields)
                    {
                        // Target fields that are not among the model's fields are added as new
                        // entries rather than ignored.
                        requiredFields[fieldName] = true;
                    }
                }
                else if (appliedAction.Action.Type == RuleActionType.MakeOptional)
                {
                    foreach (var fieldName in appliedAction.Action.TargetFields)
                    {
                        requiredFields[fieldName] = false;
                    }
                }
            }

            return requiredFields;
        }

        public Dictionary<string, bool> GetRequiredFields(Guid modelDefinitionId, IHasFields fields)
        {
            // Synchronous wrapper that blocks on the async version in the same way as ApplyRules.
            return GetRequiredFieldsAsync(modelDefinitionId, fields).GetAwaiter().GetResult();
        }
    }
}
