using System;
using System.Threading.Tasks;
using Volo.Abp.Domain.Repositories;

namespace EvreVex.Galralin.DynamicEntity.ListDefinitions;

public interface IListDefinitionRepository : IRepository<ListDefinition, Guid>
{
    /// <summary>The list of that name, or null when there is none.</summary>
    Task<ListDefinition?> GetByNameAsync(string name, bool includeDetails = true);

    /// <summary>The item of that name in the list, or null when there is none.</summary>
    Task<ListItemDefinition?> GetItemByNameAsync(Guid listId, string name);
}
