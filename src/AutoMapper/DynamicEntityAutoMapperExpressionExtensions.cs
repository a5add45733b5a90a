/*
 * Tells an AutoMapper map to skip every property that IHasFieldsObject declares on its
 * destination, so the mapping neither sets nor replaces the field values held there.
 */
using AutoMapper;
using EvreVex.Galralin.DynamicEntity.DynamicEntities;

namespace EvreVex.Galralin.AutoMapper;

public static class DynamicEntityAutoMapperExpressionExtensions
{
    /// <summary>Leaves unmapped the destination members that come from <see cref="IHasFieldsObject"/>.</summary>
    public static IMappingExpression<TSource, TDestination> IgnoreIHasFieldsObjectProperties<TSource, TDestination>(
        this IMappingExpression<TSource, TDestination> mappingExpression)
        where TDestination : IHasFieldsObject
    {
        // GetProperties on an interface type lists only the properties that interface declares
        // itself, here ExtraProperties, and none from IHasFields.
        foreach (var property in typeof(IHasFieldsObject).GetProperties())
        {
            mappingExpression.ForMember(property.Name, options => options.Ignore());
        }

        return mappingExpression;
    }
}
