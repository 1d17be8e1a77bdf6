using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using BrineNix.ToolBox.Model.Data;
using BrineNix.ToolBox.Model.Entity;
using BrineNix.ToolBox.Model.Repository;

namespace App.Views
{
    public sealed partial class MainWindow4 : Window
    {
        [DllImport("user32.dll", EntryPoint = "SwitchToThisWindow")]
        public static extern void SwitchToThisWindow(IntPtr hWnd, bool altTab);

        [DllImport("user32.dll", EntryPoint = "GetCursorPos", CharSet = CharSet.Auto)]
        public static extern bool GetCursorPos(out CursorHelper.NativePoint point);

        #region 切换渲染类型
        private void MenuSwitch_MouseDown(object sender, RoutedEventArgs e)
        {
            OverlayGrid.Visibility = Visibility.Collapsed;
            ProgressGrid.Visibility = Visibility.Collapsed;
            OverlayBorder.Visibility = Visibility.Collapsed;
            ShareGrid.Visibility = Visibility.Collapsed;
            DetailGrid.Visibility = Visibility.Collapsed;
            ListControl.Visibility = Visibility.Collapsed;
            ShareControl.Visibility = Visibility.Collapsed;
            StatusControl.Visibility = Visibility.Collapsed;
            SidebarControl.Visibility = Visibility.Collapsed;
        }
        #endregion


        #region 账户管理
        private void webControl2_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            string uri = string.Format(StringDecoder.Decode(-2010391386), AppState.GetCurrentUser().SSOToken);
            Process.Start(uri);
        }
        #endregion

        #region 我的渲云
        #region Menu栏
        private void MenumyRending_MouseDown(object sender, RoutedEventArgs e)
        {
            TipGrid.Visibility = Visibility.Collapsed;
            HintGrid.Visibility = Visibility.Collapsed;
            NoticeGrid.Visibility = Visibility.Collapsed;
        }
        #endregion

        private void ClickLoginOutBtn(object sender, RoutedEventArgs e)
        {
            MainWindow2.UploadPending = true;
            mainWindow.OnLogoutClick(sender, e);
        }



        private void Rendering_MouseDown(object sender, RoutedEventArgs e)
        {
            OverlayGrid.Visibility = Visibility.Visible;
            ShareControl.Visibility = Visibility.Visible;
            OverlayBorder.Visibility = Visibility.Visible;
        }


        private void OnPayTaskClick(object sender, RoutedEventArgs e)
        {
            Button s = sender as Button;
            if (s != null)
            {
                TaskContext context = new TaskContext();

                context.task = s.Tag as GarnonexTask;
                if (context.task == null)
                    return;

                int id = context.task.id;
                RenderingTask renderingTask = RenderingRepository.gettaskbyid(id.ToString());
                if (renderingTask != null && (renderingTask.PaymentStatus == 1 || renderingTask.PaymentStatus == 3))
                {
                    int taskStatus = context.task.taskStatus;
                    if (taskStatus == 10 || taskStatus == 20 || taskStatus == 23)
                    {

                        string message = string.Format(StringDecoder.Decode(-2010404082), context.task.id.ToString());
                        MessageDialog.Show(MessageKind.Information, message, null);
                        return;
                    }

                    GarnonexTask garnonexTask = publicSaveClass.GarnonexTaskList.FindLast(context.IsSameTask);
                    if (garnonexTask != null)
                    {
                        string message = string.Format(StringDecoder.Decode(-2010403877), context.task.id.ToString());
                        MessageDialog.Show(MessageKind.Information, message, null);
                        return;
                    }
                    string urls = string.Format(StringDecoder.Decode(-2010391367), AppState.GetCurrentUser().SSOToken, context.task.id.ToString());
                    Process.Start(urls);
                }
            }
        }
        #endregion

        #region 任务菜单
        private void windowinfoMenu_PopupOpened(object sender, RoutedEventArgs e)
        {
            MainWindowPosition.SavedTop(Top);
            MainWindowPosition.SavedLeft(Left);
        }

        /// <summary>
        /// 删除任务
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OndeleteTask(object sender, RoutedEventArgs e)
        {
            DeleteContext deleteContext = new DeleteContext();
            MenuItem s = sender as MenuItem;
            deleteContext.TargetTask = s.Tag as GarnonexTask;
            if (deleteContext.TargetTask == null)
                return;
            MessageDialog.Show(MessageKind.Question, string.Format(this.FindResource(StringDecoder.Decode(-2010390585)).ToString(), deleteContext.TargetTask.taskAlias), string.Empty, string.Empty, StringDecoder.Decode(-2010409853));
            if (!MessageDialog.Confirmed)
                return;

            RenderingResultData renderingResultData1 = RenderingRepository.deletetask(deleteContext.TargetTask.id.ToString());
            if (renderingResultData1 == null || renderingResultData1.code != 200)
            {
                if (renderingResultData1 == null || renderingResultData1.code != 500)
                    return;
                MessageDialog.Show(MessageKind.Information, string.Format(StringDecoder.Decode(-2010390561), deleteContext.TargetTask.taskAlias), null);
            }
            else
            {
                if (publicSaveClass.completeTaskIds.Contains(deleteContext.TargetTask.id))
                {
                    publicSaveClass.completeTaskIds.Remove(deleteContext.TargetTask.id);
                    publicSaveClass.completeTaskIds4.Remove(deleteContext.TargetTask.id);
                    publicSaveClass.completeTaskIds9.Remove(deleteContext.TargetTask.id);
                }
                GarnonexTask garnonexTask = publicSaveClass.PaystatusTaskids.FindLast(deleteContext.IsSameTask);
                if (garnonexTask != null)
                    publicSaveClass.PaystatusTaskids.Remove(garnonexTask);
                MainWindow2.RefreshRequested = true;
            }
        }

        #endregion


        /// <summary>
        /// 切换图片分享开始
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void shar_MouseDown(object sender, RoutedEventArgs e)
        {
           
            if (publicSaveClass.ShareWindowIsOpen)
            {
                publicSaveClass.ShareWindowIsOpen = false;
                foreach (System.Windows.Window win in Application.Current.Windows)
                {
                    if (win.Title == StringDecoder.Decode(-2010391083))
                    {
                        win.Close();
                    }
                }
            }
            else
            {
                if (sender != null)
                {
                    ItemTemplate shareItem = sender as ItemTemplate;
                    if (shareItem != null)
                    {
                        WorksViewDto tag = shareItem.Tag as WorksViewDto;
                        System.Drawing.Point cursorPosition = System.Windows.Forms.Cursor.Position;
                        if (tag != null)
                        {
                            ShareWindow shareWindow = new ShareWindow();
                            shareWindow.SetShareUrl(tag.MemberUrl);
                            shareWindow.SetShareText(tag.DefaultCoverFileUrl);
                            shareWindow.ShareTitle = tag.Title;
                            shareWindow.Left = cursorPosition.X;
                            shareWindow.Top = cursorPosition.Y + 6;
                            shareWindow.Show();

                        }

                    }
                }
            }
            
        }
        #region 收藏列表
        private void favorite_MouseDown(object sender, RoutedEventArgs e)
        {
            if (sender != null)
            {
                ItemTemplate likeItem = sender as ItemTemplate;
                int id = Convert.ToInt32(likeItem.Content);
                if (likeItem != null)
                {
                    if (likeItem.Tag != null)
                    {
                        WorksViewDto works = likeItem.Tag as WorksViewDto;
                        var isLike = true;
                        Guid worksId = Guid.Parse(works.florilegiumId);
                        if (works.IsLike)
                        {
                            isLike = false;
                            likeItem.Content = Convert.ToString(id - 1);
                            likeItem.FIcon = StringDecoder.Decode(-2010409580);
                        }
                        else
                        {
                            likeItem.Content = Convert.ToString(id + 1);
                            likeItem.FIcon = StringDecoder.Decode(-2010409587);
                        }

                        var result = ToolRepository.SetisLike(worksId, isLike, AppState.GetCurrentUser().ID.ToString());
                        if (!string.IsNullOrEmpty(result))
                        {
                            Listview();
                        }
                    }
                }
            }
        }
        #endregion

        #region 搜索事件
        private void Search_Event(object sender, RoutedEventArgs e)
        {
            Searchview(StringDecoder.Decode(-2010391069), false);
        }
        #endregion
    }

}
