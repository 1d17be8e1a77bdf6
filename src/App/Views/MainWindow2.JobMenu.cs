/*
 * Handles the job list's menu and button clicks in the main window. Most handlers first take a
 * GarnonexTask from the clicked control's Tag, or from the parent Grid's Tag when the sender is a
 * RadioButton. Local actions (stop, cancel, add, reupload) kill entries in runningProcesses and
 * edit the shared GarnonexTaskList and NeedUploadList on publicSaveClass, then set flags such as
 * UploadPending or taskListDirty. The delete and restart handlers call RenderingRepository first
 * and change the local lists only when the reply code is 200. Slower work is handed to small
 * context objects, which are either queued on the thread pool or posted to the Dispatcher.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BrineNix.ToolBox.Model.Data;
using BrineNix.ToolBox.Model.Entity;
using BrineNix.ToolBox.Model.Repository;

namespace App.Views
{
    public sealed partial class MainWindow2 : Window, INotifyPropertyChanged
    {
        #region events
        /// <summary>
        /// Deletes a job locally after the user confirms, but only when its status is -1 to -4. For
        /// status 0, 5 or 8 it only shows a wait notice. Any other status, a sender that is not a
        /// MenuItem, or an untagged item does nothing, and nothing is sent to the server here.
        /// </summary>
        private void OnStopTaskClick(object d, RoutedEventArgs e)
        {
            if (d is MenuItem menuItem)
            {
                var context = new StopTaskContext();
                context.Job = menuItem.Tag as GarnonexTask;
                if (context.Job != null)
                {
                    if (context.Job.taskStatus == -1 || context.Job.taskStatus == -2 || context.Job.taskStatus == -3 || context.Job.taskStatus == -4)
                    {
                        // The user's answer is read from the static MessageDialog.Confirmed right
                        // after Show returns; declining leaves the job untouched.
                        MessageDialog.Show(MessageKind.Question, string.Format("确定要删除作业[{0}]?", context.Job.taskAlias), string.Empty, string.Empty, StringDecoder.Decode(-2010409853));
                        if (!MessageDialog.Confirmed) return;
                        // runningProcesses is keyed by the job id string. A live process is killed
                        // and waited on for up to 100 ms, then dropped from the map. If no process
                        // exists, the list cleanup below still runs.
                        if (runningProcesses.TryGetValue(context.Job.id.ToString(), out Process process))
                        {
                            if (!process.HasExited)
                            {
                                process.Kill();
                                process.WaitForExit(100);
                            }
                            runningProcesses.TryRemove(context.Job.id.ToString(), out Process removedProcess);
                        }
                        // Clears UploadPending and removes the trimmed id from NeedUploadList,
                        // undoing what OnAddTaskClick sets up for a job.
                        UploadPending = false;
                        publicSaveClass.NeedUploadList.Remove(context.Job.id.ToString().Trim());
                        // FindLast with context.MatchesJob returns only the last matching entry,
                        // so if the job sits in the list twice, one copy remains.
                        var listedTask = publicSaveClass.GarnonexTaskList.FindLast(context.MatchesJob);
                        if (listedTask != null)
                        {
                            publicSaveClass.GarnonexTaskList.Remove(listedTask);
                        }
                        // Sets taskListDirty to mark the change and logs the manual delete with
                        // the job id.
                        taskListDirty = true;
                        Logger.GetInstance().Log(context.Job.id.ToString() + ":::手动删除,点击");
                    }
                    else if (context.Job.taskStatus == 0 || context.Job.taskStatus == 5 || context.Job.taskStatus == 8)
                    {
                        // Declining the first dialog returns. Accepting only shows a second
                        // notice, so in this branch the job is neither stopped nor removed.
                        MessageDialog.Show(MessageKind.Question, string.Format("作业[{0}]正在提交，请等提交完成后再删作业。", context.Job.taskAlias), string.Empty, string.Empty, StringDecoder.Decode(-2010409853));
                        if (!MessageDialog.Confirmed) return;
                        MessageDialog.Show(MessageKind.Information, string.Format("温馨提示，作业[{0}]正在提交请稍等！", context.Job.taskAlias), string.Empty, string.Empty, StringDecoder.Decode(-2010409853));
                    }
                }
            }
        }

        /// <summary>
        /// Queues a job for upload. The job comes from a MenuItem's or Button's Tag; any other
        /// sender, or a missing Tag, leaves Job null and nothing happens.
        /// </summary>
        internal void OnAddTaskClick(object d, RoutedEventArgs e)
        {
            var context = new AddTaskContext();
            context.Job = null;
            if (d is MenuItem menuItem)
            {
                context.Job = menuItem.Tag as GarnonexTask;
            }
            else if (d is Button button)
            {
                context.Job = button.Tag as GarnonexTask;
            }
            if (context.Job != null)
            {
                // The job goes into both shared lists, and UploadPending is set, before the
                // background work item is queued.
                publicSaveClass.GarnonexTaskList.Add(context.Job);
                publicSaveClass.NeedUploadList.Add(context.Job.id.ToString());
                UploadPending = true;
                // The one-argument QueueUserWorkItem passes null as state to context.Requeue,
                // which runs on a pool thread, so this handler returns without waiting.
                ThreadPool.QueueUserWorkItem(context.Requeue);
            }
        }

        /// <summary>
        /// Cancels a job at any status, with no confirmation. It ends at status -4, which is one of
        /// the statuses OnStopTaskClick will delete.
        /// </summary>
        private void OnCancelTaskClick(object d, RoutedEventArgs e)
        {
            var context = new CancelContext();
            context.Job = null;
            if (d is MenuItem menuItem)
            {
                context.Job = menuItem.Tag as GarnonexTask;
            }
            else if (d is Button button)
            {
                context.Job = button.Tag as GarnonexTask;
            }
            if (context.Job == null) return;
            // The status is set to -4 both inside this branch and after it, so the job ends at -4
            // whether or not a process was found.
            if (runningProcesses.TryGetValue(context.Job.id.ToString(), out Process process))
            {
                if (!process.HasExited)
                {
                    process.Kill();
                    process.WaitForExit(100);
                }
                context.Job.taskStatus = -4;
                runningProcesses.TryRemove(context.Job.id.ToString(), out Process removedProcess);
            }
            // Performs the same list cleanup as the stop handler, but leaves UploadPending as it
            // was.
            publicSaveClass.NeedUploadList.Remove(context.Job.id.ToString().Trim());
            var listedTask = publicSaveClass.GarnonexTaskList.FindLast(context.MatchesJob);
            if (listedTask != null)
            {
                publicSaveClass.GarnonexTaskList.Remove(listedTask);
            }
            context.Job.taskStatus = -4;
        }

        /// <summary>
        /// Closes the menu first, then opens the JSON file in the Index folder under the
        /// application's base directory. BaseDirectory ends with a path separator, so plain
        /// concatenation forms a valid path. Any exception is shown to the user and logged.
        /// </summary>
        private void OnOpenFolderClick(object d, RoutedEventArgs e)
        {
            try
            {
                SetMenuOpen(false);
                string execPath = AppDomain.CurrentDomain.BaseDirectory;
                string filename = execPath + "Index\\client_tools.json";
                // If the file is missing, the message comes from the SoftNotExistConfigFolder
                // resource and Process.Start is skipped.
                if (!File.Exists(filename))
                {
                    MessageDialog.Show(MessageKind.Information, FindResource("SoftNotExistConfigFolder").ToString(), StringDecoder.Decode(-2010409853));
                    return;
                }
                Process.Start(filename);
            }
            catch (Exception ex)
            {
                MessageDialog.Show(MessageKind.Error, ex.Message, null);
                Logger.GetInstance().Log(ex);
            }
        }

        /// <summary>
        /// BeginInvoke posts scope.DownloadResults to the window's dispatcher, so the handler
        /// returns before the work runs. The scope carries the sender and this window. The fixed
        /// log line is written on every click.
        /// </summary>
        private void OnDownloadResultsClick(object d, RoutedEventArgs e)
        {
            var scope = new DownloadScope();
            scope.Sender = d;
            scope.Main = this;
            Logger.GetInstance().Log("双击重启操作");
            Dispatcher.BeginInvoke(new Action(scope.DownloadResults));
        }

        /// <summary>
        /// Opens a job's output folder. Only Button senders that carry a task in their Tag are
        /// handled.
        /// </summary>
        private void OnOpenOutputClick(object d, RoutedEventArgs e)
        {
            string cachePath = string.Empty;
            if (d is Button button)
            {
                var task = button.Tag as GarnonexTask;
                if (task != null)
                {
                    // With isOpen 1, the loop scans every entry without breaking, so the last
                    // entry whose taskType matches the decoded value supplies cachePath. If no
                    // entry matches, cachePath stays empty and the bare locationOutput is tried.
                    if (task.isOpen == 1)
                    {
                        if (task.respRenderingTaskList != null && task.respRenderingTaskList.Count > 0)
                        {
                            for (int i = 0; i < task.respRenderingTaskList.Count; i++)
                            {
                                if (task.respRenderingTaskList[i].taskType == StringDecoder.Decode(-2010405728))
                                {
                                    cachePath = task.respRenderingTaskList[i].outputFileName;
                                }
                            }
                        }
                    }
                    else
                    {
                        cachePath = task.outputFileName;
                    }

                    // This is plain concatenation with no separator inserted. For example,
                    // "D:\out\" plus "job7" gives "D:\out\job7", but "D:\out" would give
                    // "D:\outjob7".
                    string outputPath = task.locationOutput + cachePath;
                    if (!Directory.Exists(outputPath))
                    {
                        // The fallback path is the returned drive path, then "/frame/output/",
                        // then outputFileName; cachePath is not used here. An empty drive path
                        // leaves outputPath unchanged, so the second check fails and only a log
                        // line is written.
                        string drivePath = GetFixedDriveWithMostSpace();
                        if (!string.IsNullOrEmpty(drivePath))
                        {
                            string realOutPath = drivePath + "/frame/output/";
                            outputPath = realOutPath + task.outputFileName;
                        }
                        if (Directory.Exists(outputPath))
                        {
                            Process.Start(outputPath);
                        }
                        else
                        {
                            Logger.GetInstance().Log(outputPath + "路径目录不存在，无法打开目录");
                        }
                    }
                    else
                    {
                        Process.Start(outputPath);
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same deferred pattern as the download handler: ReloadContext.ReloadJobs runs
        /// later on the dispatcher with the sender and this window.
        /// </summary>
        private void OnRefreshClick(object d, RoutedEventArgs e)
        {
            var context = new ReloadContext();
            context.Sender = d;
            context.Main = this;
            Dispatcher.BeginInvoke(new Action(context.ReloadJobs));
        }

        /// <summary>
        /// Declared static so it can be attached to any process's output event. At end of stream
        /// e.Data is null, and an empty line is logged.
        /// </summary>
        private static void OnProcessOutputReceived(object d, DataReceivedEventArgs e)
        {
            System.Text.StringBuilder output = new System.Text.StringBuilder();
            if (e.Data != null)
            {
                output.Append(e.Data);
            }
            Logger.GetInstance().Log(output.ToString());
        }

        /// <summary>
        /// Posts PreviewContext.OpenPreview to the dispatcher in the same way, carrying the sender
        /// and this window.
        /// </summary>
        private void OnOpenPreviewClick(object d, RoutedEventArgs e)
        {
            var context = new PreviewContext();
            context.Sender = d;
            context.Main = this;
            Dispatcher.BeginInvoke(new Action(context.OpenPreview));
        }

        /// <summary>
        /// Posts RefreshPanelContext.ReloadUploads to the dispatcher, carrying the sender and this
        /// window.
        /// </summary>
        private void OnRefreshPanelClick(object d, RoutedEventArgs e)
        {
            var context = new RefreshPanelContext();
            context.Sender = d;
            context.Main = this;
            Dispatcher.BeginInvoke(new Action(context.ReloadUploads));
        }

        /// <summary>
        /// Deletes a job on the server after a confirmation whose text comes from the
        /// CancelTaskSureCaption resource, formatted with the job alias.
        /// </summary>
        private void OnDeleteTaskClick(object d, RoutedEventArgs e)
        {
            var context = new DeleteTaskContext();
            MenuItem menuItem = d as MenuItem;
            context.Job = menuItem.Tag as GarnonexTask;
            if (context.Job != null)
            {
                string caption = FindResource("CancelTaskSureCaption").ToString();
                MessageDialog.Show(MessageKind.Question, string.Format(caption, context.Job.taskAlias), string.Empty, string.Empty, StringDecoder.Decode(-2010409853));
                if (!MessageDialog.Confirmed) return;
                // A reply of 200 prunes the settlement lists and sets RefreshRequested. A reply of
                // 500 shows a message. A null reply or any other code is silently ignored.
                RenderingResultData result = RenderingRepository.deletetask(context.Job.id.ToString());
                if (result != null && result.code == 200)
                {
                    // SettlementPaystatusTaskids is pruned only when the id was found in
                    // completeSettlementTaskIds, and only its last matching entry is removed.
                    if (publicSaveClass.completeSettlementTaskIds.Contains(context.Job.id))
                    {
                        publicSaveClass.completeSettlementTaskIds.Remove(context.Job.id);
                        var settledTask = publicSaveClass.SettlementPaystatusTaskids.FindLast(context.MatchesJob);
                        if (settledTask != null)
                        {
                            publicSaveClass.SettlementPaystatusTaskids.Remove(settledTask);
                        }
                    }
                    RefreshRequested = true;
                }
                else if (result != null && result.code == 500)
                {
                    MessageDialog.Show(MessageKind.Information, string.Format(StringDecoder.Decode(-2010390561), context.Job.taskAlias), null);
                }
            }
        }

        /// <summary>
        /// Shows the connection-mode panel over the overlay, hides MaskGrid, then has the panel
        /// present its choice with this window as owner.
        /// </summary>
        private void OnShowPanelClick(object d, RoutedEventArgs e)
        {
            RootGrid.Visibility = Visibility.Visible;
            connectionModePanel.Visibility = Visibility.Visible;
            OverlayRectangle.Visibility = Visibility.Visible;
            MaskGrid.Visibility = Visibility.Collapsed;
            connectionModePanel.ShowChoice(this);
        }

        /// <summary>
        /// Opens the account login page with the current user's SSO token in the query string.
        /// OnOpenUserPageClick and OnOpenSsoPageClick build the same address.
        /// </summary>
        private void OnOpenAccountPageClick(object d, RoutedEventArgs e)
        {
            string url = string.Format("http://account.example/login?token={0}&language=cn", AppState.GetCurrentUser().SSOToken);
            Process.Start(url);
        }

        /// <summary>
        /// Fills the cost and level labels from UserRepository.userLevel. A null result leaves the
        /// labels unchanged, and any exception is only logged.
        /// </summary>
        private void LoadUserLevel()
        {
            try
            {
                userLevelResult level = UserRepository.userLevel(AppState.GetCurrentUser().ID);
                if (level != null)
                {
                    // The converted value is discarded. A RenderCost that is not a decimal string
                    // throws here, before any label is written, so the catch leaves every label
                    // unchanged. A null RenderCost converts to 0 and does not throw.
                    Convert.ToDecimal(level.RenderCost);
                    accountCostText.Text = level.AccountCost;
                    renderCostText.Text = level.RenderCost;
                    rollCostLabel.Content = level.RollCost;
                    // Both the banner and the level text show the same value; for example,
                    // RenderLevel 3 gives "LV.3".
                    bannerLevelText.Text = string.Format("LV.{0}", level.RenderLevel);
                    levelText.Text = string.Format("LV.{0}", level.RenderLevel);
                }
            }
            catch (Exception ex)
            {
                Logger.GetInstance().Log("Exception:[userLevel]" + ex.Message);
            }
        }

        /// <summary>
        /// Binds the user's coupons to summaryItems, sorted by the CouponExpiry key. A null or
        /// empty reply leaves the previous ItemsSource in place. There is no catch here, so a
        /// failure reaches the caller.
        /// </summary>
        private void LoadCouponList()
        {
            CouponData<List<UserCoupon>> rolls = RenderingRepository.GetUserRolls(AppState.GetCurrentUser().ID.ToString());
            if (rolls != null && rolls.data != null && rolls.data.Count > 0)
            {
                // The delegate is created on the first call and cached in couponCodeSelector for
                // later calls.
                if (couponCodeSelector == null)
                {
                    couponCodeSelector = new Func<UserCoupon, string>(CouponExpiry);
                }
                // OrderBy is deferred: the sorted sequence is built when the items control
                // enumerates it, using the default string comparer on the key.
                summaryItems.ItemsSource = rolls.data.OrderBy(couponCodeSelector);
            }
        }

        /// <summary>
        /// Asks the server to restart the failed frames of one job. When the sender is not a
        /// MenuItem, it is treated as a RadioButton; the task is read from its parent Grid's Tag,
        /// and that Grid is collapsed.
        /// </summary>
        private void OnRestartFailedFramesClick(object d, RoutedEventArgs e)
        {
            var context = new RestartContext();
            context.Job = null;
            MenuItem menuItem = d as MenuItem;
            if (menuItem == null)
            {
                RadioButton radioButton = d as RadioButton;
                Grid grid = radioButton.Parent as Grid;
                if (grid != null)
                {
                    context.Job = grid.Tag as GarnonexTask;
                    grid.Visibility = Visibility.Collapsed;
                }
            }
            else
            {
                context.Job = menuItem.Tag as GarnonexTask;
            }
            if (context.Job != null)
            {
                // The request takes a list of ids, which here holds only this job, together with
                // publicSaveClass.platform.
                List<int> ids = new List<int>
                {
                    context.Job.id
                };
                RenderingResultData result = RenderingRepository.restartFailedFrames(ids, publicSaveClass.platform);
                if (result != null && result.code == 200)
                {
                    // On a 200 reply: taskIds gains the id once, the job is re-added to
                    // GarnonexTaskList, and the id is removed from completeTaskIds.
                    if (!publicSaveClass.taskIds.Contains(context.Job.id))
                    {
                        publicSaveClass.taskIds.Add(context.Job.id);
                    }
                    // The PaystatusTaskids pruning sits inside the null check for
                    // GarnonexTaskList, so it is skipped when that list is null.
                    if (publicSaveClass.GarnonexTaskList != null)
                    {
                        publicSaveClass.GarnonexTaskList.Add(context.Job);
                        var paidTask = publicSaveClass.PaystatusTaskids.FindLast(context.MatchesJob);
                        if (paidTask != null)
                        {
                            publicSaveClass.PaystatusTaskids.Remove(paidTask);
                        }
                    }
                    if (publicSaveClass.completeTaskIds.Contains(context.Job.id))
                    {
                        publicSaveClass.completeTaskIds.Remove(context.Job.id);
                    }
                    RefreshRequested = true;
                }
            }
        }

        /// <summary>
        /// Builds the same token login address as OnOpenAccountPageClick and opens it.
        /// </summary>
        private void OnOpenUserPageClick(object d, RoutedEventArgs e)
        {
            string url = string.Format("http://account.example/login?token={0}&language=cn", AppState.GetCurrentUser().SSOToken);
            Process.Start(url);
        }

        /// <summary>
        /// Switches the right side to the coupon summary. ListBorder's visibility is saved to
        /// RightContentIsOpen before ListBorder is collapsed, so the earlier state is kept.
        /// </summary>
        private void OnShowRollInfoClick(object d, RoutedEventArgs e)
        {
            if (ListBorder.Visibility == Visibility.Visible)
            {
                publicSaveClass.RightContentIsOpen = true;
            }
            else
            {
                publicSaveClass.RightContentIsOpen = false;
            }
            toolsGrid.Visibility = Visibility.Collapsed;
            ListBorder.Visibility = Visibility.Collapsed;
            couponSummaryGrid.Visibility = Visibility.Visible;
            ErrorBorder.Visibility = Visibility.Visible;
            cancelButton.Visibility = Visibility.Collapsed;
            restoreButton.Visibility = Visibility.Collapsed;
            // A null reply shows a decoded title and hides the total and dot. On success, the
            // coupon type picks which of the three text blocks is filled and clears the other two.
            // A type outside 0 to 2 leaves them as they were, though the expiry text is still
            // written. On failure, roll.message goes into the date text.
            CouponData<CouponDetail> roll = RenderingRepository.GetRollOnTkClientClick(AppState.GetCurrentUser().ID.ToString());
            if (roll == null)
            {
                summaryTitleRun.Text = StringDecoder.Decode(-2010391342);
                summaryTotalText.Visibility = Visibility.Collapsed;
                statusDot.Visibility = Visibility.Collapsed;
                // Width is set to 430 in both branches.
                Width = 430;
            }
            else
            {
                if (roll.success)
                {
                    if (roll.data.type == 0)
                    {
                        summaryTitleText.Text = string.Format(StringDecoder.Decode(-2010391315), roll.data.value);
                        summaryValueText.Text = string.Empty;
                        summaryNoteText.Text = string.Empty;
                    }
                    else if (roll.data.type == 1)
                    {
                        summaryValueText.Text = string.Format(StringDecoder.Decode(-2010391304), roll.data.value);
                        summaryTitleText.Text = string.Empty;
                        summaryNoteText.Text = string.Empty;
                    }
                    else if (roll.data.type == 2)
                    {
                        summaryNoteText.Text = string.Format(StringDecoder.Decode(-2010391405), new object[0]);
                        summaryValueText.Text = string.Empty;
                        summaryTitleText.Text = string.Empty;
                    }
                    summaryTotalRun.Text = roll.data.ExpiredTimeString;
                }
                else
                {
                    summaryTitleText.Text = string.Empty;
                    summaryValueText.Text = string.Empty;
                    summaryNoteText.Text = string.Empty;
                    summaryDateText.Text = roll.message;
                    summaryTotalText.Visibility = Visibility.Collapsed;
                    statusDot.Visibility = Visibility.Collapsed;
                }
                Width = 430;
            }
            // These run after either branch, so the level and coupon list refresh even when the
            // coupon request returned null.
            LoadUserLevel();
            LoadCouponList();
        }

        /// <summary>
        /// Collapses the overlay together with every panel the show handlers can open inside
        /// RootGrid.
        /// </summary>
        private void OnHidePanelsClick(object d, RoutedEventArgs e)
        {
            RootGrid.Visibility = Visibility.Collapsed;
            OverlayRectangle.Visibility = Visibility.Collapsed;
            connectionModePanel.Visibility = Visibility.Collapsed;
            updateGrid.Visibility = Visibility.Collapsed;
            accountInfoView.Visibility = Visibility.Collapsed;
            SidePanelHost.Visibility = Visibility.Collapsed;
        }

        private void OnOpenSsoPageClick(object d, MouseButtonEventArgs e)
        {
            string url = string.Format("http://account.example/login?token={0}&language=cn", AppState.GetCurrentUser().SSOToken);
            Process.Start(url);
        }

        /// <summary>
        /// Behaves the same as OnAddTaskClick: it adds the job to both lists, sets UploadPending
        /// and queues Requeue on the thread pool.
        /// </summary>
        private void OnReuploadClick(object d, RoutedEventArgs e)
        {
            var context = new RequeueContext();
            context.Job = null;
            if (d is MenuItem menuItem)
            {
                context.Job = menuItem.Tag as GarnonexTask;
            }
            else if (d is Button button)
            {
                context.Job = button.Tag as GarnonexTask;
            }
            if (context.Job != null)
            {
                publicSaveClass.GarnonexTaskList.Add(context.Job);
                publicSaveClass.NeedUploadList.Add(context.Job.id.ToString());
                UploadPending = true;
                ThreadPool.QueueUserWorkItem(context.Requeue);
            }
        }

        /// <summary>
        /// Shows the update panel under the overlay and collapses the settings and list panels.
        /// </summary>
        private void OnShowRenderPanelClick(object d, RoutedEventArgs e)
        {
            RootGrid.Visibility = Visibility.Visible;
            updateGrid.Visibility = Visibility.Visible;
            OverlayRectangle.Visibility = Visibility.Visible;
            MaskGrid.Visibility = Visibility.Collapsed;
            SettingsPanel.Visibility = Visibility.Collapsed;
            OverlayGrid.Visibility = Visibility.Visible;
            ListPanel.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Starts payment for a job. Current payment data is fetched from the server, and local
        /// state decides whether paying is allowed.
        /// </summary>
        private void OnPayTaskClick(object d, RoutedEventArgs e)
        {
            if (d is Button button)
            {
                var context = new PayContext();
                context.Task = button.Tag as GarnonexTask;
                if (context.Task != null)
                {
                    RenderingTask renderingTask = RenderingRepository.gettaskbyid(context.Task.id.ToString());
                    // Only PaymentStatus 1 or 3 continues. A null task or any other status returns
                    // silently.
                    if (renderingTask != null && (renderingTask.PaymentStatus == 1 || renderingTask.PaymentStatus == 3))
                    {
                        // Local statuses 10, 20 and 23 block payment, with a message that names
                        // the job id.
                        if (context.Task.taskStatus == 10 || context.Task.taskStatus == 20 || context.Task.taskStatus == 23)
                        {
                            string message = string.Format("作业[{0}]正在结算中,无法修改作业，请稍后再试！", context.Task.id.ToString());
                            MessageDialog.Show(MessageKind.Information, message, null);
                            return;
                        }
                        // If context.MatchesId finds the job in GarnonexTaskList, the user is told
                        // to stop it first and nothing opens.
                        var runningTask = publicSaveClass.GarnonexTaskList.FindLast(context.MatchesId);
                        if (runningTask != null)
                        {
                            string message = string.Format("请先停止作业{0}!", context.Task.id.ToString());
                            MessageDialog.Show(MessageKind.Information, message, null);
                        }
                        else
                        {
                            // Opens the browser page with the token and task id, then shows
                            // CouponSelectionWindow modally with the id and the server-side cost.
                            // ShowDialog blocks until that window closes.
                            string url = string.Format("http://account.example/login?token={0}&taskId={1}", AppState.GetCurrentUser().SSOToken, context.Task.id.ToString());
                            Process.Start(url);
                            new CouponSelectionWindow(context.Task.id.ToString(), renderingTask.Cost).ShowDialog();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Deletes a finished job on the server. Unlike OnDeleteTaskClick, it accepts a MenuItem, a
        /// RadioButton (read through its parent Grid, which is hidden), or a Button, and it cleans
        /// up the completion lists.
        /// </summary>
        private void OnDeleteResultClick(object d, RoutedEventArgs e)
        {
            var context = new DeleteResultContext();
            context.Job = null;
            MenuItem menuItem = d as MenuItem;
            if (menuItem == null)
            {
                RadioButton radioButton = d as RadioButton;
                if (radioButton != null)
                {
                    Grid grid = radioButton.Parent as Grid;
                    if (grid != null)
                    {
                        context.Job = grid.Tag as GarnonexTask;
                        grid.Visibility = Visibility.Collapsed;
                    }
                }
                else if (d is Button button)
                {
                    context.Job = button.Tag as GarnonexTask;
                }
            }
            else
            {
                context.Job = menuItem.Tag as GarnonexTask;
            }
            if (context.Job != null)
            {
                string caption = FindResource("CancelTaskSureCaption").ToString();
                MessageDialog.Show(MessageKind.Question, string.Format(caption, context.Job.taskAlias), string.Empty, string.Empty, StringDecoder.Decode(-2010409853));
                if (!MessageDialog.Confirmed) return;
                RenderingResultData result = RenderingRepository.deletetask(context.Job.id.ToString());
                if (result != null && result.code == 200)
                {
                    // completeTaskIds4 and completeTaskIds9 are pruned only when the id is in
                    // completeTaskIds. PaystatusTaskids loses its last matching entry in every
                    // case.
                    if (publicSaveClass.completeTaskIds.Contains(context.Job.id))
                    {
                        publicSaveClass.completeTaskIds.Remove(context.Job.id);
                        publicSaveClass.completeTaskIds4.Remove(context.Job.id);
                        publicSaveClass.completeTaskIds9.Remove(context.Job.id);
                    }
                    var paidTask = publicSaveClass.PaystatusTaskids.FindLast(context.MatchesJob);
                    if (paidTask != null)
                    {
                        publicSaveClass.PaystatusTaskids.Remove(paidTask);
                    }
                    RefreshRequested = true;
                }
                else if (result != null && result.code == 500)
                {
                    MessageDialog.Show(MessageKind.Information, string.Format(StringDecoder.Decode(-2010390561), context.Job.taskAlias), null);
                }
            }
        }

        /// <summary>
        /// Navigates to the gift-card page through NavigateTo.
        /// </summary>
        private void OnOpenGiftCardClick(object d, RoutedEventArgs e)
        {
            NavigateTo("http://gift.example/?giftCard=1", false);
        }

        /// <summary>
        /// Saves the window's Top and Left before anything else, even when no task is found. The
        /// sender is resolved the same way as in OnDeleteResultClick.
        /// </summary>
        private void OnShowTaskDetailClick(object d, RoutedEventArgs e)
        {
            MainWindowPosition.SavedTop(Top);
            MainWindowPosition.SavedLeft(Left);
            GarnonexTask task = null;
            MenuItem menuItem = d as MenuItem;
            if (menuItem == null)
            {
                RadioButton radioButton = d as RadioButton;
                if (radioButton != null)
                {
                    Grid grid = radioButton.Parent as Grid;
                    if (grid != null)
                    {
                        task = grid.Tag as GarnonexTask;
                        grid.Visibility = Visibility.Collapsed;
                    }
                }
                else if (d is Button button)
                {
                    task = button.Tag as GarnonexTask;
                }
            }
            else
            {
                task = menuItem.Tag as GarnonexTask;
            }
            if (task != null)
            {
                // Switches the right side to the detail view at width 710, compared with 430 for
                // the coupon summary. Each click puts a new RenderTaskDetailPage into the frame.
                ListBorder.Visibility = Visibility.Visible;
                ErrorBorder.Visibility = Visibility.Collapsed;
                Width = 710;
                ContentFrame.Content = new RenderTaskDetailPage(task);
            }
        }
        #endregion
    }
}
