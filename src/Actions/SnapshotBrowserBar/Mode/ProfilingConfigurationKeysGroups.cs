/*
 * Builds the profiling-mode menu from four selector actions, one per configuration key, and group
 * actions that start profiling with the key that is currently active. The key selector's
 * ActiveType is the state they share: each selector writes it through SetActiveKey, and the groups
 * and ProfileCurrentConfiguration read it to fill in their caption, description and icon. The two
 * group variants differ only in whether a caption is shown. ProfileConfigurationItems is inserted
 * first into both groups and lists the four selectors as its constructor parameters.
 */
using JetBrains.Application.DataContext;
using JetBrains.Application.UI.Actions;
using JetBrains.Application.UI.ActionSystem.ActionsRevised.Menu;
using JetBrains.Application.UI.ActionsRevised.Menu;
using JetBrains.Application.UI.Icons.CommonThemedIcons;
using JetBrains.DataFlow;
using JetBrains.DotTrace.DataStructures;
using JetBrains.DotTrace.DataStructures.resources.Controller.ThemedIcons;
using JetBrains.DotTrace.Ide.Core.Common.Icons;
using JetBrains.dotTraceInstant.ViewModel.Interface;
using JetBrains.ProjectModel.Features.RunConfig;
using JetBrains.UI.Icons;
using JetBrains.dotTrace.VS.Product.Actions.Helpers;

namespace JetBrains.dotTrace.VS.Product.Actions.SnapshotBrowserBar.Mode
{
  public abstract class ProfilingConfigurationKeysGroupBase : ProfileConfigurationBase, ICheckableAction
  {
    /// <summary>
    /// True shows the active mode's name beside the icon, and false leaves an icon-only button.
    /// </summary>
    protected abstract bool IsCaptionNeeded { get; }

    /// <summary>
    /// When the build is skipped, the no-build icon is used, and otherwise the normal execute icon.
    /// </summary>
    private static IconId GetIcon(bool isRunWithoutBuild)
    {
      if (!isRunWithoutBuild)
        return CommonThemedIcons.DotTraceExecute.Id;
      else
        return DotTraceThemedIcons.DotTraceNoBuild.Id;
    }

    /// <summary>
    /// Sets the base class's configurator switch to false for both group variants.
    /// </summary>
    protected override bool ExecuteWithConfigurator => false;

    public bool Update(IDataContext context, CheckedActionPresentation presentation)
    {
      // Without the key selector there is no active mode to describe, so the group reports itself
      // unavailable.
      var keySelector = context.TryGetDotTraceComponent<IProfilingConfigurationKeySelector>();
      if (keySelector == null)
        return false;

      var runConfigManager = context.TryGetDotTraceComponent<IRunConfigManager>();
      // A missing run-config manager counts as not skipping the build, which gives the execute
      // icon.
      var skipBuild = runConfigManager != null && runConfigManager.SkipBuildByPrimary.Value;
      // The active key is read once, so the description and caption below describe the same mode.
      var activeType = keySelector.ActiveType.GetValue();

      presentation.Description = activeType.GetDescriptionForStartProfiling();
      presentation.Image = GetIcon(skipBuild);

      if (IsCaptionNeeded)
      {
        presentation.Text = activeType.GetText();
        presentation.DisplayStyle = ActionPresentation.DisplayStyles.ImageAndText;
      }
      else
      {
        // Clearing the text leaves only the image and description, which is the layout of the
        // build-and-run variant.
        presentation.Text = null;
      }

      return true;
    }

    public void Execute(IDataContext context)
    {
      // Calls the base Execute with a no-op delegate as the next handler, so nothing runs after
      // it.
      base.Execute(context, () => { });
    }

    /// <summary>
    /// This override reports availability unconditionally, and the checkable Update above fills the
    /// presentation.
    /// </summary>
    protected override bool PerformUpdate(IDataContext context, ActionPresentation presentation, DelegateUpdate nextUpdate)
    {
      return true;
    }
  }

  [ActionGroup(ActionGroupInsertStyles.Embedded, Id = 7439)]
  public class ProfilingConfigurationKeysGroup : ProfilingConfigurationKeysGroupBase
  {
    protected override bool IsCaptionNeeded => true;
  }

  /// <summary>
  /// Icon-only variant, which ProfileInBuildAndRunGroup places in the build-and-run menu.
  /// </summary>
  [ActionGroup(ActionGroupInsertStyles.Embedded, Id = 8050)]
  public class ProfilingConfigurationKeysGroupForBuildAndRun : ProfilingConfigurationKeysGroupBase
  {
    protected override bool IsCaptionNeeded => false;
  }

  [ActionGroup(ActionGroupInsertStyles.None)]
  public class ProfileConfigurationItems : IAction
    , IInsertFirst<ProfilingConfigurationKeysGroup>, IInsertFirst<ProfilingConfigurationKeysGroupForBuildAndRun>
  {
    /// <summary>
    /// The parameters name this group's items in order: timeline, sampling, tracing and
    /// line-by-line. The body is empty.
    /// </summary>
    public ProfileConfigurationItems(
      SelectTimelineProfilingConfigurationKey timeline,
      SelectSamplingProfilingConfigurationKey sampling,
      SelectTracingProfilingConfigurationKey tracing,
      SelectLineByLineProfilingConfigurationKey line)
    {
    }
  }

  [Action("Line-by-line", Id = 80455)]
  public class SelectLineByLineProfilingConfigurationKey : SelectProfilingConfigurationKeyBase
  {
    public SelectLineByLineProfilingConfigurationKey() : base(ProfilingConfigurationKey.LineByLine)
    {
    }
  }

  public abstract class SelectProfilingConfigurationKeyBase : ProfileConfigurationBase
  {
    /// <summary>
    /// The mode this item selects, fixed by each subclass's constructor.
    /// </summary>
    private readonly ProfilingConfigurationKey myConfigurationKey;

    protected SelectProfilingConfigurationKeyBase(ProfilingConfigurationKey configurationKey)
    {
      myConfigurationKey = configurationKey;
    }

    protected override bool PerformUpdate(IDataContext context, ActionPresentation presentation, DelegateUpdate nextUpdate)
    {
      var activeProfilingConfigKeySelector = context.TryGetDotTraceComponent<IProfilingConfigurationKeySelector>();
      if (activeProfilingConfigKeySelector == null)
        return false;

      presentation.Text = myConfigurationKey.GetText();
      // Example: with Sampling active, the Sampling item gets " (active)" appended to its text,
      // and the other three keep their plain text.
      if (activeProfilingConfigKeySelector.ActiveType.GetValue() == myConfigurationKey)
      {
        presentation.Text += " (active)";
      }

      presentation.Description = myConfigurationKey.GetDescriptionForStartProfiling();
      return true;
    }

    protected override bool ExecuteWithConfigurator => false;

    protected override void PerformExecute(IDataContext context, DelegateExecute nextExecute)
    {
      var activeProfilingConfigKeySelector = context.TryGetDotTraceComponent<IProfilingConfigurationKeySelector>();
      // Without a selector the action does nothing, and the base PerformExecute is not called
      // either.
      if (activeProfilingConfigKeySelector == null)
        return;

      // The key is set before the base PerformExecute runs, so the base sees the newly selected
      // mode.
      activeProfilingConfigKeySelector.SetActiveKey(myConfigurationKey);

      base.PerformExecute(context, nextExecute);
    }
  }

  [Action("Sampling", Id = 80452)]
  public class SelectSamplingProfilingConfigurationKey : SelectProfilingConfigurationKeyBase
  {
    public SelectSamplingProfilingConfigurationKey() : base(ProfilingConfigurationKey.Sampling)
    {
    }
  }

  [Action("Timeline", Id = 80451)]
  public class SelectTimelineProfilingConfigurationKey : SelectProfilingConfigurationKeyBase
  {
    public SelectTimelineProfilingConfigurationKey() : base(ProfilingConfigurationKey.Timeline)
    {
    }
  }

  [Action("Tracing", Id = 80454)]
  public class SelectTracingProfilingConfigurationKey : SelectProfilingConfigurationKeyBase
  {
    public SelectTracingProfilingConfigurationKey() : base(ProfilingConfigurationKey.Tracing)
    {
    }
  }

  /// <summary>
  /// Empty caption in the attribute, because PerformUpdate fills the text from whichever key is
  /// active.
  /// </summary>
  [Action("", Id = 80453, Icon = typeof(ControllerThemedIcons.DotInstantRun))]
  public class ProfileCurrentConfiguration : ProfileConfigurationBase
  {
    protected override bool PerformUpdate(IDataContext context, ActionPresentation presentation, DelegateUpdate nextUpdate)
    {
      var activeProfilingConfigKeySelector = context.TryGetDotTraceComponent<IProfilingConfigurationKeySelector>();
      if (activeProfilingConfigKeySelector == null)
        return false;

      var activeProfilingConfigKey = activeProfilingConfigKeySelector.ActiveType.GetValue();
      presentation.Text = activeProfilingConfigKey.GetText();
      presentation.Description = activeProfilingConfigKey.GetDescriptionForStartProfiling();
      return true;
    }

    protected override bool ExecuteWithConfigurator => false;
  }
}
