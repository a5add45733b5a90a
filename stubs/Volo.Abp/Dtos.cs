// Stand-in for the framework's Volo.Abp.Application.Dtos (no package of the framework is served).
namespace Volo.Abp.Application.Dtos;

public class EntityDto<TKey>
{
    public TKey Id { get; set; } = default!;
}

public class ExtensibleFullAuditedEntityDto<TKey> : EntityDto<TKey>
{
    public bool IsDeleted { get; set; }
    public Guid? DeleterId { get; set; }
    public DateTime? DeletionTime { get; set; }
    public DateTime? LastModificationTime { get; set; }
    public Guid? LastModifierId { get; set; }
    public DateTime CreationTime { get; set; }
    public Guid? CreatorId { get; set; }
    public Dictionary<string, object?> ExtraProperties { get; } = new();
}

public class PagedResultDto<T>
{
    /// <summary>
    /// Get-only, with no parameterless constructor; the framework's PagedResultDto has setters and
    /// one.
    /// </summary>
    public long TotalCount { get; }

    public IReadOnlyList<T> Items { get; }

    public PagedResultDto(long totalCount, IReadOnlyList<T> items)
    {
        TotalCount = totalCount;
        Items = items;
    }
}
