namespace App.Views
{
    using System;
    using System.CodeDom.Compiler;
    using System.Diagnostics;
    using System.Windows;

    // MainWindow2 keeps its decompiled connectors, so the markup compiler's code for it is dropped (ToolBox.csproj)
    // and InitializeComponent is written here, as CirclePage has its own. isLoggedIn is the generated _contentLoaded.
    public sealed partial class MainWindow2
    {
        [DebuggerNonUserCode, GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent()
        {
            if (!this.isLoggedIn)
            {
                this.isLoggedIn = true;
                Uri resourceLocator = new Uri("/ToolBox;component/app/views/mainwindow2.xaml", UriKind.Relative);
                Application.LoadComponent(this, resourceLocator);
            }
        }
    }
}
