/*
 * Drives the list definition application service: create, look up by name and by item, update,
 * filter, delete, and the refusal of duplicate names and of calls without their policy. Counts
 * come from an unfiltered GetListAsync, so they only hold because each test starts with an empty
 * in-memory store.
 */
using EvreVex.Galralin.DynamicEntity.ListDefinitions;
using EvreVex.Galralin.DynamicEntity.ListDefinitions.Dtos;
using Microsoft.Extensions.Options;
using Volo.Abp;
using Volo.Abp.Authorization;
using Volo.Abp.Domain.Entities;
using Xunit;

namespace EvreVex.Galralin.DynamicEntity.Tests;

public class ListDefinitionTests : ApplicationTestBase
{
    private IListDefinitionAppService Lists => Get<IListDefinitionAppService>();

    /// <summary>
    /// Each item's value is its name in lower case, so MX is stored with the value mx.
    /// </summary>
    private static CreateListDefinitionDto NewList(string name, Guid? parentId = null, params string[] items) => new()
    {
        Name = name,
        ParentId = parentId,
        Items = items.Select(i => new ListItemDefinitionDto { Name = i, Value = i.ToLowerInvariant() }).ToList()
    };

    private async Task<int> CountAsync() => (int)(await Lists.GetListAsync(new GetListDefinitionListInput())).TotalCount;

    [Fact]
    public async Task List_definition_is_created_read_updated_listed_and_deleted()
    {
        var countries = await Lists.CreateAsync(NewList("Countries", null, "ES", "MX"));
        Assert.NotEqual(Guid.Empty, countries.Id);

        var byName = await Lists.GetByNameAsync("Countries");
        Assert.Equal(countries.Id, byName.Id);
        Assert.Equal(["ES", "MX"], byName.Items.Select(i => i.Name));
        Assert.Equal("mx", (await Lists.GetItemByNameAsync(countries.Id, "MX")).Value);
        // An unknown name gives null instead of throwing, unlike GetAsync with an unknown id.
        Assert.Null(await Lists.GetByNameAsync("Unknown"));

        // The update replaces the whole item set: afterwards only FR remains, and ES and MX are
        // gone.
        var updated = await Lists.UpdateAsync(countries.Id, new UpdateListDefinitionDto
        {
            Name = "Country list",
            Items = [new() { Name = "FR", Value = "France" }]
        });
        Assert.Equal("Country list", updated.Name);
        Assert.Equal(["FR"], (await Lists.GetAsync(countries.Id)).Items.Select(i => i.Name));

        var regions = await Lists.CreateAsync(NewList("Regions", countries.Id, "North"));
        // Filtering by ParentId returns only the child list, not the parent itself.
        var byParent = await Lists.GetListAsync(new GetListDefinitionListInput { ParentId = countries.Id });
        Assert.Equal(regions.Id, Assert.Single(byParent.Items).Id);
        // The text filter matches "Country list" but not "Regions".
        var byFilter = await Lists.GetListAsync(new GetListDefinitionListInput { Filter = "Country" });
        Assert.Equal(1, byFilter.TotalCount);
        Assert.Equal(countries.Id, byFilter.Items[0].Id);
        Assert.Equal(2, await CountAsync());

        // Deleting the parent leaves its child list in place, as the count of 1 shows.
        await Lists.DeleteAsync(countries.Id);
        await Assert.ThrowsAsync<EntityNotFoundException>(() => Lists.GetAsync(countries.Id));
        Assert.Equal(1, await CountAsync());
    }

    [Fact]
    public async Task Duplicate_list_or_item_names_are_refused_before_anything_is_stored()
    {
        await Lists.CreateAsync(NewList("Colors", null, "Red"));

        // A duplicate list name is refused with the code DynamicEntity:003, and the name is
        // carried in the exception's data.
        var duplicate = await Assert.ThrowsAsync<BusinessException>(() => Lists.CreateAsync(NewList("Colors")));
        Assert.Equal("DynamicEntity:003", duplicate.Code);
        Assert.Equal("Colors", duplicate.Data["Name"]);

        // Two items both named S make creation fail, and neither the list nor any of its items is
        // stored.
        await Assert.ThrowsAnyAsync<Exception>(() => Lists.CreateAsync(NewList("Sizes", null, "S", "S")));
        Assert.Null(await Lists.GetByNameAsync("Sizes"));
        Assert.Equal(1, await CountAsync());
    }

    [Fact]
    public async Task Each_call_is_refused_without_its_policy()
    {
        var list = await Lists.CreateAsync(NewList("Colors"));
        // The test changes this granted set inside the options object the application shares, and
        // it relies on the next call seeing the change.
        var granted = Get<IOptions<PermissionGrantOptions>>().Value.GrantedPolicies;
        var calls = new (string Policy, Func<Task> Call)[]
        {
            ("EvreVex.Vcp.DynamicEntity.ListDefinition", () => Lists.GetAsync(list.Id)),
            ("EvreVex.Vcp.DynamicEntity.ListDefinition", () => Lists.GetListAsync(new GetListDefinitionListInput())),
            ("EvreVex.Vcp.DynamicEntity.ListDefinition.Create", () => Lists.CreateAsync(NewList("Sizes"))),
            ("EvreVex.Vcp.DynamicEntity.ListDefinition.Update", () => Lists.UpdateAsync(list.Id, new UpdateListDefinitionDto { Name = "Hues" })),
            ("EvreVex.Vcp.DynamicEntity.ListDefinition.Delete", () => Lists.DeleteAsync(list.Id))
        };

        // Each policy is removed only for its own call and then restored, so the other calls still
        // pass; the plain ListDefinition policy guards both reads.
        foreach (var (policy, call) in calls)
        {
            granted.Remove(policy);
            await Assert.ThrowsAsync<AuthorizationException>(call);
            granted.Add(policy);
        }

        // The refused update and delete left the list in place with its name unchanged.
        Assert.Equal("Colors", (await Lists.GetAsync(list.Id)).Name);
    }
}
