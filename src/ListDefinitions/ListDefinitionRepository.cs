using System;
using System.Linq;
using System.Threading.Tasks;
using Volo.Abp.Domain.Repositories;

namespace EvreVex.Galralin.DynamicEntity.ListDefinitions;

/// <summary>
/// Keeps the lists in memory for as long as the application runs. A list is stored with its
/// items, so includeDetails has nothing to leave out.
/// </summary>
public class ListDefinitionRepository : InMemoryRepository<ListDefinition, Guid>, IListDefinitionRepository
{
    public async Task<ListDefinition?> GetByNameAsync(string name, bool includeDetails = true)
    {
        return (await GetQueryableAsync()).FirstOrDefault(list => list.Name == name);
    }

    public async Task<ListItemDefinition?> GetItemByNameAsync(Guid listId, string name)
    {
        return (await GetQueryableAsync())
            .Where(list => list.Id == listId)
            .SelectMany(list => list.Items)
            .FirstOrDefault(item => item.Name == name);
    }
}
