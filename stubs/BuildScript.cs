// Stand-in for the maker's build system: the packaging-step attribute and the types a step takes
// and yields. Which subplatforms the sources hold is given by the caller.
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application.BuildScript.Compile;
using JetBrains.Util;

namespace JetBrains.Application.BuildScript
{
  [AttributeUsage(AttributeTargets.Method)] public class BuildStepAttribute : Attribute { }
}

namespace JetBrains.Application.BuildScript.Compile
{
  public class SubplatformName
  {
    public SubplatformName(RelativePath path) { Path = path; }
    public RelativePath Path { get; }
    public override bool Equals(object obj) => obj is SubplatformName other && other.Path.Equals(Path);
    public override int GetHashCode() => Path.GetHashCode();
    public override string ToString() => Path.ToString();
  }
}

namespace JetBrains.Application.BuildScript.Solution
{
  /// <summary>The subplatforms whose assemblies the sources hold.</summary>
  public class AllAssembliesOnSources
  {
    private readonly HashSet<SubplatformName> mySubplatforms;
    public AllAssembliesOnSources(IEnumerable<SubplatformName> subplatforms) { mySubplatforms = new HashSet<SubplatformName>(subplatforms); }
    public bool Has(SubplatformName name) => mySubplatforms.Contains(name);
  }
}

namespace JetBrains.Build
{
  public class JetSubplatformSpec
  {
    public string ComplementedProductName { get; set; }
    public string[] VsHosts { get; set; }
  }

  public class JetPackageMetadata
  {
    public JetSubplatformSpec Spec { get; set; }
  }

  public static class GlobalDefines
  {
    public static string[] AllSupportedVsHosts => new[] { "VS2017", "VS2019", "VS2022" };
  }
}

namespace JetBrains.Application.BuildScript.PackageSpecification
{
  public class SubplatformComponentForPackagingFast
  {
    public SubplatformComponentForPackagingFast(SubplatformName name, JetBrains.Build.JetPackageMetadata metadata)
    {
      Name = name;
      Metadata = metadata;
    }

    public SubplatformName Name { get; }
    public JetBrains.Build.JetPackageMetadata Metadata { get; }
  }
}
