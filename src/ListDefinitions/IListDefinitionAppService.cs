/*
 * Declares the list operations: create, read, update and delete by id, a filtered listing, and
 * lookups of a list by its name and of an item by name within one list.
 */
using System;
using System.Threading.Tasks;
using Volo.Abp.Application.Dtos;
using EvreVex.Galralin.DynamicEntity.ListDefinitions.Dtos;

namespace EvreVex.Galralin.DynamicEntity.ListDefinitions;

public interface IListDefinitionAppService
{
    Task<ListDefinitionDto> GetAsync(Guid id);

    /// <summary>
    /// The input can narrow the lists by parent and by text in the name.
    /// </summary>
    Task<PagedResultDto<ListDefinitionDto>> GetListAsync(GetListDefinitionListInput input);

    Task<ListDefinitionDto> CreateAsync(CreateListDefinitionDto input);

    Task<ListDefinitionDto> UpdateAsync(Guid id, UpdateListDefinitionDto input);

    Task DeleteAsync(Guid id);

    Task<ListDefinitionDto> GetByNameAsync(string name);

    Task<ListItemDefinitionDto> GetItemByNameAsync(Guid id, string name);
}
