// Stand-in for the framework's Ixtetor.Galralin application layer module and service base (no package
// of the framework is served).
using Ixtetor.Galralin.Modularity;

namespace Ixtetor.Galralin.Application
{
    public class GalralinDddApplicationModule : GalralinModule
    {
    }
}

namespace Ixtetor.Galralin.Application.Services
{
    public abstract class ApplicationService : Verto.Vcp.Application.Services.ApplicationService
    {
    }
}
