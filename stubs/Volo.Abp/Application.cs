// Stand-in for the framework's Volo.Abp application layer module (no package of the framework is served).
using Volo.Abp.Modularity;

namespace Volo.Abp.Application;

public class AbpDddApplicationModule : AbpModule
{
}
