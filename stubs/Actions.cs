// Stand-in for the platform's action system: action and group attributes, presentations, handler
// interfaces, data contexts, the action manager's interface, shortcuts and the IDE's own menu groups.
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application.Components;
using JetBrains.Application.DataContext;
using JetBrains.Application.Shortcuts;
using JetBrains.Application.UI.Actions;
using JetBrains.Application.UI.ActionsRevised.Handlers;
using JetBrains.Application.UI.ActionSystem.ActionManager;
using JetBrains.Application.UI.ActionSystem.ActionsRevised.Menu;
using JetBrains.Lifetimes;
using JetBrains.UI.Icons;

namespace JetBrains.Application.DataContext
{
  public class DataConstant<T> where T : class
  {
    public DataConstant(string name) { Name = name; }
    public string Name { get; }
  }

  public interface IDataContext
  {
    T GetData<T>(DataConstant<T> constant) where T : class;
    /// <summary>The component of type T from the open snapshot's container, then the solution's, then the shell's.</summary>
    T TryGetComponent<T>() where T : class;
  }
}

namespace JetBrains.Application.UI.Actions
{
  public delegate bool DelegateUpdate();
  public delegate void DelegateExecute();

  public class ActionPresentation
  {
    public enum DisplayStyles { ImageAndText }
    public string Text { get; set; }
    public string Description { get; set; }
    public IconId Image { get; set; }
    public DisplayStyles DisplayStyle { get; set; }
  }

  public class CheckedActionPresentation : ActionPresentation
  {
    public bool Checked { get; set; }
  }

  public interface ICheckableAction : IAction
  {
    bool Update(IDataContext context, CheckedActionPresentation presentation);
    void Execute(IDataContext context);
  }
}

namespace JetBrains.Application.UI.ActionsRevised.Menu
{
  /// <summary>One arg: the text, the id then derived from the class; two: the id and the text.</summary>
  [AttributeUsage(AttributeTargets.Class)]
  public class ActionAttribute : Attribute
  {
    public ActionAttribute(string text) { Text = text; }
    public ActionAttribute(string actionId, string text) { ActionId = actionId; Text = text; }
    public string ActionId { get; }
    public string Text { get; }
    public int Id { get; set; }
    public Type Icon { get; set; }
  }
}

namespace JetBrains.Application.UI.ActionSystem.ActionsRevised.Menu
{
  public interface IAction { }

  public interface IExecutableAction : IAction
  {
    bool Update(IDataContext context, ActionPresentation presentation, DelegateUpdate nextUpdate);
    void Execute(IDataContext context, DelegateExecute nextExecute);
  }

  [Flags] public enum ActionGroupInsertStyles { None = 0, Embedded = 1, Separated = 2, Submenu = 4, All = Embedded | Separated | Submenu }

  [AttributeUsage(AttributeTargets.Class)]
  public class ActionGroupAttribute : Attribute
  {
    /// <summary>
    /// The insert styles argument is dropped in this stub, while the platform's attribute keeps it
    /// to decide how the group is placed in its parent menu.
    /// </summary>
    public ActionGroupAttribute(ActionGroupInsertStyles styles) { }
    public int Id { get; set; }
    public string Text { get; set; }
  }

  [AttributeUsage(AttributeTargets.Class)] public class InternalActionAttribute : Attribute { }

  /// <summary>A menu separator, as a group item.</summary>
  public sealed class Separator { }

  public interface IInsertFirst<TGroup> { }
  public interface IInsertLast<TGroup> { }
  public interface IInsertAfter<TGroup, TAnchor> { }
}

namespace JetBrains.Application.UI.ActionsRevised.Handlers
{
  /// <summary>Data that a context made by the code itself carries.</summary>
  public class DataRules
  {
    public Dictionary<object, object> Values { get; } = new Dictionary<object, object>();

    public static DataRules AddRule<T>(string name, DataConstant<T> constant, T value) where T : class
    {
      var rules = new DataRules();
      rules.Values[constant] = value;
      return rules;
    }
  }

  /// <summary>An action's state as its Update gave it in one data context.</summary>
  public class EvaluatedAction
  {
    private readonly Func<bool> myExecute;
    public EvaluatedAction(bool isAvailable, ActionPresentation presentation, Func<bool> execute)
    {
      IsAvailable = isAvailable;
      Presentation = presentation;
      myExecute = execute;
    }
    public bool IsAvailable { get; }
    public ActionPresentation Presentation { get; }
    public IconId Icon => Presentation.Image;
    public string Text => Presentation.Text;
    /// <summary>Runs the action when it is available; says whether it ran.</summary>
    public bool Execute() => IsAvailable && myExecute();
  }
}

namespace JetBrains.Application.UI.Actions.ActionManager
{
  public class ActionDef
  {
    public string ActionId { get; set; }
    public string Text { get; set; }
    public Type HandlerType { get; set; }
    public IconId Icon { get; set; }
    public bool IsGroup { get; set; }
  }

  public interface IActionDefs
  {
    IEnumerable<ActionDef> GetAllActionDefs();
    ActionDef GetActionDefById(string actionId);
  }

  public interface IActionHandlers
  {
    EvaluatedAction Evaluate(ActionDef def, IDataContext context);
  }

  public interface IDataContexts
  {
    IDataContext CreateWithDataRules(Lifetime lifetime, DataRules rules);
  }

  public interface IActionManager
  {
    IActionDefs Defs { get; }
    IActionHandlers Handlers { get; }
    IDataContexts DataContexts { get; }
    ActionShortcuts Shortcuts { get; }
  }
}

namespace JetBrains.Application.Shortcuts
{
  public class ActionShortcut
  {
    public ActionShortcut(string binding) { Binding = binding; }
    public string Binding { get; }
    public string GetBindingsString() => Binding;
  }
}

namespace JetBrains.Application.UI.ActionSystem.ActionManager
{
  /// <summary>Shortcuts from the keymap file that STANDIN_KEYMAP names: one "ActionId=binding" a line; the scheme is the file's name.</summary>
  public class ActionShortcuts
  {
    public const string KeymapVariable = "STANDIN_KEYMAP";
    private readonly Dictionary<string, List<ActionShortcut>> myBindings = new Dictionary<string, List<ActionShortcut>>();

    public ActionShortcuts()
    {
      var file = System.Environment.GetEnvironmentVariable(KeymapVariable);
      if (string.IsNullOrEmpty(file) || !System.IO.File.Exists(file)) { CurrentScheme = "None"; return; }
      CurrentScheme = System.IO.Path.GetFileNameWithoutExtension(file);
      foreach (var line in System.IO.File.ReadAllLines(file))
      {
        var at = line.IndexOf('=');
        if (at <= 0) continue;
        var id = line.Substring(0, at).Trim();
        if (!myBindings.TryGetValue(id, out var list)) myBindings[id] = list = new List<ActionShortcut>();
        list.Add(new ActionShortcut(line.Substring(at + 1).Trim()));
      }
    }

    public string CurrentScheme { get; }

    public IList<ActionShortcut> GetShortcuts(JetBrains.Application.UI.Actions.ActionManager.ActionDef def) =>
      myBindings.TryGetValue(def.ActionId, out var list) ? list : new List<ActionShortcut>();
  }
}

namespace JetBrains.Application.UI.ActionsRevised.Shortcuts
{
  public static class ShortcutPresentation
  {
    public static ActionShortcut SelectShortcutForPresentation(this IList<ActionShortcut> shortcuts) => shortcuts.FirstOrDefault();
  }
}

namespace JetBrains.Application.UI.Actions.MenuGroups
{
  /// <summary>The IDE's Windows menu.</summary>
  [ActionGroup(ActionGroupInsertStyles.Submenu, Text = "Windows")]
  public class WindowsMenu : IAction { }

  /// <summary>The IDE's Profile menu under integrated tools.</summary>
  [ActionGroup(ActionGroupInsertStyles.Submenu, Text = "Profile")]
  public class MainMenuIntegratedToolsProfileGroup : IAction { }
}

namespace JetBrains.ProjectModel.Features.SolutionBuilders.Prototype.Actions
{
  /// <summary>The IDE's build-and-run menu, whose last group restores packages.</summary>
  [ActionGroup(ActionGroupInsertStyles.Submenu, Text = "Build and Run")]
  public class SolutionBuilderOtherToolsActions : IAction
  {
    public SolutionBuilderOtherToolsActions(SolutionBuilderRestoreNugetActions restore) { }
  }

  [ActionGroup(ActionGroupInsertStyles.Embedded, Text = "Restore packages")]
  public class SolutionBuilderRestoreNugetActions : IAction { }
}
