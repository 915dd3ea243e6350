/*
 * Supplies this XAML-backed resource dictionary to the shell as a component and asks for it to be
 * merged globally through its Target.
 */
using System.Windows;
using JetBrains.Application;
using JetBrains.Common.UI.Shell;
using JetBrains.Lifetimes;
using JetBrains.dotTraceInstant.ViewModel.Interface;
using JetBrains.Common.UI.WPF;



namespace JetBrains.dotTrace.VS.Templates {
    [ShellComponent]
    public partial class DotTraceVSResources : ResourceDictionary, IResourceProvider {
        /// <summary>
        /// InitializeComponent loads the entries declared in the partial class's markup into this
        /// dictionary.
        /// </summary>
        public DotTraceVSResources() {
            InitializeComponent();
        }

        public System.Windows.ResourceDictionary Resources {
            get { return this; }
        }

        public JetBrains.Common.UI.Shell.ResourcesTarget Target {
            get { return ResourcesTarget.GlobalMerged; }
        }
    }
}
