/*
 * Tests the form validation service from the outside. Each test builds a DynamicEntityDto whose
 * ExtraProperties hold field values, then either checks one condition through Holds or seeds a
 * model with rules and asks the service which rules apply and which fields are required. Holds
 * always checks a single expression on a field named F, so its assertions cover each comparison
 * operator alone, including mixed types, nulls and date tokens. The rule tests must call SeedAsync
 * first, because the service looks the model up by the id it returns.
 */
using EvreVex.Galralin.DynamicEntity.DynamicEntities.Dtos;
using EvreVex.Galralin.DynamicEntity.FieldDefinitions;
using EvreVex.Galralin.DynamicEntity.ModelDefinitions;
using EvreVex.Galralin.DynamicEntity.ValidationRules;
using EvreVex.Galralin.DynamicEntity.ValidationRules.Dtos;
using Volo.Abp.Domain.Entities;
using Xunit;
using static EvreVex.Galralin.DynamicEntity.ValidationRules.ComparisonOperator;
using ValueType = EvreVex.Galralin.DynamicEntity.ValidationRules.ValueType;

namespace EvreVex.Galralin.DynamicEntity.Tests;

public class FormValidationTests : ApplicationTestBase
{
    /// <summary>
    /// Resolved from this test's own application on each use, so it reads the model that SeedAsync
    /// stored there.
    /// </summary>
    private IFormValidationService Service => Get<IFormValidationService>();

    /// <summary>
    /// Each value is stored in ExtraProperties under its field name; if a name is repeated, the
    /// last value wins.
    /// </summary>
    private static DynamicEntityDto Form(params (string Name, object? Value)[] values)
    {
        var form = new DynamicEntityDto();
        foreach (var (name, value) in values)
        {
            form.ExtraProperties[name] = value;
        }

        return form;
    }

    private static RuleExpression Expression(string field, ComparisonOperator op, object? value) => new(field, op, value, ValueType.String);

    /// <summary>
    /// Each rule gets a fresh id and one action on one target field; isActive defaults to true, so
    /// only the rule named Inactive turns itself off.
    /// </summary>
    private static FormValidationRule Rule(string name, int priority, RuleCondition? condition, RuleActionType type, string field, bool isActive = true) =>
        new(Guid.NewGuid(), Guid.Empty, name, condition, [new RuleAction(type, [field], null, null)], null, isActive, priority);

    /// <summary>
    /// The condition has one expression, so its join operator, left at its default, cannot change
    /// the outcome.
    /// </summary>
    private bool Holds(ComparisonOperator op, object? field, object? value) => Service.EvaluateCondition(
        new RuleConditionDto { Expressions = [new RuleExpressionDto { Field = "F", Operator = op, Value = value }] },
        Form(("F", field)));

    /// <summary>
    /// Besides the given rules, the model has three fields whose Mandatory flags are true, unset
    /// and false, so GetRequiredFields shows how each starting state reacts to the rules' actions.
    /// </summary>
    private async Task<Guid> SeedAsync(params FormValidationRule[] rules)
    {
        var model = new ModelDefinition { Id = Guid.NewGuid(), Name = "Order", ValidationRules = rules.ToList() };
        foreach (var (name, mandatory) in new[] { ("F1", (bool?)true), ("F2", null), ("F3", false) })
        {
            model.Fields!.Add(new ModelField { FieldDefinition = new FieldDefinition { Name = name, DisplayName = name }, Mandatory = mandatory });
        }

        await Get<IModelDefinitionRepository>().InsertAsync(model);
        return model.Id;
    }

    [Fact]
    public async Task Active_rules_apply_in_priority_then_name_order_and_set_required_fields()
    {
        // Both parts hold for the first form (150 is above 100 and Country is ES), but Total fails
        // for the last form (50), which is why B drops out there.
        var large = new RuleCondition(RuleOperator.And, [Expression("Total", GreaterThan, 100), Expression("Country", ComparisonOperator.Equals, "ES")]);
        // The rules are listed as B, A, Inactive, C. The expected order C, A, B shows that rules
        // are sorted by priority first (C is 0; A and B are 1) and then by name, and that the
        // inactive rule is left out even though its priority is 0.
        var rules = new[]
        {
            Rule("B", 1, large, RuleActionType.RequireField, "F2"),
            Rule("A", 1, null, RuleActionType.MakeOptional, "F1"),
            Rule("Inactive", 0, null, RuleActionType.RequireField, "F3", isActive: false),
            Rule("C", 0, new RuleCondition(RuleOperator.Or, [Expression("Total", LessThan, 0), Expression("Country", ComparisonOperator.Equals, "ES")]), RuleActionType.RequireField, "F4")
        };
        var id = await SeedAsync(rules);
        var form = Form(("Total", 150), ("Country", "ES"));

        var applied = (await Service.ApplyRulesAsync(id, form)).AppliedActions;
        Assert.Equal(["C", "A", "B"], applied.Select(a => a.RuleName));
        // The second applied entry is rule A, which is rules[1], so each entry carries its rule's
        // id and the action itself.
        Assert.Equal(rules[1].Id, applied[1].RuleId);
        Assert.Equal(["F1"], applied[1].Action.TargetFields);

        var required = Service.GetRequiredFields(id, form);
        // F1 starts mandatory but A makes it optional. F2 starts unset and B requires it. F3 stays
        // false because its only rule is inactive. F4 appears even though the model has no such
        // field, because C requires it.
        Assert.Equal(new Dictionary<string, bool> { ["F1"] = false, ["F2"] = true, ["F3"] = false, ["F4"] = true }, required);

        // The synchronous ApplyRules gives the same order; with Total at 50, only B's And
        // condition fails.
        Assert.Equal(["C", "A"], Service.ApplyRules(id, Form(("Total", 50), ("Country", "ES"))).AppliedActions.Select(a => a.RuleName));
    }

    [Fact]
    public async Task Rules_of_an_unknown_model_are_refused_as_not_found()
    {
        // With an unknown model id, both async calls throw EntityNotFoundException instead of
        // returning no actions or no fields.
        await Assert.ThrowsAsync<EntityNotFoundException>(() => Service.ApplyRulesAsync(Guid.NewGuid(), Form()));
        await Assert.ThrowsAsync<EntityNotFoundException>(() => Service.GetRequiredFieldsAsync(Guid.NewGuid(), Form()));
    }

    [Fact]
    public void Conditions_join_with_and_or_or()
    {
        var form = Form(("A", 1), ("B", 2));
        RuleConditionDto Condition(RuleOperator op) => new()
        {
            Operator = op,
            Expressions = [new() { Field = "A", Operator = ComparisonOperator.Equals, Value = 1 }, new() { Field = "B", Operator = ComparisonOperator.Equals, Value = 3 }]
        };

        // A equals 1 but B is 2, not 3, so And fails and Or holds.
        Assert.False(Service.EvaluateCondition(Condition(RuleOperator.And), form));
        Assert.True(Service.EvaluateCondition(Condition(RuleOperator.Or), form));
        // A missing condition, or one with no expressions, counts as met; this is what lets rule A
        // apply above without a condition.
        Assert.True(Service.EvaluateCondition(null, form));
        Assert.True(Service.EvaluateCondition(new RuleConditionDto(), form));
    }

    [Fact]
    public void Ordering_compares_numbers_dates_and_null_below_any_value()
    {
        // As text, "15" would sort below "9", so this holding shows that both sides are read as
        // numbers.
        Assert.True(Holds(GreaterThan, 15, "9"));
        // 1.9 is above 1.10 read as the number 1.1.
        Assert.True(Holds(GreaterThan, 1.9m, "1.10"));
        Assert.True(Holds(LessThanOrEqual, new DateTime(2024, 1, 31), "2024-02-01"));
        // A DateTimeOffset at midnight UTC and a DateTime with the same date and time are
        // comparable, and the first is not below the second.
        Assert.True(Holds(GreaterThanOrEqual, new DateTimeOffset(2024, 3, 1, 0, 0, 0, TimeSpan.Zero), new DateTime(2024, 3, 1)));
        // Null sorts below any value: null < 0 holds, while null > 0 does not.
        Assert.True(Holds(LessThan, null, 0));
        Assert.False(Holds(GreaterThan, null, 0));
        Assert.True(Holds(NotEquals, null, "x"));
        Assert.True(Holds(ComparisonOperator.Equals, null, null));
        // Two strings that are not numbers or dates are compared in text order.
        Assert.True(Holds(LessThan, "apple", "banana"));
    }

    [Fact]
    public void Text_operators_read_the_field_as_text()
    {
        Assert.True(Holds(Contains, "Hello world", "world"));
        Assert.True(Holds(NotContains, "Hello world", "moon"));
        // Text operators turn both sides into text, so 12345 starts with 12.
        Assert.True(Holds(StartsWith, 12345, 12));
        Assert.True(Holds(EndsWith, "report.pdf", ".pdf"));
        // A null field contains nothing, not even the empty string, so NotContains on null holds.
        Assert.False(Holds(Contains, null, ""));
        Assert.True(Holds(NotContains, null, "x"));
    }

    [Fact]
    public void Empty_and_null_checks()
    {
        // IsEmpty holds for null, for whitespace-only text and for an empty collection, but 0 is a
        // value and so is not empty.
        Assert.True(Holds(IsEmpty, null, null));
        Assert.True(Holds(IsEmpty, "  ", null));
        Assert.True(Holds(IsEmpty, new List<string>(), null));
        Assert.False(Holds(IsEmpty, 0, null));
        Assert.True(Holds(IsNotEmpty, "a", null));
        Assert.True(Holds(IsNull, null, null));
        // IsNotNull only asks about null, so the empty string passes.
        Assert.True(Holds(IsNotNull, "", null));
    }

    [Fact]
    public void Matches_takes_a_pattern_and_an_invalid_one_is_no_match()
    {
        // The value is a regular expression searched for anywhere in the field's text: AB-123
        // contains three digits in a row, AB-12 does not.
        Assert.True(Holds(Matches, "AB-123", @"\d{3}"));
        Assert.False(Holds(Matches, "AB-12", @"\d{3}"));
        // A pattern that cannot be parsed gives false instead of an exception, and a null field
        // never matches.
        Assert.False(Holds(Matches, "AB-123", "("));
        Assert.False(Holds(Matches, null, ".*"));
    }

    [Fact]
    public void In_and_not_in_take_a_list_or_a_separated_string()
    {
        // Members are compared across types, so the text "2" is found among the integers 1, 2 and
        // 3, while 4 is not in a list holding 1 and "2".
        Assert.True(Holds(In, "2", new[] { 1, 2, 3 }));
        Assert.False(Holds(In, 4, new List<object> { 1, "2" }));
        // A string value is split on commas and semicolons with spaces trimmed, giving a, b and c.
        Assert.True(Holds(In, "c", "a, b;c"));
        Assert.True(Holds(NotIn, "d", "a, b;c"));
        // Null is a member of no list.
        Assert.False(Holds(In, null, "a"));
    }

    [Fact]
    public void Today_and_now_resolve_to_today_with_added_or_subtracted_periods()
    {
        // @TODAY and @NOW, in any letter case, both resolve to today's date. A signed offset with
        // a unit of Y or years, M (months), WEEKS or D shifts that date: @TODAY-2WEEKS is today
        // minus 14 days.
        var today = DateTime.Today;
        Assert.True(Holds(ComparisonOperator.Equals, today, "@TODAY"));
        Assert.True(Holds(ComparisonOperator.Equals, today, "@now"));
        Assert.True(Holds(ComparisonOperator.Equals, today.AddYears(-1), "@TODAY-1Y"));
        Assert.True(Holds(ComparisonOperator.Equals, today.AddMonths(2), "@NOW+2M"));
        Assert.True(Holds(ComparisonOperator.Equals, today.AddDays(-14), "@TODAY-2WEEKS"));
        Assert.True(Holds(ComparisonOperator.Equals, today.AddDays(30), "@TODAY+30D"));
        Assert.True(Holds(ComparisonOperator.Equals, today.AddYears(3), "@TODAY+3years"));
        // A token that names no known date stays plain text and equals itself.
        Assert.True(Holds(ComparisonOperator.Equals, "@OTHER", "@OTHER"));
    }
}
