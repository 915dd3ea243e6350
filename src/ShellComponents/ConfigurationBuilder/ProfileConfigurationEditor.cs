/*
 * Shell component that edits a profile configuration by showing it in a modal WPF dialog bound to
 * the shell's lifetime. Through IHideImplementation it stands in for
 * ProfileConfigurationEditorBase, and Edit returns the dialog controller's result unchanged.
 */
using System;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.Components;
using JetBrains.Common.Util.ViewModel.ModalWindows;
using JetBrains.DotTrace.Ide.Core.Common.Interfaces;
using JetBrains.DotTrace.Ide.Core.Common.ShellComponents.Profiling;
using JetBrains.dotTrace.Home.GUI.WPF.Assembler.Scoping;
using JetBrains.Lifetimes;
using JetBrains.Profiler.Configuration;

namespace JetBrains.dotTrace.VS.Product.ShellComponents.ConfigurationBuilder
{
  [ShellComponent]
  public class ProfileConfigurationEditor : IProfileConfigurationEditor, IHideImplementation<ProfileConfigurationEditorBase>
  {
    private readonly Lifetime myLifetime;
    private readonly IDotTraceHomeScopeShellDependencies myShell;
    private readonly IWpfDialogController myDialogController;

    public ProfileConfigurationEditor(
      Lifetime lifetime,
      [NotNull] IDotTraceHomeScopeShellDependencies shell,
      [NotNull] IWpfDialogController dialogController)
    {
      // This lifetime is passed to every dialog that Edit shows.
      this.myLifetime = lifetime;
      // Null dependencies fail at construction with ArgumentNullException, not later on the first
      // Edit.
      this.myShell = shell ?? throw new ArgumentNullException(nameof (shell));
      this.myDialogController = dialogController ?? throw new ArgumentNullException(nameof (dialogController));
    }

    /// <summary>
    /// Opens the configuration dialog on the configuration; true when the user confirmed it.
    /// </summary>
    public bool Edit(ProfileConfiguration configuration, string title)
    {
      return this.myDialogController.ShowDialog(this.myLifetime, title, configuration);
    }
  }
}
