/*
 * Serves list definitions through ABP's standard CRUD service, with each operation guarded by a
 * permission policy name, and adds lookups by name for a definition and for one of its items.
 * Listing narrows the base query by an optional parent id and a name substring. Creating first
 * rejects a name that another definition already uses. Updating loads the definition by id and
 * clears its items before the base update runs.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Volo.Abp;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;
using EvreVex.Galralin.DynamicEntity.ListDefinitions.Dtos;

namespace EvreVex.Galralin.DynamicEntity.ListDefinitions;

public class ListDefinitionAppService : CrudAppService<ListDefinition, ListDefinitionDto, Guid, GetListDefinitionListInput, CreateListDefinitionDto, UpdateListDefinitionDto>, IListDefinitionAppService
{
    private readonly IListDefinitionRepository _repository;
    
    /// <summary>
    /// Single reads and paged lists share one policy, while create, update and delete each require
    /// their own suffixed policy.
    /// </summary>
    protected override string GetPolicyName { get; set; } = "EvreVex.Vcp.DynamicEntity.ListDefinition";
    protected override string GetListPolicyName { get; set; } = "EvreVex.Vcp.DynamicEntity.ListDefinition";
    protected override string CreatePolicyName { get; set; } = "EvreVex.Vcp.DynamicEntity.ListDefinition.Create";
    protected override string UpdatePolicyName { get; set; } = "EvreVex.Vcp.DynamicEntity.ListDefinition.Update";
    protected override string DeletePolicyName { get; set; } = "EvreVex.Vcp.DynamicEntity.ListDefinition.Delete";
    
    public ListDefinitionAppService(IListDefinitionRepository repository) : base(repository)
    {
        _repository = repository;
    }

    public override Task<PagedResultDto<ListDefinitionDto>> GetListAsync(GetListDefinitionListInput input)
    {
        return base.GetListAsync(input);
    }

    protected override async Task<IQueryable<ListDefinition>> CreateFilteredQueryAsync(GetListDefinitionListInput input)
    {
        // WhereIf adds a predicate only when its condition holds, so a null ParentId or an empty
        // Filter leaves the base query unchanged; a Filter of "ord" keeps only names containing
        // "ord".
        return (await base.CreateFilteredQueryAsync(input))
            .WhereIf(input.ParentId.HasValue, list => list.ParentId == input.ParentId.Value)
            .WhereIf(!input.Filter.IsNullOrEmpty(), list => list.Name.Contains(input.Filter!));
    }

    public async Task<ListDefinitionDto> GetByNameAsync(string name)
    {
        var definition = await _repository.GetByNameAsync(name);
        
        return await MapToGetOutputDtoAsync(definition);
    }
    
    public async Task<ListItemDefinitionDto> GetItemByNameAsync(Guid id, string name)
    {
        var definition = await _repository.GetItemByNameAsync(id, name);
        
        // The item is not the service's entity type, so it is mapped with ObjectMapper instead of
        // the entity's output mapping.
        return ObjectMapper.Map<ListItemDefinition, ListItemDefinitionDto>(definition);
    }

    public override async Task<ListDefinitionDto> CreateAsync(CreateListDefinitionDto input)
    {
        // The duplicate check runs before the base create, so a taken name throws and nothing is
        // inserted.
        await CheckDuplicateName(input);
        return await base.CreateAsync(input);
    }

    public override async Task<ListDefinitionDto> UpdateAsync(Guid id, UpdateListDefinitionDto input)
    {
        var list = await _repository.GetAsync(id);
        list.Items.Clear();
        return await base.UpdateAsync(id, input);
    }

    private async Task CheckDuplicateName(CreateListDefinitionDto input, Guid? id = null)
    {
        var existing = await _repository.GetByNameAsync(input.Name, false);
        
        // CreateAsync passes no id, so any match throws; when an id is passed, a match with that
        // same Id is allowed.
        if (existing is not null && (id is null || existing.Id != id.Value))
            throw new BusinessException("DynamicEntity:003").WithData("Name", input.Name);
    }
}
