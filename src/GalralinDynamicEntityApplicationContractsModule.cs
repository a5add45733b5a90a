using Ixtetor.Galralin.Modularity;

namespace EvreVex.Galralin.DynamicEntity;

public class GalralinDynamicEntityApplicationContractsModule : GalralinModule
{
}
