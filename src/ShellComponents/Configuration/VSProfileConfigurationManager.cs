using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.DataFlow;
using JetBrains.DotTrace.Ide.Core.Common.Interfaces;
using JetBrains.Profiler.Configuration;
using JetBrains.Profiler.Windows.Info;
using JetBrains.Util;

namespace JetBrains.dotTrace.VS.Product.ShellComponents.Configuration
{
  /// <summary>
  /// Keeps one stored profiling configuration per source; builds the configuration a session runs
  /// from it and lets the user edit it in the configuration editor.
  /// </summary>
  [ShellComponent]
  public class VSProfileConfigurationManager : IProfileConfigurationManager
  {
    private readonly IProfileConfigurationEditor myEditor;
    private readonly Dictionary<ConfigurationSource, ProfileConfiguration> myStored = new Dictionary<ConfigurationSource, ProfileConfiguration>();

    public VSProfileConfigurationManager([NotNull] IProfileConfigurationEditor editor)
    {
      myEditor = editor ?? throw new ArgumentNullException(nameof(editor));
    }

    /// <summary>
    /// Raised with the source and the configuration that the user confirmed in the editor.
    /// </summary>
    public event EventHandler<EventArgs<Pair<ConfigurationSource, ProfileConfiguration>>> ConfigurationChangedByUser;

    /// <summary>
    /// The stored (or given base) configuration's profiling info with the run configuration's
    /// argument and environment.
    /// </summary>
    public ProfileConfiguration BuildProfileConfiguration(ConfigurationSource source, ProfileConfiguration baseConfiguration,
      IdeProfilingConfiguration runConfiguration)
    {
      var info = (baseConfiguration ?? GetStored(source)).Info;
      return new ProfileConfiguration {Info = info, Argument = runConfiguration.Argument, EnvVars = runConfiguration.EnvVars};
    }

    /// <summary>
    /// Null when the user cancels; a confirmed edit of a source that is not temporary is stored.
    /// </summary>
    public ProfileConfiguration EditProfileConfiguration(ConfigurationSource source, IdeProfilingConfiguration runConfiguration, string title)
    {
      var configuration = BuildProfileConfiguration(source, null, runConfiguration);
      if (!myEditor.Edit(configuration, title))
        return null;
      if (source != ConfigurationSource.TEMPORARY)
        myStored[source] = configuration;
      ConfigurationChangedByUser?.Invoke(this,
        new EventArgs<Pair<ConfigurationSource, ProfileConfiguration>>(new Pair<ConfigurationSource, ProfileConfiguration>(source, configuration)));
      return configuration;
    }

    /// <summary>
    /// Applies the update to the stored configuration; it is kept when the update reports a change.
    /// </summary>
    public void UpdateStoredConfiguration(ConfigurationSource source, Func<ProfileConfiguration, bool> update)
    {
      var configuration = GetStored(source);
      if (update(configuration))
        myStored[source] = configuration;
    }

    private ProfileConfiguration GetStored(ConfigurationSource source)
    {
      if (!myStored.TryGetValue(source, out var configuration))
        myStored[source] = configuration = new ProfileConfiguration {Info = new TimelineInfo {StartImmediately = true}};
      return configuration;
    }
  }
}
