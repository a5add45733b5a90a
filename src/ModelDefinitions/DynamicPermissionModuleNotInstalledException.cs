using Volo.Abp;

namespace EvreVex.Galralin.DynamicEntity.ModelDefinitions;

/// <summary>
/// Exception thrown when Dynamic Permission Module is not installed but required for the requested operation
/// </summary>
public class DynamicPermissionModuleNotInstalledException : BusinessException
{
    /// <summary>
    /// Default constructor with standard error code and message
    /// </summary>
    public DynamicPermissionModuleNotInstalledException() 
        : base(
            "EvreVex.Vcp.DynamicEntity:DynamicPermissionModuleNotInstalledException",
            null,
            null,
            null,
            Microsoft.Extensions.Logging.LogLevel.Warning)
    {
    }
}
