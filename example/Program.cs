// The start: plays the IDE through the stand-in host, opens the solution and runs one command.
using System;
using System.Linq;
using System.Reflection;
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.BuildScript.Compile;
using JetBrains.Application.BuildScript.Solution;
using JetBrains.Application.UI.Options;
using JetBrains.dotTrace.VS;
using JetBrains.dotTrace.VS.BuildScript;
using JetBrains.DotTrace.Ide.Core.Common.Options;
using JetBrains.Profiler.VsIntegration;
using JetBrains.Util;
using StandIn;

public static class Program
{
  /// <summary>
  /// Options may come anywhere among the arguments, and every token that is not an option stays in
  /// rest, in order, as the command list. The exit code is 2 for no command or an unknown one, 1
  /// when the zone is off or an action or command fails, and 0 otherwise.
  /// </summary>
  public static int Main(string[] args)
  {
    var options = new HostOptions();
    var rest = args.ToList();
    // Takes the value after the option at i and removes both tokens, so the loop index stays at i
    // and next looks at the following token. An option given as the last argument makes rest[i +
    // 1] throw ArgumentOutOfRangeException.
    string Take(int i) { var value = rest[i + 1]; rest.RemoveRange(i, 2); return value; }
    // For example, "menus --skip-build action A" leaves rest as menus, action, A, with SkipBuild
    // set.
    for (var i = 0; i < rest.Count;)
    {
      switch (rest[i])
      {
        case "--program": options.Program = Take(i); break;
        case "--args": options.Arguments = Take(i); break;
        case "--workdir": options.WorkingDirectory = Take(i); break;
        case "--project": options.ProjectOutput = Take(i); break;
        case "--snapshot": options.SelectedSnapshots.Add(Take(i)); break;
        case "--skip-build": options.SkipBuild = true; rest.RemoveAt(i); break;
        case "--internal": options.Internal = true; rest.RemoveAt(i); break;
        default: i++; break;
      }
    }
    if (rest.Count == 0)
    {
      Console.WriteLine("usage: Example.exe [--program P] [--args A] [--workdir D] [--skip-build] [--internal] [--project OUT] [--snapshot FILE]...\n" +
                        "  COMMAND...: menus | action ACTION_ID | provider PROVIDER_ID | options | component TYPE_NAME | package [SUBPLATFORM]...");
      // 2 is also the code an unknown command gives, and it ends the command loop below.
      return 2;
    }

    // The host is given the assembly that defines the integration zone, and it loads the plug-in's
    // types from it.
    var plugin = typeof(IDotTraceVsIntegrationZone).Assembly;
    var host = new Host(options, plugin);
    if (!host.Start(typeof(IDotTraceVsIntegrationZone)))
    {
      Console.WriteLine("The profiler is not installed: the integration is off and none of the plug-in is loaded.");
      return 1;
    }
    // The solution is opened before any command runs, because provider and component resolve their
    // types from host.Solution.
    host.OpenSolution("Solution");

    var code = 0;
    // Each pass keeps the highest code so far, so one failing command (1) still lets later ones
    // run, while an unknown command (2) stops the loop.
    while (rest.Count > 0 && code != 2)
    {
      var command = rest[0];
      // package takes every remaining token as its subplatforms, menus and options take only
      // themselves, and any other command takes one argument. For example, "action A menus" runs
      // action with A and then menus.
      var count = command == "package" ? rest.Count : command == "menus" || command == "options" ? 1 : 2;
      code = Math.Max(code, Run(host, options, plugin, rest.Take(count).ToList()));
      // Math.Min keeps RemoveRange within bounds when fewer than count tokens remain.
      rest.RemoveRange(0, Math.Min(count, rest.Count));
    }
    return code;
  }

  private static int Run(Host host, HostOptions options, Assembly plugin, System.Collections.Generic.List<string> rest)
  {
    switch (rest[0])
    {
      case "menus":
        // Each root group's menu tree is printed against a newly created data context.
        foreach (var root in host.Actions.RootGroups) host.Actions.PrintMenu(root, host.CreateDataContext(), Console.Out);
        return 0;
      case "action":
        return host.RunAction(rest[1]) ? 0 : 1;
      case "provider":
        // Every solution type that derives from ProfilingExecutionProviderBase is resolved in
        // turn, and the first one whose Id equals the argument is used. When none matches, First
        // throws InvalidOperationException.
        var provider = host.Solution.Types.Where(typeof(ProfilingExecutionProviderBase).IsAssignableFrom)
          .Select(t => (ProfilingExecutionProviderBase) host.Solution.Resolve(t, false)).First(p => p.Id == rest[1]);
        Console.WriteLine("[run menu] " + provider.Name);
        // The project is built from the --project value, which stays null when that option is not
        // given.
        provider.Execute(new HostProject(options.ProjectOutput));
        return 0;
      case "options":
        // Each page is created through the shell, so a page whose construction fails stops the
        // command with that exception.
        foreach (var page in host.Types.Where(t => t.GetCustomAttribute<OptionsPageAttribute>() != null))
        {
          var attribute = page.GetCustomAttribute<OptionsPageAttribute>();
          Console.WriteLine("[options page] " + attribute.Name + " (parent " + (attribute.ParentId ?? "none") + "): " + host.Shell.Create(page).GetType().Name);
        }
        Console.WriteLine("[general options] " + host.Shell.Resolve(typeof(DotTraceIdeSpecificGeneralOptions), false).GetType().Name);
        return 0;
      case "component":
        // The type is matched by its simple name only, taking the first match, and First throws
        // when no loaded type has that name.
        var type = host.Types.First(t => t.Name == rest[1]);
        var component = host.Solution.Resolve(type, false);
        Console.WriteLine("[component] " + type.Name + ": " + component.GetType().FullName);
        // The properties printed are those of the requested type, read from the resolved
        // component. Each non-null value also lists its own properties, skipping indexers, because
        // GetValue without index arguments throws on them.
        foreach (var property in type.GetProperties())
        {
          var value = property.GetValue(component);
          Console.WriteLine(property.Name + " = " + value + (value == null ? "" : " {" + string.Join(", ",
            value.GetType().GetProperties().Where(p => p.GetIndexParameters().Length == 0).Select(p => p.Name + "=" + p.GetValue(value))) + "}"));
        }
        return 0;
      case "package":
        // Each remaining token is parsed as a subplatform path. Backslashes become slashes, so
        // "A\\B" and "A/B" name the same subplatform.
        var sources = new AllAssembliesOnSources(rest.Skip(1).Select(n => new SubplatformName(RelativePath.Parse(n))));
        foreach (var artifact in VisualStudioPackageSpecification.GetArtifacts(sources))
          Console.WriteLine("[package] " + artifact.Name + " complements " + artifact.Metadata.Spec.ComplementedProductName +
                            " for " + string.Join(", ", artifact.Metadata.Spec.VsHosts));
        return 0;
      default:
        Console.WriteLine("unknown command " + rest[0]);
        return 2;
    }
  }
}
