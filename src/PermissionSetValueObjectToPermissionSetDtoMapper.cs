using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using EvreVex.Galralin.DynamicEntity.ModelDefinitions;
using EvreVex.Galralin.DynamicEntity.ModelDefinitions.Dtos;
using Volo.Abp.Mapperly;

namespace EvreVex.Galralin.DynamicEntity;

public class PermissionSetValueObjectToPermissionSetDtoMapper :MapperBase<PermissionSetValueObject,
    PermissionSetDto>
{
    [GeneratedCode("Riok.Mapperly", "4.3.1.0")]
    [return: NotNullIfNotNull("source")]
    public override PermissionSetDto? Map(PermissionSetValueObject? source)
    {
        if (source == null) return default;
        var permissionSetDto = new PermissionSetDto { Get = source.Get, GetList = source.GetList, Create = source.Create, Update = source.Update, Delete = source.Delete, Manage = source.Manage, AnonymousGet = source.AnonymousGet, AnonymousGetList = source.AnonymousGetList, AnonymousCreate = source.AnonymousCreate, AnonymousUpdate = source.AnonymousUpdate, AnonymousDelete = source.AnonymousDelete };
        return permissionSetDto;
    }

    [GeneratedCode("Riok.Mapperly", "4.3.1.0")]
    public override void Map(PermissionSetValueObject source, PermissionSetDto destination)
    {
        if (source == null || destination == null) return;
        destination.Get = source.Get;
        destination.GetList = source.GetList;
        destination.Create = source.Create;
        destination.Update = source.Update;
        destination.Delete = source.Delete;
        destination.Manage = source.Manage;
        destination.AnonymousGet = source.AnonymousGet;
        destination.AnonymousGetList = source.AnonymousGetList;
        destination.AnonymousCreate = source.AnonymousCreate;
        destination.AnonymousUpdate = source.AnonymousUpdate;
        destination.AnonymousDelete = source.AnonymousDelete;
    }
}
