/*
 * Checkable toolbar action that toggles whether the snapshot list shows only snapshots of the
 * current solution, by reading and flipping a property held by the solution settings provider.
 */
using JetBrains.Application.DataContext;
using JetBrains.Application.UI.Actions;
using JetBrains.Application.UI.ActionsRevised.Menu;
using JetBrains.DotTrace.DataStructures;
using JetBrains.DotTrace.DataStructures.resources.DotTraceCore.ThemedIcons;
using JetBrains.DotTrace.Ide.Core.Common.Interfaces;

namespace JetBrains.dotTrace.VS.Product.Actions.SnapshotBrowserBar
{
  [Action("DotTraceVSFilterBySolution", "Show snapshots only for the current solution", Id = 80401, Icon = typeof(DotTraceCoreThemedIcons.Solution))]
  public class FilterBySolution : ICheckableAction
  {
    public bool Update(IDataContext context, CheckedActionPresentation presentation)
    {
      var solutionSettingsProvider = context.TryGetDotTraceComponent<IIdeIntegrationSolutionSettingsProvider>();
      // Without the provider there is no filter state to show, so Update reports the action as
      // unavailable.
      if (solutionSettingsProvider == null)
        return false;
      presentation.Checked = solutionSettingsProvider.FilterSnapshotsBySolution.Value;
      return true;
    }

    public void Execute(IDataContext context)
    {
      // Uses the non-Try getter, so Execute relies on the provider being present as Update found
      // it.
      var controller = context.GetDotTraceComponent<IIdeIntegrationSolutionSettingsProvider>().FilterSnapshotsBySolution;
      // Writing back the inverted value toggles the filter, and the next Update shows it as the
      // check mark.
      controller.Value = !controller.Value;
    }
  }
}
