// Stand-in for the platform's base libraries (annotations, lifetimes, data pipes, data flow, util,
// logging, threading): small working replacements of the members the plug-in calls.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using JetBrains.DotTrace.ViewModel.Zones;
using JetBrains.Lifetimes;

namespace JetBrains.Annotations
{
  [AttributeUsage(AttributeTargets.All)] public sealed class NotNullAttribute : Attribute { }
  [AttributeUsage(AttributeTargets.All)] public sealed class CanBeNullAttribute : Attribute { }
}

namespace JetBrains.Lifetimes
{
  /// <summary>Owns the termination actions of a lifetime; terminating runs them in reverse order.</summary>
  public class LifetimeDefinition : IDisposable
  {
    private readonly List<Action> myActions = new List<Action>();
    public bool IsTerminated { get; private set; }
    public Lifetime Lifetime => new Lifetime(this);

    internal void Add(Action action)
    {
      if (IsTerminated) action();
      else myActions.Add(action);
    }

    public void Terminate()
    {
      if (IsTerminated) return;
      IsTerminated = true;
      for (var i = myActions.Count - 1; i >= 0; i--) myActions[i]();
      myActions.Clear();
    }

    public void Dispose() => Terminate();
  }

  /// <summary>A lifetime; the default one never ends.</summary>
  public struct Lifetime
  {
    private readonly LifetimeDefinition myDef;
    internal Lifetime(LifetimeDefinition def) { myDef = def; }

    public static Lifetime Eternal => default(Lifetime);
    public bool IsTerminated => myDef != null && myDef.IsTerminated;
    public bool IsAlive => !IsTerminated;

    public void OnTermination(Action action) => myDef?.Add(action);

    public void AddBracket(Action opening, Action closing)
    {
      if (IsTerminated) return;
      opening();
      OnTermination(closing);
    }

    public static T Using<T>(Func<Lifetime, T> func)
    {
      using (var def = new LifetimeDefinition()) return func(def.Lifetime);
    }
  }
}

namespace JetBrains.Common.Util.DataPipes
{
  /// <summary>A value source whose subscribers are told of each change while their lifetime lives.</summary>
  public interface IDataProvider<T>
  {
    T GetValue();
    void Subscribe(Lifetime lifetime, Action<T> handler, bool fireCurrent = true);
  }

  public interface IDataController<T> : IDataProvider<T>
  {
    T Value { get; set; }
  }

  /// <summary>A two-way notifier that WPF bindings read and write through its Value.</summary>
  public interface IWriteableDataNotifier<T>
  {
    T Value { get; set; }
  }

  public class DataController<T> : IDataController<T>, IWriteableDataNotifier<T>
  {
    private readonly List<Action<T>> myHandlers = new List<Action<T>>();
    private T myValue;

    public DataController(T value = default(T)) { myValue = value; }

    public T Value
    {
      get => myValue;
      set
      {
        if (EqualityComparer<T>.Default.Equals(myValue, value)) return;
        myValue = value;
        foreach (var handler in myHandlers.ToList()) handler(value);
      }
    }

    public T GetValue() => myValue;

    public void Subscribe(Lifetime lifetime, Action<T> handler, bool fireCurrent = true)
    {
      if (lifetime.IsTerminated) return;
      myHandlers.Add(handler);
      lifetime.OnTermination(() => myHandlers.Remove(handler));
      if (fireCurrent) handler(myValue);
    }
  }

  /// <summary>The last value a provider gave, kept while the sink's lifetime lives.</summary>
  public class DataSink<T>
  {
    public T Value { get; internal set; }
  }

  public static class DataProviders
  {
    public static IDataController<T> Create<T>(T value = default(T)) => new DataController<T>(value);

    public static DataSink<T> ToSink<T>(this IDataProvider<T> provider, Lifetime lifetime)
    {
      var sink = new DataSink<T>();
      provider.Subscribe(lifetime, v => sink.Value = v);
      return sink;
    }

    public static IDataProvider<T> Publish<T>(this IDataController<T> controller) => controller;

    /// <summary>Maps each value under a lifetime that ends when the next value comes.</summary>
    public static IDataProvider<TResult> TransformWithLifetime<TSource, TResult>(this IDataProvider<TSource> source,
      Func<Lifetime, TSource, TResult> transform)
    {
      var result = new DataController<TResult>();
      LifetimeDefinition current = null;
      source.Subscribe(Lifetime.Eternal, v =>
      {
        current?.Terminate();
        current = new LifetimeDefinition();
        result.Value = transform(current.Lifetime, v);
      });
      return result;
    }
  }
}

namespace JetBrains.DataFlow
{
  public interface IProperty<T>
  {
    T Value { get; set; }
    void Advise(Lifetime lifetime, Action<T> handler);
  }

  public class Property<T> : IProperty<T>
  {
    private readonly JetBrains.Common.Util.DataPipes.DataController<T> myValue;
    public Property(T value = default(T)) { myValue = new JetBrains.Common.Util.DataPipes.DataController<T>(value); }
    public T Value { get => myValue.Value; set => myValue.Value = value; }
    public void Advise(Lifetime lifetime, Action<T> handler) => myValue.Subscribe(lifetime, handler);
  }

  /// <summary>Copies the source's value into the target while the lifetime lives.</summary>
  public class PropertyBinding<TSource, TTarget>
  {
    public PropertyBinding(Lifetime lifetime, IProperty<TSource> source, IProperty<TTarget> target, DataFlowDirection direction)
    {
      source.Advise(lifetime, v => target.Value = (TTarget) (object) v);
      if (direction == DataFlowDirection.TwoWay)
        target.Advise(lifetime, v => source.Value = (TSource) (object) v);
    }
  }

  public class EventArgs<T> : EventArgs
  {
    public EventArgs(T value) { Value = value; }
    public T Value { get; }
  }

  public class Signal<T>
  {
    private readonly List<Action<T>> myHandlers = new List<Action<T>>();

    public void Advise(Lifetime lifetime, Action<T> handler)
    {
      myHandlers.Add(handler);
      lifetime.OnTermination(() => myHandlers.Remove(handler));
    }

    public void Advise(Lifetime lifetime, Action handler) => Advise(lifetime, _ => handler());

    public void Fire(T value)
    {
      foreach (var handler in myHandlers.ToList()) handler(value);
    }
  }

  /// <summary>A collection whose items leave when the lifetime they were added with ends.</summary>
  public class ViewableCollection<T> : List<T>
  {
    public void Add(Lifetime lifetime, T item)
    {
      Add(item);
      lifetime.OnTermination(() => Remove(item));
    }
  }
}

namespace JetBrains.Util
{
  public class Pair<TFirst, TSecond>
  {
    public Pair(TFirst first, TSecond second) { First = first; Second = second; }
    public TFirst First { get; }
    public TSecond Second { get; }
  }

  /// <summary>The host's message boxes: caption and text are printed on the console.</summary>
  public static class MessageBox
  {
    public static void ShowInfo(string text) => Show("Info", "", text);
    public static void ShowInfo(string caption, string text) => Show("Info", caption, text);
    public static void ShowError(string text, string caption = "") => Show("Error", caption, text);

    private static void Show(string kind, string caption, string text) =>
      Console.WriteLine("[{0} box] {1}: {2}", kind, caption, text);
  }

  public class RelativePath
  {
    private RelativePath(string path) { Path = path.Replace('\\', '/'); }
    public string Path { get; }
    public static RelativePath Parse(string path) => new RelativePath(path);
    public override string ToString() => Path;
    public override bool Equals(object obj) => obj is RelativePath other && other.Path == Path;
    public override int GetHashCode() => Path.GetHashCode();
  }

  /// <summary>A path on disk, compared by its full form.</summary>
  public class FileSystemPath
  {
    public enum Existence { Missing, File, Directory }

    public static readonly FileSystemPath Empty = new FileSystemPath("");

    private FileSystemPath(string path) { FullPath = path == "" ? "" : System.IO.Path.GetFullPath(path); }

    public static FileSystemPath Parse(string path) => string.IsNullOrEmpty(path) ? Empty : new FileSystemPath(path);

    public string FullPath { get; }
    public string FileAccessPath => FullPath;
    public string Name => System.IO.Path.GetFileName(FullPath);
    public bool IsEmpty => FullPath == "";

    public Existence Exists =>
      File.Exists(FullPath) ? Existence.File : System.IO.Directory.Exists(FullPath) ? Existence.Directory : Existence.Missing;

    public FileSystemPath Directory => Parse(System.IO.Path.GetDirectoryName(FullPath));

    public Stream OpenFileForWriting() => File.Create(FullPath);

    public override string ToString() => FullPath;
    public override bool Equals(object obj) => obj is FileSystemPath other && other.FullPath == FullPath;
    public override int GetHashCode() => FullPath.GetHashCode();
    public static bool operator ==(FileSystemPath a, FileSystemPath b) => Equals(a, b);
    public static bool operator !=(FileSystemPath a, FileSystemPath b) => !Equals(a, b);
  }

  public static class FileSystemPathEx
  {
    public static bool IsNullOrEmpty(this FileSystemPath path) => path == null || path.IsEmpty;
  }

  public static class FileSystemDefinition
  {
    public static FileSystemPath CreateTemporaryFile(string extension = "")
    {
      var path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString("N") + extension);
      File.WriteAllBytes(path, new byte[0]);
      return FileSystemPath.Parse(path);
    }
  }
}

namespace JetBrains.Util.Logging
{
  /// <summary>Logs on standard error.</summary>
  public static class Logger
  {
    public static void LogExceptionSilently(Exception e) => Console.Error.WriteLine("[log] " + e.GetType().Name + ": " + e.Message);

    public static void Catch(Action action)
    {
      try { action(); }
      catch (Exception e) { LogExceptionSilently(e); }
    }

    public static T Catch<T>(Func<T> func)
    {
      try { return func(); }
      catch (Exception e) { LogExceptionSilently(e); return default(T); }
    }
  }
}

namespace JetBrains.Application.Threading
{
  /// <summary>The host has one thread: queued work runs at once.</summary>
  public interface IShellLocks
  {
    void ExecuteOrQueue(Lifetime lifetime, string name, Action action);
    void ExecuteOrQueue(string name, Action action);
    void ExecuteOrQueueReadLock(Lifetime lifetime, string name, Action action);
  }

  [JetBrains.Application.ShellComponent]
  public class ShellLocks : IShellLocks, JetBrains.Application.Threading.Tasks.IThreading
  {
    public void ExecuteOrQueue(Lifetime lifetime, string name, Action action) { if (lifetime.IsAlive) action(); }
    public void ExecuteOrQueue(string name, Action action) => action();
    public void ExecuteOrQueueReadLock(Lifetime lifetime, string name, Action action) => ExecuteOrQueue(lifetime, name, action);
  }
}

namespace JetBrains.Application.Threading.Tasks
{
  public interface IThreading { }
}

namespace JetBrains.DotTrace.ViewModel.Zones
{
  public enum DataFlowDirection { OneWay, TwoWay }
}
