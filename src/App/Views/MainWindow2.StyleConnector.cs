namespace App.Views
{
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Runtime.InteropServices;
    using System.Threading;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Markup;

    public sealed partial class MainWindow2 : Window, INotifyPropertyChanged, IComponentConnector, IStyleConnector
    {
        [GeneratedCode("PresentationBuildTasks", "4.0.0.0"), DebuggerNonUserCode, EditorBrowsable(EditorBrowsableState.Never)]
        void IStyleConnector.Connect(int connectionId, object target)
        {
            EventSetter setter;
            switch (connectionId)
            {
                case 2:
                    setter = new EventSetter {
                        Event = UIElement.PreviewMouseMoveEvent,
                        Handler = new System.Windows.Input.MouseEventHandler(this.StartItemDrag)
                    };
                    ((Style) target).Setters.Add(setter);
                    setter = new EventSetter {
                        Event = UIElement.PreviewMouseLeftButtonDownEvent,
                        Handler = new MouseButtonEventHandler(this.OnCaptureMousePosition)
                    };
                    ((Style) target).Setters.Add(setter);
                    setter = new EventSetter {
                        Event = UIElement.PreviewMouseRightButtonDownEvent,
                        Handler = new MouseButtonEventHandler(this.OnItemMouseUp)
                    };
                    ((Style) target).Setters.Add(setter);
                    return;

                case 3:
                    setter = new EventSetter {
                        Event = UIElement.PreviewMouseLeftButtonDownEvent,
                        Handler = new MouseButtonEventHandler(this.OnToolItemMouseDown)
                    };
                    ((Style) target).Setters.Add(setter);
                    setter = new EventSetter {
                        Event = UIElement.PreviewMouseRightButtonDownEvent,
                        Handler = new MouseButtonEventHandler(this.OnItemMouseUp)
                    };
                    ((Style) target).Setters.Add(setter);
                    return;

                case 38:
                    ((MenuItem) target).Click += new RoutedEventHandler(this.OpenToolOfRow);
                    return;

                case 39:
                    ((MenuItem) target).Click += new RoutedEventHandler(this.OpenToolOfRow);
                    return;

                case 40:
                    ((System.Windows.Controls.Image) target).MouseEnter += new System.Windows.Input.MouseEventHandler(this.ShowHoverPopup);
                    ((System.Windows.Controls.Image) target).MouseLeave += new System.Windows.Input.MouseEventHandler(this.HideHoverPopup);
                    return;

                case 78:
                    ((MenuItem) target).Click += new RoutedEventHandler(this.OpenSelectedDeveloperTool);
                    return;

                case 79:
                    ((MenuItem) target).Click += new RoutedEventHandler(this.OpenSelectedDeveloperTool);
                    return;

                case 80:
                    ((System.Windows.Controls.Image) target).MouseEnter += new System.Windows.Input.MouseEventHandler(this.ShowHoverPopup);
                    ((System.Windows.Controls.Image) target).MouseLeave += new System.Windows.Input.MouseEventHandler(this.HideHoverPopup);
                    return;

                case 81:
                    ((Grid) target).MouseLeftButtonDown += new MouseButtonEventHandler(this.ClearListSelection);
                    return;

                case 82:
                    ((TextBlock) target).MouseLeftButtonDown += new MouseButtonEventHandler(this.OpenFeedbackPage);
                    return;

                case 83:
                    ((TextBlock) target).MouseLeftButtonDown += new MouseButtonEventHandler(this.OpenFeedbackPage);
                    return;

                case 84:
                    ((Button) target).Click += new RoutedEventHandler(this.OnOpenNewsClick);
                    return;

                case 91:
                    ((System.Windows.Controls.Image) target).PreviewMouseDown += new MouseButtonEventHandler(this.HandleCancelClick);
                    return;

                case 92:
                    ((System.Windows.Controls.Image) target).PreviewMouseDown += new MouseButtonEventHandler(this.EnqueueMaterialClick);
                    return;

                case 100:
                    ((System.Windows.Controls.Image) target).PreviewMouseDown += new MouseButtonEventHandler(this.HandleCollectionRemove);
                    return;

                case 101:
                    ((System.Windows.Controls.Image) target).PreviewMouseDown += new MouseButtonEventHandler(this.EnqueueImageTap);
                    return;

                case 109:
                    ((System.Windows.Controls.Image) target).PreviewMouseDown += new MouseButtonEventHandler(this.HandleDownloadClick);
                    return;

                case 110:
                    ((System.Windows.Controls.Image) target).PreviewMouseDown += new MouseButtonEventHandler(this.EnqueueImageClick);
                    return;

                case 112:
                    ((StackPanel) target).PreviewMouseDown += new MouseButtonEventHandler(this.ToggleSidePanel);
                    return;

                case 113:
                    ((StackPanel) target).PreviewMouseLeftButtonUp += new MouseButtonEventHandler(this.ToggleCategoryItems);
                    return;

                case 114:
                    ((System.Windows.Controls.Image) target).PreviewMouseDown += new MouseButtonEventHandler(this.HandleCancelClick);
                    return;

                case 115:
                    ((System.Windows.Controls.Image) target).PreviewMouseDown += new MouseButtonEventHandler(this.EnqueueMaterialClick);
                    return;

                case 116:
                    ((StackPanel) target).PreviewMouseDown += new MouseButtonEventHandler(this.ToggleFavouritesPanels);
                    return;

                case 120:
                    ((Button) target).Click += new RoutedEventHandler(this.OnShowPanelClick);
                    return;

                case 127:
                    ((MenuItem) target).Click += new RoutedEventHandler(this.OnAddTaskClick);
                    return;

                case 128:
                    ((MenuItem) target).Click += new RoutedEventHandler(this.OnReuploadClick);
                    return;

                case 129:
                    ((MenuItem) target).Click += new RoutedEventHandler(this.OnCancelTaskClick);
                    return;

                case 130:
                    ((MenuItem) target).Click += new RoutedEventHandler(this.AbortSelectedTask);
                    return;

                case 131:
                    ((MenuItem) target).Click += new RoutedEventHandler(this.OnStopTaskClick);
                    return;

                case 132:
                    ((Button) target).Click += new RoutedEventHandler(this.OnRefreshPanelClick);
                    return;

                case 133:
                    ((Button) target).Click += new RoutedEventHandler(this.OnCancelTaskClick);
                    return;

                case 134:
                    ((Button) target).Click += new RoutedEventHandler(this.OnAddTaskClick);
                    return;

                case 135:
                    ((Button) target).Click += new RoutedEventHandler(this.AbortSelectedTask);
                    return;

                case 138:
                    ((MenuItem) target).Click += new RoutedEventHandler(this.RestartSelectedTask);
                    return;

                case 139:
                    ((MenuItem) target).Click += new RoutedEventHandler(this.OnRestartFailedFramesClick);
                    return;

                case 140:
                    ((MenuItem) target).Click += new RoutedEventHandler(this.OnDownloadResultsClick);
                    return;

                case 141:
                    ((MenuItem) target).Click += new RoutedEventHandler(this.OnDeleteResultClick);
                    return;

                case 142:
                    ((MenuItem) target).Click += new RoutedEventHandler(this.OnShowTaskDetailClick);
                    return;

                case 143:
                    ((Button) target).Click += new RoutedEventHandler(this.OnOpenPreviewClick);
                    return;

                case 144:
                    ((Button) target).Click += new RoutedEventHandler(this.OnRefreshClick);
                    return;

                case 145:
                    ((Button) target).Click += new RoutedEventHandler(this.OnOpenOutputClick);
                    return;

                case 146:
                    ((Button) target).Click += new RoutedEventHandler(this.RestartSelectedTask);
                    return;

                case 147:
                    ((Button) target).Click += new RoutedEventHandler(this.OnDeleteResultClick);
                    return;

                case 157:
                    ((MenuItem) target).Click += new RoutedEventHandler(this.OnRestartFailedFramesClick);
                    return;

                case 158:
                    ((MenuItem) target).Click += new RoutedEventHandler(this.OnDownloadResultsClick);
                    return;

                case 159:
                    ((MenuItem) target).Click += new RoutedEventHandler(this.OnDeleteTaskClick);
                    return;

                case 160:
                    ((MenuItem) target).Click += new RoutedEventHandler(this.OnShowTaskDetailClick);
                    return;

                case 161:
                    ((Button) target).Click += new RoutedEventHandler(this.OnRefreshClick);
                    return;

                case 162:
                    ((Button) target).Click += new RoutedEventHandler(this.OnOpenPreviewClick);
                    return;

                case 163:
                    ((Button) target).Click += new RoutedEventHandler(this.OnOpenOutputClick);
                    return;

                case 164:
                    ((Button) target).Click += new RoutedEventHandler(this.OnPanelActionClick);
                    return;

                case 179:
                    ((MenuItem) target).Click += new RoutedEventHandler(this.OpenSelectedKitTool);
                    return;

                case 180:
                    ((MenuItem) target).Click += new RoutedEventHandler(this.OpenSelectedKitTool);
                    return;

                case 181:
                    ((System.Windows.Controls.Image) target).MouseEnter += new System.Windows.Input.MouseEventHandler(this.ShowHoverPopup);
                    ((System.Windows.Controls.Image) target).MouseLeave += new System.Windows.Input.MouseEventHandler(this.HideHoverPopup);
                    return;

                case 182:
                    ((TextBlock) target).MouseLeftButtonDown += new MouseButtonEventHandler(this.OpenFeedbackPage);
                    return;

                case 184:
                    ((MenuItem) target).Click += new RoutedEventHandler(this.OpenSelectedKitTool);
                    return;

                case 185:
                    ((MenuItem) target).Click += new RoutedEventHandler(this.OpenSelectedKitTool);
                    return;

                case 186:
                    ((System.Windows.Controls.Image) target).MouseEnter += new System.Windows.Input.MouseEventHandler(this.ShowHoverPopup);
                    ((System.Windows.Controls.Image) target).MouseLeave += new System.Windows.Input.MouseEventHandler(this.HideHoverPopup);
                    return;

                case 192:
                    ((MenuItem) target).Click += new RoutedEventHandler(this.RestartSelectedTask);
                    return;

                case 193:
                    ((MenuItem) target).Click += new RoutedEventHandler(this.OnRestartFailedFramesClick);
                    return;

                case 194:
                    ((MenuItem) target).Click += new RoutedEventHandler(this.OnDownloadResultsClick);
                    return;

                case 195:
                    ((MenuItem) target).Click += new RoutedEventHandler(this.OnDeleteTaskClick);
                    return;

                case 196:
                    ((MenuItem) target).Click += new RoutedEventHandler(this.OnShowTaskDetailClick);
                    return;

                case 197:
                    ((Button) target).Click += new RoutedEventHandler(this.OnOpenPreviewClick);
                    return;

                case 198:
                    ((Button) target).Click += new RoutedEventHandler(this.OnRefreshClick);
                    return;

                case 199:
                    ((Button) target).Click += new RoutedEventHandler(this.OnOpenOutputClick);
                    return;

                case 200:
                    ((Button) target).Click += new RoutedEventHandler(this.RestartSelectedTask);
                    return;

                case 201:
                    ((Button) target).Click += new RoutedEventHandler(this.OnDeleteResultClick);
                    return;

                case 207:
                    ((MenuItem) target).Click += new RoutedEventHandler(this.OpenToolOfRow);
                    return;

                case 208:
                    ((MenuItem) target).Click += new RoutedEventHandler(this.OpenToolOfRow);
                    return;

                case 209:
                    ((System.Windows.Controls.Image) target).MouseEnter += new System.Windows.Input.MouseEventHandler(this.ShowHoverPopup);
                    ((System.Windows.Controls.Image) target).MouseLeave += new System.Windows.Input.MouseEventHandler(this.HideHoverPopup);
                    return;

                case 210:
                    ((Button) target).Click += new RoutedEventHandler(this.OnTaskActionClick);
                    return;

                case 214:
                    ((MenuItem) target).Click += new RoutedEventHandler(this.OpenSelectedHistoryTool);
                    return;

                case 215:
                    ((MenuItem) target).Click += new RoutedEventHandler(this.OpenSelectedHistoryTool);
                    return;

                case 216:
                    ((System.Windows.Controls.Image) target).MouseEnter += new System.Windows.Input.MouseEventHandler(this.ShowHoverPopup);
                    ((System.Windows.Controls.Image) target).MouseLeave += new System.Windows.Input.MouseEventHandler(this.HideHoverPopup);
                    return;

                case 217:
                    ((System.Windows.Shapes.Path) target).MouseLeftButtonDown += new MouseButtonEventHandler(this.StartHandleDrag);
                    return;

                case 218:
                    ((TextBlock) target).MouseLeftButtonDown += new MouseButtonEventHandler(this.OpenFeedbackPage);
                    return;
            }
        }

        private void ReturnToLists(string varSelect)
        {
            base.Width = 710.0;
            this.ListBorder.Visibility = Visibility.Collapsed;
            this.ErrorBorder.Visibility = Visibility.Visible;
            this.ContentFrame.Content = null;
        }

        private void HideOverlay(string isChecked)
        {
            this.RootGrid.Visibility = Visibility.Collapsed;
            this.OverlayRectangle.Visibility = Visibility.Collapsed;
        }

        private static void LogStartup()
        {
            Logger.GetInstance().Log(StringDecoder.Decode(-2010394768));
        }

        private static void RecordUpdateFailure(string message, int? progressPercent)
        {
            if (message.Equals(StringDecoder.Decode(-2010394851), StringComparison.OrdinalIgnoreCase))
            {
                updateFailed = true;
            }
        }

        private void RunUpdateStep(string fileName, string argument, int? progressPercent)
        {
            UpdateContext context = new UpdateContext();
            context.Argument = argument;
            context.Main = this;
            string[] parts = fileName.Split(new char[] { '.' });
            string extension = parts[parts.Length - 1];
            if (extension.Equals(StringDecoder.Decode(-2010394848)))
            {
                ThreadPool.QueueUserWorkItem(new WaitCallback(context.Run));
            }
            else if (extension.Equals(StringDecoder.Decode(-2010394830)))
            {
                this.Dispatcher.Invoke(new Action(context.Run));
            }
            if (extension.Equals(StringDecoder.Decode(-2010394684)))
            {
                ThreadPool.QueueUserWorkItem(new WaitCallback(context.Finish));
            }
        }

        private static void ScheduleShutdown()
        {
            if (refreshToolsAction == null)
            {
                refreshToolsAction = new Action(FinishUpdate);
            }
            System.Windows.Application.Current.Dispatcher.BeginInvoke(refreshToolsAction, new object[0]);
        }

        private static void FinishUpdate()
        {
            Thread.CurrentThread.IsBackground = true;
            Logger.GetInstance().Log(StringDecoder.Decode(-2010394680));
            if (updateFailed)
            {
                MessageDialog.Show(MessageKind.Warning, StringDecoder.Decode(-2010394625), null);
                if (MessageDialog.Confirmed)
                {
                    Process.Start(AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\') + StringDecoder.Decode(-2010408134));
                }
            }
            else
            {
                MessageDialog.Show(MessageKind.Warning, StringDecoder.Decode(-2010394718), null);
                if (MessageDialog.Confirmed)
                {
                    Process.Start(Environment.CurrentDirectory + StringDecoder.Decode(-2010408158));
                }
            }
            System.Windows.Application.Current.Shutdown();
            Process.GetCurrentProcess().Kill();
        }
    }
}
