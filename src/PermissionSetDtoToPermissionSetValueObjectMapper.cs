using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using EvreVex.Galralin.DynamicEntity.ModelDefinitions;
using EvreVex.Galralin.DynamicEntity.ModelDefinitions.Dtos;
using Volo.Abp.Mapperly;

namespace EvreVex.Galralin.DynamicEntity;

public class PermissionSetDtoToPermissionSetValueObjectMapper :MapperBase<PermissionSetDto,
    PermissionSetValueObject>
{
    [GeneratedCode("Riok.Mapperly", "4.3.1.0")]
    [return: NotNullIfNotNull("source")]
    public override PermissionSetValueObject? Map(PermissionSetDto? source)
    {
        if (source == null) return default;
        var permissionSetValueObject = new PermissionSetValueObject(source.Get, source.GetList, source.Create, source.Update, source.Delete, source.Manage, source.AnonymousGet, source.AnonymousGetList, source.AnonymousCreate, source.AnonymousUpdate, source.AnonymousDelete);
        return permissionSetValueObject;
    }

    [GeneratedCode("Riok.Mapperly", "4.3.1.0")]
    public override void Map(PermissionSetDto source, PermissionSetValueObject destination)
    {
    }
}
