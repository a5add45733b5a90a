namespace EvreVex.Galralin.DynamicEntity.Localization;

/// <summary>Names the localized texts of this module.</summary>
public class DynamicEntityResource
{
}
