// Stand-in for the framework's Volo.Abp string and query extensions (no package of the framework is served).
using System.Linq.Expressions;

namespace Volo.Abp;

public static class AbpExtensions
{
    public static bool IsNullOrEmpty(this string? value) => string.IsNullOrEmpty(value);

    /// <summary>Filters the query by the predicate only when the condition holds.</summary>
    public static IQueryable<T> WhereIf<T>(this IQueryable<T> query, bool condition, Expression<Func<T, bool>> predicate)
    {
        return condition ? query.Where(predicate) : query;
    }
}
