// Stand-in for the framework's Volo.Abp.Domain.Repositories: the module's data lives in memory,
// as long as the application that holds the repository (no package of the framework is served).
using System.Collections.Concurrent;
using Volo.Abp.Domain.Entities;

namespace Volo.Abp.Domain.Repositories;

public interface IRepository<TEntity, TKey>
    where TEntity : Entity<TKey>
{
    /// <summary>Returns the entity, or throws <see cref="EntityNotFoundException"/>.</summary>
    Task<TEntity> GetAsync(TKey id);

    Task<IQueryable<TEntity>> GetQueryableAsync();

    Task<TEntity> InsertAsync(TEntity entity);

    Task<TEntity> UpdateAsync(TEntity entity);

    Task DeleteAsync(TKey id);
}

/// <summary>
/// Keeps the entities themselves: what is loaded is the stored instance, so a change made to a
/// loaded entity is the one that is saved.
/// </summary>
public class InMemoryRepository<TEntity, TKey> : IRepository<TEntity, TKey>
    where TEntity : Entity<TKey>
    where TKey : notnull
{
    private readonly ConcurrentDictionary<TKey, TEntity> _entities = new();

    public virtual Task<TEntity> GetAsync(TKey id)
    {
        return _entities.TryGetValue(id, out var entity)
            ? Task.FromResult(entity)
            : throw new EntityNotFoundException(typeof(TEntity), id);
    }

    public virtual Task<IQueryable<TEntity>> GetQueryableAsync()
    {
        return Task.FromResult(_entities.Values.AsQueryable());
    }

    public virtual Task<TEntity> InsertAsync(TEntity entity)
    {
        if (!_entities.TryAdd(entity.Id, entity))
        {
            throw new InvalidOperationException($"{typeof(TEntity).Name} with id {entity.Id} is already stored.");
        }

        return Task.FromResult(entity);
    }

    public virtual Task<TEntity> UpdateAsync(TEntity entity)
    {
        _entities[entity.Id] = entity;
        return Task.FromResult(entity);
    }

    public virtual Task DeleteAsync(TKey id)
    {
        _entities.TryRemove(id, out _);
        return Task.CompletedTask;
    }
}
