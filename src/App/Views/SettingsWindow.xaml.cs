/*
 * Shows a draggable dialog for choosing a folder path, kept under key "dev" in section "PATH" of
 * ToolBoxConfig.ini in the current directory. On load it reads the stored path, and if none is
 * stored it writes a default under the data directory. OK saves the text box value and notifies
 * listeners with success and the path. Close notifies them with failure. Listeners live in one
 * static delegate shared by every instance, so they stay registered until removed.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using BrineNix.ToolBox.Common;

namespace App.Views
{
    /// <summary>
    /// SettingsWindow.xaml 的交互逻辑
    /// </summary>
    public sealed partial class SettingsWindow : Window
    {
        /// <summary>
        /// Static, so a listener added once receives results from every SettingsWindow instance.
        /// </summary>
        private static EventHandler<StatusEventArgs> closeDialogHandler;
        private string devIniPath = Environment.CurrentDirectory + @"\ToolBoxConfig.ini";

        public SettingsWindow()
        {
            this.InitializeComponent();
        }

        public static void AddSaveListener(EventHandler<StatusEventArgs> handler)
        {
            EventHandler<StatusEventArgs> current = closeDialogHandler;
            EventHandler<StatusEventArgs> expected;
            do
            {
                expected = current;
                EventHandler<StatusEventArgs> combined = (EventHandler<StatusEventArgs>)Delegate.Combine(expected, handler);
                // The swap succeeds only if the field still holds what was read; otherwise the
                // loop retries with the newer list, so a concurrent add is not lost.
                current = Interlocked.CompareExchange(ref closeDialogHandler, combined, expected);
            }
            while (current != expected);
        }

        public static void RemoveSaveListener(EventHandler<StatusEventArgs> handler)
        {
            EventHandler<StatusEventArgs> current = closeDialogHandler;
            EventHandler<StatusEventArgs> expected;
            do
            {
                expected = current;
                // If the handler is not in the list, the list is left unchanged; removing the last
                // handler leaves the field null.
                EventHandler<StatusEventArgs> remaining = (EventHandler<StatusEventArgs>)Delegate.Remove(expected, handler);
                current = Interlocked.CompareExchange(ref closeDialogHandler, remaining, expected);
            }
            while (current != expected);
        }

        private void Button_Close_Click(object sender, RoutedEventArgs e)
        {
            StatusEventArgs status = new StatusEventArgs();
            status.Succeeded = false;
            // The null check covers the case where no listener has been registered.
            closeDialogHandler?.Invoke(this, status);
            this.Close();
        }

        /// <summary>
        /// 选择文件路径
        /// </summary>
        private void SelectPath_Btn_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.FolderBrowserDialog folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            if (folderBrowserDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                pathTextBox.Text = folderBrowserDialog.SelectedPath;
            }
        }

        private void grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // DragMove throws when the left button is no longer pressed, so the exception is
                // ignored.
                this.DragMove();
            }
            catch { }
        }

        private void ToolBoxDevDialog_OK_Click(object sender, RoutedEventArgs e)
        {
            string txt = this.pathTextBox.Text;
            // An empty box leaves the window open, with nothing saved and no listener notified.
            if (txt == string.Empty) return;
            IniFileHelper.WriteFileKeyContent("PATH", "dev", txt, this.devIniPath);
            StatusEventArgs status = new StatusEventArgs();
            status.Succeeded = true;
            status.Message = txt;
            closeDialogHandler?.Invoke(this, status);
            this.Close();
        }

        private void ToolBoxDevDialog_Loaded(object sender, RoutedEventArgs e)
        {
            string devEnvPath = AppState.EnsureDataDirectory();
            string inifileContent = IniFileHelper.ReadFileKeyContent("PATH", "dev", this.devIniPath);
            if (String.IsNullOrEmpty(inifileContent))
            {
                // The default is the data directory with "\AndroidSDK" appended. It is written
                // back so later loads find a stored value.
                inifileContent = devEnvPath + @"\AndroidSDK";
                IniFileHelper.WriteFileKeyContent("PATH", "dev", inifileContent, this.devIniPath);
            }

            this.pathTextBox.Text = inifileContent;
        }
    }
}
