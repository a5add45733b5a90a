/*
 * Serves create, update and read requests for model-definition entities, adding a list of field
 * definitions to each returned DTO. Create starts from an entity built by the manager, while
 * update loads the stored entity; both map the input onto it, run the feature check, persist, then
 * build the output. The output step asks the manager for fields, lets subclasses append more, then
 * expands placeholders in each field's Url against the entity.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using Volo.Abp;
using Volo.Abp.Application.Services;
using Volo.Abp.Domain.Repositories;
using Microsoft.AspNetCore.Authorization;
using EvreVex.Galralin.DynamicEntity.ModelDefinitions.Dtos;

namespace EvreVex.Galralin.DynamicEntity.ModelDefinitions;

public abstract class ModelDefinitionEntityAppService<TEntity, TGetOutputDto, TGetListOutputDto, TKey,
        TGetListInput, TCreateInput, TUpdateInput>
    : CrudAppService<TEntity, TGetOutputDto, TGetListOutputDto, TKey, TGetListInput, TCreateInput, TUpdateInput>,
        IModelDefinitionEntityAppService<TGetOutputDto, TGetListOutputDto,
            TKey, TGetListInput, TCreateInput, TUpdateInput>
    where TEntity : class, IModelDefinitionEntity<TKey>
    where TGetOutputDto : IModelDefinitionGetOutputDto<TKey>
    where TGetListOutputDto : IModelDefinitionEntityDto<TKey>
    where TCreateInput : IModelDefinitionEntityCreateInput
    where TUpdateInput : IModelDefinitionEntityUpdateInput
{
    /// <summary>
    /// Shared by create (initial entity) and output building (field list).
    /// </summary>
    protected ModelDefinitionEntityManager<TEntity, TKey> Manager { get; }

    protected ModelDefinitionEntityAppService(
        IRepository<TEntity, TKey> repository,
        ModelDefinitionEntityManager<TEntity, TKey> manager
    ) : base(repository)
    {
        Manager = manager;
    }

    public override async Task<TGetOutputDto> CreateAsync(TCreateInput input)
    {
        var entity = await Manager.CreateInitialEntityAsync();
        await MapToEntityAsync(input, entity);
        // Runs after mapping but before InsertAsync, so the insert only happens once this check
        // returns.
        await MustConfigureGlobalFeatureAsync<TEntity, TKey>(Policies.CrudPolicy.Create);
        await Repository.InsertAsync(entity);
        return await MapToGetOutputDtoAsync(entity);
    }

    public override async Task<TGetOutputDto> UpdateAsync(TKey id, TUpdateInput input)
    {
        // Unlike create, the entity comes from the repository, so input is mapped over its current
        // values.
        var entity = await GetEntityByIdAsync(id);
        await MapToEntityAsync(input, entity);
        await MustConfigureGlobalFeatureAsync<TEntity, TKey>(Policies.CrudPolicy.Edit);
        await Repository.UpdateAsync(entity);
        return await MapToGetOutputDtoAsync(entity);
    }

    protected virtual Task MapToEntityAsync(TCreateInput createInput, TEntity entity)
    {
        MapToEntity(createInput, entity);
        return Task.CompletedTask;
    }

    protected virtual void MapToEntity(TCreateInput createInput, TEntity entity)
    {
        ObjectMapper.Map(createInput, entity);
    }

    protected override async Task<TGetOutputDto> MapToGetOutputDtoAsync(TEntity entity)
    {
        var output = await base.MapToGetOutputDtoAsync(entity);
        // Fields are filled after base mapping, so any Fields value set by the object mapper is
        // replaced.
        output.Fields = await GetFieldsAsync(entity);
        return output;
    }

    protected virtual async Task<List<ModelFieldDefinition>> GetFieldsAsync(TEntity entity)
    {
        // A null result from the manager becomes an empty list, so later steps never see null.
        var fieldList = (await Manager.GetFieldsAsync(entity))?.ToList() ?? new List<ModelFieldDefinition>();
        await AddOtherFieldsAsync(entity, fieldList);
        // Formatting runs after AddOtherFieldsAsync, so fields added by subclasses get their Url
        // expanded too.
        FormatFields(entity, fieldList);
        return fieldList;
    }


    private void FormatFields(TEntity entity, List<ModelFieldDefinition> fieldList)
    {
        foreach (var field in fieldList)
        {
            FormatField(field, entity);
        }
    }

    protected virtual void FormatField(ModelFieldDefinition field, TEntity entity)
    {
        field.Url = FormatString(field.Url, entity);
    }

    protected virtual string FormatString(string str, TEntity entity)
    {
        // Null or blank Urls are returned unchanged without calling the formatter.
        if (str.IsNullOrWhiteSpace()) return str;
        try
        {
            // Placeholders read entity members, e.g. "/items/{Id}" with Id 5 becomes "/items/5".
            return SmartFormat.Smart.Format(str, entity);
        }
        catch (Exception ex)
        {
            // A bad template only logs a warning; the raw string is kept so output building still
            // completes.
            Logger.LogWarning(ex, "Error while FormatString");
            return str;
        }
    }

    /// <summary>
    /// Hook for subclasses; the default adds nothing.
    /// </summary>
    protected virtual Task AddOtherFieldsAsync(TEntity entity, List<ModelFieldDefinition> fields)
    {
        return Task.CompletedTask;
    }
}
