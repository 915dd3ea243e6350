/*
 * Holds one solution-wide flag choosing configurator or immediate profiling launch.
 */
using JetBrains.ProjectModel;

namespace JetBrains.dotTrace.VS.Product.SolutionComponents.Actions
{
    [SolutionComponent]
    public class StartProfilingSwitcher
    {
        public bool WithConfigurator { get; set; }
    }
}
