/*
 * Holds a model's permission flags as read-only properties that only a constructor sets, so a set
 * is changed only by building another.
 */
namespace EvreVex.Galralin.DynamicEntity.ModelDefinitions;

/// <summary>
/// What signed-in and anonymous users may do with a model's entities. Nothing is allowed unless a
/// flag says so.
/// </summary>
public class PermissionSetValueObject
{
    public bool Get { get; }
    public bool GetList { get; }
    public bool Create { get; }
    public bool Update { get; }
    public bool Delete { get; }
    /// <summary>
    /// Manage has no anonymous counterpart.
    /// </summary>
    public bool Manage { get; }
    public bool AnonymousGet { get; }
    public bool AnonymousGetList { get; }
    public bool AnonymousCreate { get; }
    public bool AnonymousUpdate { get; }
    public bool AnonymousDelete { get; }

    /// <summary>
    /// Leaves every flag false; ModelDefinition starts with such a set, so a new model allows
    /// nothing.
    /// </summary>
    public PermissionSetValueObject()
    {
    }

    /// <summary>
    /// Eleven positional booleans in the order of the properties; naming the arguments keeps two of
    /// them from being swapped unnoticed.
    /// </summary>
    public PermissionSetValueObject(
        bool get,
        bool getList,
        bool create,
        bool update,
        bool delete,
        bool manage,
        bool anonymousGet,
        bool anonymousGetList,
        bool anonymousCreate,
        bool anonymousUpdate,
        bool anonymousDelete)
    {
        Get = get;
        GetList = getList;
        Create = create;
        Update = update;
        Delete = delete;
        Manage = manage;
        AnonymousGet = anonymousGet;
        AnonymousGetList = anonymousGetList;
        AnonymousCreate = anonymousCreate;
        AnonymousUpdate = anonymousUpdate;
        AnonymousDelete = anonymousDelete;
    }
}
