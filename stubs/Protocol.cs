// Stand-in for the protocol library and the solution's protocol model: it makes the solution model
// with its host model, gives ids and binds in process; nothing crosses a wire.
using System;
using JetBrains.Application.Threading;
using JetBrains.Lifetimes;
using JetBrains.Rd;

namespace JetBrains.Rd
{
  /// <summary>A protocol entity's id, mixed from its parent's id and a name.</summary>
  public struct RdId
  {
    public RdId(long value) { Value = value; }
    public long Value { get; }
    public static RdId Root => new RdId(1);

    public RdId Mix(string name)
    {
      var hash = Value;
      foreach (var c in name) hash = hash * 31 + c;
      return new RdId(hash);
    }

    public override string ToString() => Value.ToString();
  }

  /// <summary>The ids of a protocol's entities.</summary>
  public class Identities { }

  /// <summary>An in-process protocol: there is no other side.</summary>
  public class LocalProtocolStub
  {
    public LocalProtocolStub(IShellLocks scheduler, Lifetime lifetime) { }

    public Identities Identities { get; } = new Identities();
  }
}

namespace JetBrains.Rider.Model
{
  public class RdSolutionDescription_Unknown { }

  public class RdOpenSolution
  {
    public RdOpenSolution(RdSolutionDescription_Unknown description, bool forceOpenInNewFrame) { }
  }

  /// <summary>The root model of a solution, holding its extension models.</summary>
  public class Solution
  {
    public Solution(RdOpenSolution openSolution) { }
    internal DotTraceHost DotTraceHost { get; } = new DotTraceHost();
  }

  public static class SolutionModelExtensions
  {
    public static DotTraceHost GetDotTraceHost(this Solution solution) => solution.DotTraceHost;
  }

  /// <summary>The profiler's host model; usable once identified and bound to a protocol.</summary>
  public class DotTraceHost
  {
    public RdId Id { get; private set; }
    public string Location { get; private set; }
    public LocalProtocolStub Protocol { get; private set; }
    public bool IsBound => Protocol != null;

    public void Identify(Identities identities, RdId id)
    {
      if (IsBound) throw new InvalidOperationException("Already bound");
      Id = id;
    }

    public void Bind(Lifetime lifetime, LocalProtocolStub protocol, string location)
    {
      if (IsBound) throw new InvalidOperationException("Already bound");
      if (Id.Value == 0) throw new InvalidOperationException("Not identified");
      Protocol = protocol;
      Location = location;
      lifetime.OnTermination(() => Protocol = null);
    }
  }
}

namespace JetBrains.DotTrace.Ide.Core.Common.SolutionComponents.Ui
{
  public abstract class DotTraceHostContainerBase
  {
    public JetBrains.Rider.Model.DotTraceHost RdHost { get; protected set; }
  }
}
