// Stand-in for the IDE's project model and run configurations: one solution whose active run
// configuration, project and build settings come from the host's start options.
using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using JetBrains.Application.DataContext;
using JetBrains.DataFlow;
using JetBrains.Profiler.Configuration;
using JetBrains.Profiler.Windows.Argument;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Features.RunConfig;
using JetBrains.UI.Icons;
using StandIn;

namespace JetBrains.ProjectModel
{
  public interface ISolution
  {
    string Name { get; }
    T GetComponent<T>() where T : class;
  }

  public interface IProject
  {
    string Name { get; }
    /// <summary>The program the project builds.</summary>
    string OutputPath { get; }
  }

  [SolutionComponent] public class ProjectModelSynchronizer { }

  public interface ISolutionOwner
  {
    bool IsRealSolutionOwner { get; }
  }

  /// <summary>The host opens one solution, which owns its panes.</summary>
  [SolutionComponent]
  public class SolutionOwner : ISolutionOwner
  {
    public SolutionOwner(ISolution solution) { IsRealSolutionOwner = solution != null; }
    public bool IsRealSolutionOwner { get; }
  }
}

namespace JetBrains.ProjectModel.DataContext
{
  public static class ProjectModelDataConstants
  {
    public static readonly DataConstant<ISolution> SOLUTION = new DataConstant<ISolution>("SOLUTION");
  }
}

namespace JetBrains.ProjectModel.Features.RunConfig
{
  public interface IRunConfig
  {
    /// <summary>What the configuration starts; throws when it can't run.</summary>
    ProcessStartInfo CreateStartInfo();
  }

  /// <summary>Runs a program with its arguments in its working folder.</summary>
  public class ProgramRunConfig : IRunConfig
  {
    public ProgramRunConfig(string program, string arguments, string workingDirectory)
    {
      Program = program ?? "";
      Arguments = arguments ?? "";
      WorkingDirectory = string.IsNullOrEmpty(workingDirectory) ? Environment.CurrentDirectory : workingDirectory;
    }

    public string Program { get; }
    public string Arguments { get; }
    public string WorkingDirectory { get; }

    public ProcessStartInfo CreateStartInfo()
    {
      if (!Directory.Exists(WorkingDirectory))
        throw new DirectoryNotFoundException("Working directory '" + WorkingDirectory + "' does not exist");
      return new ProcessStartInfo(Program, Arguments) { WorkingDirectory = WorkingDirectory, UseShellExecute = false };
    }
  }

  public abstract class ExecutionProviderBase
  {
    public abstract string Id { get; }
    public abstract string Name { get; }
    public abstract void Execute(ProcessStartInfo processStartInfo, RunConfigContext context, IRunConfig config);
  }

  public class RunConfigContext
  {
    public ISolution Solution { get; set; }
    public ExecutionProviderBase ExecutionProvider { get; set; }
  }

  public interface IRunConfigManager
  {
    IProperty<IRunConfig> ActiveConfig { get; }
    IProperty<bool> SkipBuildByPrimary { get; }
  }

  /// <summary>The active run configuration and the skip-build flag, from the start options.</summary>
  [SolutionComponent]
  public class RunConfigManager : IRunConfigManager
  {
    public RunConfigManager(HostOptions options)
    {
      if (options.Program != null)
        ActiveConfig.Value = new ProgramRunConfig(options.Program, options.Arguments, options.WorkingDirectory);
      SkipBuildByPrimary.Value = options.SkipBuild;
    }

    public IProperty<IRunConfig> ActiveConfig { get; } = new Property<IRunConfig>();
    public IProperty<bool> SkipBuildByPrimary { get; } = new Property<bool>();
  }

  public interface IRunConfigBuilder
  {
    void ExecuteRunConfig(IRunConfig config, RunConfigContext context, bool buildBeforeRun);
  }

  [SolutionComponent]
  public class RunConfigBuilder : IRunConfigBuilder
  {
    public void ExecuteRunConfig(IRunConfig config, RunConfigContext context, bool buildBeforeRun)
    {
      if (config == null)
      {
        Console.WriteLine("[run] no run configuration: nothing to start");
        return;
      }
      Console.WriteLine(buildBeforeRun ? "[build] building the solution before the run" : "[build] skipped");
      var startInfo = config.CreateStartInfo();
      context.ExecutionProvider.Execute(startInfo, context, config);
    }
  }
}

namespace JetBrains.VsIntegration.IDE.RunConfig
{
  /// <summary>The IDE's plain run: starts the process.</summary>
  [SolutionComponent]
  public class RunExecutionProvider : ExecutionProviderBase
  {
    public override string Id => "Run";
    public override string Name => "Run";

    public override void Execute(ProcessStartInfo processStartInfo, RunConfigContext context, IRunConfig config)
    {
      Console.WriteLine("[run] " + processStartInfo.FileName + " " + processStartInfo.Arguments);
      Process.Start(processStartInfo);
    }
  }
}

namespace JetBrains.VsIntegration.Shell.EnvDte
{
  /// <summary>The IDE's automation object of a project; there is none here.</summary>
  public class EnvDteProject { }
}

namespace JetBrains.Profiler.VsIntegration
{
  public abstract class ProfilingExecutionProviderBase : ExecutionProviderBase
  {
    protected ProfilingExecutionProviderBase(JetBrains.Application.Threading.Tasks.IThreading threading,
      JetBrains.Application.Threading.IShellLocks shellLocks, ProjectModelSynchronizer synchronizer) { }

    public abstract string Caption { get; }
    public abstract IconId Icon { get; }
    public abstract IconId IconWithoutBuild { get; }
    public abstract void Execute(IProject project);

    protected JetBrains.VsIntegration.Shell.EnvDte.EnvDteProject ResolveToDteProject(IProject project) => null;
  }
}

namespace JetBrains.VsIntegration.ProjectDocuments.Projects.Builder
{
  public enum ConfigurationBuilderResultType { Success, Cancelled, GeneralError }

  public class ConfigurationBuilderResult
  {
    public ConfigurationBuilderResultType Type { get; set; }
    public RunConfiguration RunConfiguration { get; set; }
    public string ErrorMessage { get; set; }
  }

  public interface IConfigurationBuilderManager
  {
    Task<ConfigurationBuilderResult> DetectConfiguration(ISolution solution, IProject project,
      JetBrains.VsIntegration.Shell.EnvDte.EnvDteProject dteProject);
  }

  /// <summary>Asks on the console how to profile the project, then checks that its program exists.</summary>
  [SolutionComponent]
  public class ConfigurationBuilderManager : IConfigurationBuilderManager
  {
    public Task<ConfigurationBuilderResult> DetectConfiguration(ISolution solution, IProject project,
      JetBrains.VsIntegration.Shell.EnvDte.EnvDteProject dteProject)
    {
      var answer = ConsoleDialog.Ask("Profile project '" + project.Name + "'? [y]es, [n]o, [a]ll processes");
      var result = new ConfigurationBuilderResult();
      if (answer.StartsWith("n", StringComparison.OrdinalIgnoreCase))
        result.Type = ConfigurationBuilderResultType.Cancelled;
      else if (answer.StartsWith("a", StringComparison.OrdinalIgnoreCase))
        result.RunConfiguration = new RunConfiguration(new EverythingArgument(), null, null);
      else if (!File.Exists(project.OutputPath))
      {
        result.Type = ConfigurationBuilderResultType.GeneralError;
        result.ErrorMessage = "The output of project '" + project.Name + "' is missing: " + project.OutputPath;
      }
      else
        result.RunConfiguration = new RunConfiguration(new StandaloneArgument
        {
          FileName = project.OutputPath,
          WorkingDirectory = Path.GetDirectoryName(project.OutputPath),
          Arguments = ""
        }, null, null);
      return Task.FromResult(result);
    }
  }
}
