// Stand-in for the IDE platform's UI services: icons, tool windows, status bar, help, settings,
// options pages and theming. Windows print what they show; nothing here draws.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using JetBrains.Application.BuildScript.Application;
using JetBrains.Application.DataContext;
using JetBrains.Application.UI.Actions;
using JetBrains.Application.UI.ActionSystem.ActionsRevised.Menu;
using JetBrains.Common.Util.DataPipes;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.UI.Icons;

namespace JetBrains.UI.Icons
{
  public class IconId
  {
    public IconId(string name) { Name = name; }
    public string Name { get; }
    public override string ToString() => Name;

    /// <summary>The Id of an icon class, as the action attributes name them.</summary>
    public static IconId Of(Type iconClass) =>
      iconClass?.GetField("Id", BindingFlags.Public | BindingFlags.Static)?.GetValue(null) as IconId;
  }
}

namespace JetBrains.Application.UI.Icons.CommonThemedIcons
{
  public static class CommonThemedIcons
  {
    public sealed class DotTraceExecute { public static readonly IconId Id = new IconId(nameof(DotTraceExecute)); }
  }
}

namespace JetBrains.DotTrace.DataStructures.resources.DotTraceCore.ThemedIcons
{
  public static class DotTraceCoreThemedIcons
  {
    public sealed class OpenExtraSnapshot { public static readonly IconId Id = new IconId(nameof(OpenExtraSnapshot)); }
    public sealed class DotTraceWindowsIcon { public static readonly IconId Id = new IconId(nameof(DotTraceWindowsIcon)); }
    public sealed class Solution { public static readonly IconId Id = new IconId(nameof(Solution)); }
  }
}

namespace JetBrains.DotTrace.DataStructures.resources.Controller.ThemedIcons
{
  public static class ControllerThemedIcons
  {
    public sealed class DotInstantRun { public static readonly IconId Id = new IconId(nameof(DotInstantRun)); }
    public sealed class DotInstantProcess { public static readonly IconId Id = new IconId(nameof(DotInstantProcess)); }
  }
}

namespace JetBrains.DotTrace.DataStructures.resources.ToolWindow.ThemedIcons
{
  public static class ToolWindowThemedIcons
  {
    public sealed class TimelineFileIO { public static readonly IconId Id = new IconId(nameof(TimelineFileIO)); }
    public sealed class TimelineHttpRequests { public static readonly IconId Id = new IconId(nameof(TimelineHttpRequests)); }
    public sealed class TimelineSql { public static readonly IconId Id = new IconId(nameof(TimelineSql)); }
  }
}

namespace JetBrains.DotTrace.Ide.Core.Common.Icons
{
  public static class DotTraceThemedIcons
  {
    public sealed class DotTraceNoBuild { public static readonly IconId Id = new IconId(nameof(DotTraceNoBuild)); }
  }
}

namespace JetBrains.Common.SubsystemsManagement.Resources
{
  public static class SubsystemsManagementCoreThemedIcons
  {
    public sealed class SubsystemSettings { public static readonly IconId Id = new IconId(nameof(SubsystemSettings)); }
  }
}

namespace JetBrains.Application
{
  public interface IApplicationHost { }
  [ShellComponent] public class ApplicationHost : IApplicationHost { }
}

namespace JetBrains.Application.BuildScript.Application
{
  public interface IWindowBranding { }
  [ShellComponent] public class WindowBranding : IWindowBranding { }
}

namespace JetBrains.Application.UI.ToolWindowManagement
{
  public enum ToolWindowVisibilityPersistenceScope { SolutionIsolated, ProductWide }
  public enum ToolWindowType { Tool }
  public enum ToolWindowInitialDocking { DockedRightTop, DockedBottomLeft }

  /// <summary>Describes a pane; the class it marks is a shell component.</summary>
  [AttributeUsage(AttributeTargets.Class)]
  public class ToolWindowDescriptorAttribute : Attribute
  {
    public string ProductNeutralId { get; set; }
    public string Text { get; set; }
    public ToolWindowVisibilityPersistenceScope VisibilityPersistenceScope { get; set; }
    public ToolWindowType Type { get; set; }
    public Type Icon { get; set; }
    public ToolWindowInitialDocking InitialDocking { get; set; }
    public int InitialHeight { get; set; }
    public int InitialWidth { get; set; }
  }

  public abstract class ToolWindowDescriptor
  {
    protected ToolWindowDescriptor(IApplicationHost product, IWindowBranding branding) { }

    public string Text => GetType().GetCustomAttribute<ToolWindowDescriptorAttribute>()?.Text ?? GetType().Name;
  }

  public class ToolWindowInstance { }

  /// <summary>One pane: shown or not; its content is not rendered here.</summary>
  public class ToolWindowClass
  {
    public ToolWindowClass(ToolWindowDescriptor descriptor) { Descriptor = descriptor; }
    public ToolWindowDescriptor Descriptor { get; }
    public IProperty<bool> Visible { get; } = new Property<bool>();

    /// <summary>
    /// The activate argument is ignored: the pane is only marked visible and named on the console.
    /// In the IDE, activate also gives the pane focus.
    /// </summary>
    public void Show(bool activate = true)
    {
      Visible.Value = true;
      Console.WriteLine("[pane shown] " + Descriptor.Text);
    }

    /// <summary>
    /// Empty here, so the factory is never called and no pane content is ever made. In the IDE, the
    /// factory builds the pane's content when it is shown.
    /// </summary>
    public void RegisterInstance<T>(Lifetime lifetime, string title, IconId icon, Func<Lifetime, ToolWindowInstance, T> factory) { }
  }

  /// <summary>The panes, one class per descriptor, made on first use.</summary>
  [ShellComponent]
  public class ToolWindowManager
  {
    public ToolWindowClasses Classes { get; } = new ToolWindowClasses();
  }

  public class ToolWindowClasses
  {
    private readonly Dictionary<ToolWindowDescriptor, ToolWindowClass> myClasses = new Dictionary<ToolWindowDescriptor, ToolWindowClass>();

    public ToolWindowClass this[ToolWindowDescriptor descriptor]
    {
      get
      {
        if (!myClasses.TryGetValue(descriptor, out var windowClass))
          myClasses[descriptor] = windowClass = new ToolWindowClass(descriptor);
        return windowClass;
      }
    }
  }

  /// <summary>Shows the pane of the descriptor TDescriptor.</summary>
  public class ActivateToolWindowActionHandler<TDescriptor> : IExecutableAction where TDescriptor : ToolWindowDescriptor
  {
    public bool Update(IDataContext context, ActionPresentation presentation, DelegateUpdate nextUpdate) =>
      context.TryGetComponent<TDescriptor>() != null && context.TryGetComponent<ToolWindowManager>() != null;

    public void Execute(IDataContext context, DelegateExecute nextExecute)
    {
      var descriptor = context.TryGetComponent<TDescriptor>();
      context.TryGetComponent<ToolWindowManager>().Classes[descriptor].Show();
    }
  }
}

namespace JetBrains.Application.UI.Icons.ThemedIconsToolWindow
{
  /// <summary>The platform's pane that lists the themed icons.</summary>
  [JetBrains.Application.UI.ToolWindowManagement.ToolWindowDescriptor(ProductNeutralId = "ThemedIconViewer", Text = "Themed Icons")]
  public class ThemedIconViewerToolWindow : JetBrains.Application.UI.ToolWindowManagement.ToolWindowDescriptor
  {
    public ThemedIconViewerToolWindow(IApplicationHost product, IWindowBranding branding) : base(product, branding) { }
  }
}

namespace JetBrains.Application.UI.Help
{
  /// <summary>The help viewer can't run here: the help address is printed.</summary>
  [ShellComponent]
  public class HelpSystem
  {
    public enum HelpKind { ContextHelp }

    public void ShowHelp(string topic, HelpKind kind, string profile = null) =>
      Console.WriteLine("[help] help://" + (profile ?? "default") + "/" + topic);
  }
}

namespace JetBrains.Platform.Shell.Icons
{
  public class IconAndTooltipAutomation
  {
    public IconAndTooltipAutomation(IconId icon, string tooltip) { }
  }
}

namespace JetBrains.Application.UI.Controls
{
  [Flags] public enum MenuItemStyle { None = 0, Enabled = 1 }
}

namespace JetBrains.Application.UI.Controls.JetPopupMenu
{
  public class SimpleMenuItem
  {
    /// <summary>
    /// Text, icon and handler are dropped, so the handler of an item can never run. The platform's
    /// item keeps them and calls the handler on a click.
    /// </summary>
    public SimpleMenuItem(string text, IconId icon, Action handler) { }
    public JetBrains.Application.UI.Controls.MenuItemStyle Style { get; set; } = JetBrains.Application.UI.Controls.MenuItemStyle.Enabled;
  }

  public class PopupMenu
  {
    /// <summary>
    /// The items are discarded, so a filled menu stays empty and nothing is shown.
    /// </summary>
    public void SetItems(params SimpleMenuItem[] items) { }
  }
}

namespace JetBrains.Application.StdApplicationUI.StatusBars
{
  public interface IStatusBar
  {
    ViewableCollection<JetStatusBarIndicator> Indicators { get; }
  }

  [ShellComponent]
  public class StatusBar : IStatusBar
  {
    public ViewableCollection<JetStatusBarIndicator> Indicators { get; } = new ViewableCollection<JetStatusBarIndicator>();
  }

  public class JetStatusBarIndicator
  {
    public JetStatusBarIndicator(Lifetime lifetime) { }

    public IProperty<System.Windows.Forms.Padding> Margin { get; } = new Property<System.Windows.Forms.Padding>();
    public IProperty<object> Content { get; } = new Property<object>();
    public Signal<object> DoubleClick { get; } = new Signal<object>();
    public Signal<ContextMenuEventArgs> ContextMenu { get; } = new Signal<ContextMenuEventArgs>();

    public class ContextMenuEventArgs
    {
      public JetBrains.Application.UI.Controls.JetPopupMenu.PopupMenu Menu { get; } = new JetBrains.Application.UI.Controls.JetPopupMenu.PopupMenu();

      public void ShowMenu(Action<Lifetime, JetBrains.Application.UI.Controls.JetPopupMenu.PopupMenu> fill)
      {
        // The lifetime ends as soon as fill returns, and no popup appears. In the IDE, the menu is
        // shown and its lifetime lasts while the menu is open.
        using (var def = new LifetimeDefinition()) fill(def.Lifetime, Menu);
      }
    }
  }
}

namespace JetBrains.Application.Settings
{
  [AttributeUsage(AttributeTargets.Class)]
  public class SettingsKeyAttribute : Attribute
  {
    public SettingsKeyAttribute(Type parent, string description) { }
  }

  [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
  public class SettingsEntryAttribute : Attribute
  {
    public SettingsEntryAttribute(object defaultValue, string description) { DefaultValue = defaultValue; }
    public object DefaultValue { get; }
  }

  public enum ContextRange { ApplicationWide }

  /// <summary>Settings values, by key class and entry; each starts at its entry's default and can change while the host runs.</summary>
  [ShellComponent]
  public class SettingsStore
  {
    private readonly Dictionary<string, object> myControllers = new Dictionary<string, object>();

    /// <summary>
    /// The lifetime and range are ignored and the same store is returned. Every caller therefore
    /// shares one set of values, where the platform returns a store bound to the given context.
    /// </summary>
    public SettingsStore BindToContextLive(Lifetime lifetime, ContextRange range) => this;

    /// <summary>
    /// The lifetime is ignored. Values live only in memory for this run and are never read from or
    /// saved to settings files, unlike the platform's store, which persists them.
    /// </summary>
    public IDataController<TValue> GetValueController<TKey, TValue>(Lifetime lifetime, Expression<Func<TKey, TValue>> entry)
    {
      var member = ((MemberExpression) entry.Body).Member;
      var name = typeof(TKey).FullName + "." + member.Name;
      if (!myControllers.TryGetValue(name, out var controller))
      {
        var defaultValue = member.GetCustomAttribute<SettingsEntryAttribute>()?.DefaultValue;
        myControllers[name] = controller = new DataController<TValue>(defaultValue is TValue value ? value : default(TValue));
      }
      return (IDataController<TValue>) controller;
    }
  }
}

namespace JetBrains.Application.UI.Components
{
  public interface IUIApplication
  {
    JetBrains.Application.Settings.SettingsStore Settings { get; }
  }

  [ShellComponent]
  public class UIApplication : IUIApplication
  {
    public UIApplication(JetBrains.Application.Settings.SettingsStore settings) { Settings = settings; }
    public JetBrains.Application.Settings.SettingsStore Settings { get; }
  }
}

namespace JetBrains.Application.UI.Options
{
  [AttributeUsage(AttributeTargets.Class)]
  public class OptionsPageAttribute : Attribute
  {
    public OptionsPageAttribute(string id, string name, Type icon) { Id = id; Name = name; }
    public string Id { get; }
    public string Name { get; }
    public double Sequence { get; set; }
    public string ParentId { get; set; }
    public string HelpKeyword { get; set; }
  }

  [ShellComponent] public class OptionsSettingsSmartContext { }
}

namespace JetBrains.Application.UI.Options.OptionsDialog
{
  public abstract class AEmptyOptionsPage { }
}

namespace JetBrains.Common.SubsystemsManagement.Settings
{
  public interface ISubsystemSettingManagerFactory { }

  public abstract class ProfilesEditorOptionsPageBase
  {
    protected ProfilesEditorOptionsPageBase(Lifetime lifetime, ISubsystemSettingManagerFactory factory,
      JetBrains.Application.UI.Options.OptionsSettingsSmartContext context) { }
  }
}

namespace JetBrains.Common.SubsystemsManagement.ShellComponents
{
  [JetBrains.Application.ShellComponent]
  public class SubsystemSettingManagerFactory : JetBrains.Common.SubsystemsManagement.Settings.ISubsystemSettingManagerFactory { }
}

namespace JetBrains.Application.Environment.RunsProducts
{
  [JetBrains.Application.ShellComponent] public class ProductConfigurations { }
}

namespace JetBrains.DotTrace.Ide.Core.Common.Options
{
  public abstract class DotTraceIdeSpecificGeneralOptions { }
}
