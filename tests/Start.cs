using System;
using System.IO;
using JetBrains.dotTrace.VS;
using JetBrains.Application.Install.Installable;
using StandIn;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the plug-in the way the start program does, with the console captured.</summary>
public static class Start
{
  public static readonly string Work = Path.Combine(Path.GetTempPath(), "standin-tests-" + Guid.NewGuid().ToString("N"));

  /// <summary>Points the products setting at a folder that holds the profiler.</summary>
  public static void Installed(bool installed = true)
  {
    var products = Path.Combine(Work, installed ? "products" : "empty");
    Directory.CreateDirectory(installed ? Path.Combine(products, "dotTrace") : products);
    Environment.SetEnvironmentVariable(InstalledProductsDiscoveryComponent.ProductsFolderVariable, products);
  }

  public static string File(string name, string text = "data")
  {
    Directory.CreateDirectory(Work);
    var path = Path.Combine(Work, name);
    System.IO.File.WriteAllText(path, text);
    return path;
  }

  /// <summary>Runs the start program with these arguments and this standard input; its exit code and output.</summary>
  public static (int Code, string Output) Run(string input, params string[] args)
  {
    Installed();
    return Capture(input, () => Program.Main(args));
  }

  /// <summary>Opens the host as the start does, for a test that runs several steps in one IDE.</summary>
  public static Host Open(HostOptions options)
  {
    Installed();
    var host = new Host(options, typeof(IDotTraceVsIntegrationZone).Assembly);
    Capture("", () => { host.Start(typeof(IDotTraceVsIntegrationZone)); host.OpenSolution("Solution"); return 0; });
    return host;
  }

  public static (T Result, string Output) Capture<T>(string input, Func<T> run)
  {
    var (oldOut, oldError, oldIn) = (Console.Out, Console.Error, Console.In);
    var output = new StringWriter();
    Console.SetOut(output);
    Console.SetError(output);
    Console.SetIn(new StringReader(input ?? ""));
    try { return (run(), output.ToString()); }
    finally { Console.SetOut(oldOut); Console.SetError(oldError); Console.SetIn(oldIn); }
  }
}
