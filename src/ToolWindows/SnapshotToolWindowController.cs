/*
 * Base for tool windows that show content for the current snapshot. The constructor turns each
 * container pushed by the snapshot tracker's provider into a view model via CreateContextVM and
 * passes every result to SetContent for the controller's lifetime. A container with
 * viewport-dependent components gets a subclass-built view model with timeline and dotTrace VS
 * default styles attached; otherwise a processing view model or a placeholder is shown.
 */
using System;
using JetBrains.Annotations;
using JetBrains.Application.UI.ToolWindowManagement;
using JetBrains.Common.UI.WPF.AttachedResources;
using JetBrains.Common.Util;
using JetBrains.dotTrace.VS.Product.SolutionComponents.ToolWindows;
using JetBrains.dotTrace.VS.Product.View;
using JetBrains.dotTraceInstant.ViewModel.Interface;
using JetBrains.dotTraceInstant.ViewModel.SnapshotComponents.Timeline;
using JetBrains.DotTrace.ViewModel;
using JetBrains.Lifetimes;
using JetBrains.Application.Components;
using JetBrains.Common.Util.DataPipes;
using JetBrains.DotTrace.ViewModel._New;

namespace JetBrains.dotTrace.VS.Product.ToolWindows {
    public abstract class SnapshotToolWindowController : ToolWindowController {
        /// <summary>
        /// Subclasses build the window's view model from the threads and summary containers; the
        /// result must not be null, since resources are attached to it directly.
        /// </summary>
        [NotNull]
        protected abstract object CreateVM(
            IComponentContainer threadsContainer, IComponentContainer summaryContainer);

        protected SnapshotToolWindowController(
          [NotNull] Lifetime lifetime,
          [NotNull] ToolWindowDescriptor descriptor,
          [NotNull] ToolWindowControllerArgs args
        )
            : base(lifetime, descriptor, args)
        {
            if (descriptor == null)
                throw new ArgumentNullException("descriptor");
            if (args == null)
                throw new ArgumentNullException("args");

            var snapshotTracker = args.SnapshotTracker;
            // CreateContextVM receives a lifetime together with each container value.
            var data = snapshotTracker.Provider.TransformWithLifetime<IComponentContainer, object>(CreateContextVM);
            data.Subscribe(lifetime, SetContent, false);
        }

        private object CreateContextVM(Lifetime lifetime, IComponentContainer container) {
            // A null container shows the no-snapshot placeholder.
            if (container == null) return new NoSnapshotToolWindowVM();
            var containerVM = container.TryGetComponent<VsViewportDependentComponentContainer>();
            if (containerVM != null)
                return CreateVM(containerVM.ThreadsContainer, containerVM.SummaryContainer)
                    .AttachResources(TimelineResourceDictionaries.DefaultStyles)
                    .AttachResources(DotTraceVSResourceDictionaries.DefaultStyles);

            // Without viewport components, a processing view model component supplies the content
            // if present; otherwise the placeholder is shown.
            var processingVmComponent = container.TryGetComponent<IProcessingViewModelComponent>();

            return processingVmComponent != null ? processingVmComponent.ViewModel : new NoSnapshotToolWindowVM();
        }

    }
}
