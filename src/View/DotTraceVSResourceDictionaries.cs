/*
 * Holds the identifier of the dotTrace VS default style dictionary, which
 * SnapshotToolWindowController attaches to every view model CreateVM builds.
 */
using JetBrains.Application;
using JetBrains.Common.Util.ViewModel;

namespace JetBrains.dotTrace.VS.Product.View
{
    public class DotTraceVSResourceDictionaries
    {
        // ReSharper disable InconsistentNaming
        public static readonly ResourceDictionaryId DefaultStyles = new ResourceDictionaryId("DotTraceVSDefaultStyles");
        // ReSharper restore InconsistentNaming
    }
}
