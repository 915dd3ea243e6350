namespace JetBrains.dotTrace.VS.Product.View
{
  /// <summary>
  /// The profiler pane's view model: it shows its content, with the resources attached.
  /// </summary>
  public class DotTraceVSToolWindowVM
  {
    public DotTraceVSToolWindowVM(object content)
    {
      Content = content;
    }

    public object Content { get; }
  }

  /// <summary>
  /// Shown in a snapshot pane while no snapshot is open.
  /// </summary>
  public class NoSnapshotToolWindowVM
  {
    public string Text => "No snapshot is open";
  }
}
