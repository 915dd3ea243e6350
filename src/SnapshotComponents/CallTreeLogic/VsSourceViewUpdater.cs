/*
 * Links the snapshot's selected function to code navigation in the IDE. On construction it resets
 * the source view to an invalid function, then subscribes to the selected-function stream for the
 * component lifetime. Each selection made while Ctrl and Alt are held is passed to the navigator.
 * Selections do nothing when no navigator was injected.
 */
using System.Runtime.InteropServices;
using JetBrains.Annotations;
using JetBrains.Common.Util.DataPipes;
using JetBrains.Common.Util.Metadata;
using JetBrains.DotTrace.DataStructures.Navigation;
using JetBrains.DotTrace.DataStructures.Snapshot;
using JetBrains.DotTrace.DataStructures.ViewModelSharedInterfaces;
using JetBrains.DotTrace.Features.SourceView;
using JetBrains.Lifetimes;
using JetBrains.DotTrace.DataStructures;

namespace JetBrains.dotTrace.VS.Product.SnapshotComponents.CallTreeLogic
{
	[SnapshotComponent]
	public class VsSourceViewUpdater
	{
		[CanBeNull] private readonly INavigateToCode myNavigateToCode;

		public VsSourceViewUpdater(
			Lifetime lifetime,
			[Optional, CanBeNull] INavigateToCode navigateToCode,
			ISourceViewFuidProvider fuidProvider,
			ISourceViewUpdater updater)
		{
			myNavigateToCode = navigateToCode;
			// The view is reset before subscribing, so it shows no function until the first
			// selection arrives.
			updater.Navigate(FunctionUIDm.Invalid);
			fuidProvider.Fuid.Subscribe(lifetime, SetFunction);
		}

		private void SetFunction(FunctionUIDm fuid)
		{
			if (myNavigateToCode == null)
				return;
			// Masking and then comparing requires both Alt and Ctrl to be down, while extra keys
			// such as Shift still pass; for example, Ctrl alone returns early.
			if ((System.Windows.Input.Keyboard.Modifiers & (System.Windows.Input.ModifierKeys.Alt | System.Windows.Input.ModifierKeys.Control)) != (System.Windows.Input.ModifierKeys.Alt | System.Windows.Input.ModifierKeys.Control))
				return;
			myNavigateToCode.NavigateToSingleMatchSilently(fuid);
		}
	}
}
