namespace App.Views
{
    using System;
    using System.CodeDom.Compiler;
    using System.Diagnostics;
    using System.Windows;

    // MainWindow2 has its own connectors (MainWindow2.Connect.cs, MainWindow2.StyleConnector.cs), so the markup
    // compiler's code for it is dropped (ToolBox.csproj) and InitializeComponent is here, as CirclePage has its own.
    public sealed partial class MainWindow2
    {
        [DebuggerNonUserCode, GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent()
        {
            if (!this.contentLoaded)
            {
                this.contentLoaded = true;
                Uri resourceLocator = new Uri("/ToolBox;component/app/views/mainwindow2.xaml", UriKind.Relative);
                Application.LoadComponent(this, resourceLocator);
            }
        }
    }
}
