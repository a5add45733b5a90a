// Stand-in for the framework's Volo.Abp.Domain.Entities (no package of the framework is served).
namespace Volo.Abp.Domain.Entities
{
    public abstract class Entity<TKey>
    {
        /// <summary>
        /// The setter is public here; the framework's Entity keeps the Id setter protected.
        /// </summary>
        public TKey Id { get; set; } = default!;
    }

    public abstract class AggregateRoot<TKey> : Entity<TKey>
    {
        public Dictionary<string, object?> ExtraProperties { get; } = new();
    }

    public class EntityNotFoundException : Exception
    {
        public EntityNotFoundException(Type entityType, object? id)
            : base($"{entityType.Name} with id {id} was not found.")
        {
        }
    }
}

namespace Volo.Abp.Domain.Entities.Auditing
{
    public abstract class FullAuditedAggregateRoot<TKey> : AggregateRoot<TKey>
    {
        public bool IsDeleted { get; set; }
        public Guid? DeleterId { get; set; }
        public DateTime? DeletionTime { get; set; }
        public DateTime? LastModificationTime { get; set; }
        public Guid? LastModifierId { get; set; }
        public DateTime CreationTime { get; set; }
        public Guid? CreatorId { get; set; }
    }
}
