/*
 * AutoMapper value converter that turns a model definition into its field DTOs, ordered by each
 * field entry's Order.
 */
using AutoMapper;
using System.Collections.Generic;
using System.Linq;
using EvreVex.Galralin.DynamicEntity.FieldDefinitions.Dtos;
using EvreVex.Galralin.DynamicEntity.ModelDefinitions;

namespace EvreVex.Galralin.DynamicEntity
{
    public class FieldsConverter : IValueConverter<ModelDefinition, IEnumerable<FieldDefinitionDto>>
    {
        public IEnumerable<FieldDefinitionDto> Convert(ModelDefinition sourceMember, ResolutionContext context)
        {
            if (sourceMember == null)
            {
                // A null model yields an empty list rather than null.
                return new List<FieldDefinitionDto>();
            }

            // Entries are sorted before each linked FieldDefinition is mapped through the
            // context's mapper, so Orders 3, 1, 2 give fields in order 1, 2, 3.
            return sourceMember.Fields.OrderBy(mf => mf.Order)
                .Select(mf => context.Mapper.Map<FieldDefinitionDto>(mf.FieldDefinition))
                .ToList();
        }
    }
}
