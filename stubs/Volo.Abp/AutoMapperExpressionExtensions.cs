// Stand-in for the framework's Volo.Abp.AutoMapper extensions (no package of the framework is served).
using System.Linq.Expressions;
using AutoMapper;

namespace Volo.Abp.AutoMapper;

public static class AutoMapperExpressionExtensions
{
    public static IMappingExpression<TSource, TDestination> Ignore<TSource, TDestination, TMember>(
        this IMappingExpression<TSource, TDestination> mappingExpression,
        Expression<Func<TDestination, TMember>> destinationMember)
    {
        return mappingExpression.ForMember(destinationMember, options => options.Ignore());
    }
}
