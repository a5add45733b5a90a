// Stand-in for the framework's Volo.Abp.Application.Services CRUD service (no package of the framework
// is served). Each operation checks its policy, when one is set, before it runs.
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Authorization;
using Volo.Abp.Domain.Entities;
using Volo.Abp.Domain.Repositories;

namespace Volo.Abp.Application.Services;

public abstract class CrudAppService<TEntity, TEntityDto, TKey, TGetListInput, TCreateInput, TUpdateInput>
    : ApplicationService
    where TEntity : Entity<TKey>
{
    protected IRepository<TEntity, TKey> Repository { get; }

    protected virtual string? GetPolicyName { get; set; }
    protected virtual string? GetListPolicyName { get; set; }
    protected virtual string? CreatePolicyName { get; set; }
    protected virtual string? UpdatePolicyName { get; set; }
    protected virtual string? DeletePolicyName { get; set; }

    protected CrudAppService(IRepository<TEntity, TKey> repository)
    {
        Repository = repository;
    }

    public virtual async Task<TEntityDto> GetAsync(TKey id)
    {
        CheckPolicy(GetPolicyName);
        return await MapToGetOutputDtoAsync(await GetEntityByIdAsync(id));
    }

    /// <summary>
    /// The framework's CRUD service also sorts and pages the query when the input asks for it; this
    /// stub returns every filtered entity, so the total count equals the number of items.
    /// </summary>
    public virtual async Task<PagedResultDto<TEntityDto>> GetListAsync(TGetListInput input)
    {
        CheckPolicy(GetListPolicyName);
        var entities = (await CreateFilteredQueryAsync(input)).ToList();
        return new PagedResultDto<TEntityDto>(
            entities.Count,
            entities.Select(ObjectMapper.Map<TEntity, TEntityDto>).ToList());
    }

    public virtual async Task<TEntityDto> CreateAsync(TCreateInput input)
    {
        CheckPolicy(CreatePolicyName);
        var entity = ObjectMapper.Map<TCreateInput, TEntity>(input);
        if (entity.Id is Guid id && id == Guid.Empty)
        {
            entity.Id = (TKey)(object)Guid.NewGuid();
        }

        await Repository.InsertAsync(entity);
        return await MapToGetOutputDtoAsync(entity);
    }

    public virtual async Task<TEntityDto> UpdateAsync(TKey id, TUpdateInput input)
    {
        CheckPolicy(UpdatePolicyName);
        var entity = await GetEntityByIdAsync(id);
        ObjectMapper.Map(input, entity);
        await Repository.UpdateAsync(entity);
        return await MapToGetOutputDtoAsync(entity);
    }

    public virtual async Task DeleteAsync(TKey id)
    {
        CheckPolicy(DeletePolicyName);
        await Repository.DeleteAsync(id);
    }

    protected virtual async Task<IQueryable<TEntity>> CreateFilteredQueryAsync(TGetListInput input)
    {
        return await Repository.GetQueryableAsync();
    }

    protected virtual Task<TEntity> GetEntityByIdAsync(TKey id)
    {
        return Repository.GetAsync(id);
    }

    protected virtual Task<TEntityDto> MapToGetOutputDtoAsync(TEntity entity)
    {
        return Task.FromResult(ObjectMapper.Map<TEntity, TEntityDto>(entity));
    }

    private void CheckPolicy(string? policyName)
    {
        var granted = ServiceProvider.GetRequiredService<IOptions<PermissionGrantOptions>>().Value.GrantedPolicies;
        if (!string.IsNullOrEmpty(policyName) && !granted.Contains(policyName))
        {
            throw new AuthorizationException(policyName);
        }
    }
}
