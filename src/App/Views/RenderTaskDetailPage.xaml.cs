using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;


using System.Windows.Media.Animation;
using System.Windows.Interop;
using System.Windows.Threading;
using GalaSoft.MvvmLight.Messaging;
using BrineNix.ToolBox.Common;
using BrineNix.ToolBox.Model.Data;
using BrineNix.ToolBox.Model.Repository;

namespace App.Views
{
    /// <summary>
    /// RenderTaskDetailPage.xaml 的交互逻辑
    /// </summary>
    public sealed partial class RenderTaskDetailPage : System.Windows.Controls.Page
    {
        private string taskId = string.Empty;
        private int tiles = 0;
        private double currentScrollVerticalOffset = 0;

        /// <summary>
        /// A null task leaves the page with no DataContext. Any exception in the steps below is
        /// logged, and the page keeps whatever was filled in before it.
        /// </summary>
        public RenderTaskDetailPage(GarnonexTask renderingTask)
        {
            this.InitializeComponent();
            try
            {
               
                if (renderingTask != null)
                {
                    this.taskId = renderingTask.id.ToString();
                    //开始时间
                    double endtime = Convert.ToDouble(renderingTask.submitDate);
                    // Dates arrive as milliseconds counted from 1970-01-01 and are shown in local
                    // time. For example, 86400000 is one day after that point.
                    DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
                    DateTime tsubmitDate = startTime.AddMilliseconds(endtime);
                    // A negative status leaves the submit time blank.
                    if (renderingTask.taskStatus < 0)
                    {
                        renderingTask.submitDateString = string.Empty;
                    }
                    else
                    {
                        renderingTask.submitDateString = tsubmitDate.ToString();
                    }

                    //花费费用
                    RenderingTask task = RenderingRepository.gettaskbyid(renderingTask.id.ToString());
                    if (task != null)
                    {

                        try
                        {

                            renderingTask.tiles = task.Tiles;
                            this.tiles = task.Tiles;

                            if (task.Cost != null)
                            {
                                // Only a cost that trims to exactly "0" counts as free; "0.00" is
                                // shown as is. A null Cost leaves CostRun unchanged.
                                if (task.Cost.Trim() == "0")
                                {
                                    if (task.PaymentStatus == 3)//支付失败
                                    {
                                        this.CostRun.Text = "支付失败";
                                    }
                                    else
                                    {
                                        this.CostRun.Text = "免费";
                                    }
                                   
                                }
                                else
                                {
                                    this.CostRun.Text = task.Cost;
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                             Logger.GetInstance().Log("任务花费计算"+ex.Message);

                        }
                    }

                  

                    //结束时间
                    double completedDate = 0;
                   

                    // The completion time comes from the second sub-task when there are two or
                    // more, otherwise from the first. With no sub-tasks it stays 0, which maps to
                    // 1970-01-01 itself.
                    if (renderingTask.isOpen == 1)
                    {
                       
                        if (renderingTask.respRenderingTaskList != null && renderingTask.respRenderingTaskList.Count > 0)
                        {
                            if (renderingTask.respRenderingTaskList.Count > 1)
                            {
                                completedDate = Convert.ToDouble(renderingTask.respRenderingTaskList[1].completedDate);
                            }
                            else
                            {
                                completedDate = Convert.ToDouble(renderingTask.respRenderingTaskList[0].completedDate);
                            }

                        }

                        DateTime tcompletedDate = startTime.AddMilliseconds(completedDate);
                        // The completion string is only assigned when there are at least two
                        // sub-tasks. With exactly one, the date is computed but
                        // completedDateString keeps its previous value.
                        if (renderingTask.respRenderingTaskList != null && renderingTask.respRenderingTaskList.Count>1)
                        {
                            if (renderingTask.respRenderingTaskList[1].taskStatus < 25)
                            {
                                renderingTask.completedDateString = string.Empty;
                            }
                            else
                            {
                                renderingTask.completedDateString = tcompletedDate.ToString();
                            }
                        }
                      
                    }
                    else
                    {
                        completedDate = Convert.ToDouble(renderingTask.completedDate);
                        DateTime tcompletedDate = startTime.AddMilliseconds(completedDate);
                        // A status below 25 is treated as not finished, so no completion time is
                        // shown.
                        if (renderingTask.taskStatus < 25)
                        {
                            renderingTask.completedDateString = string.Empty;
                        }
                        else
                        {
                            renderingTask.completedDateString = tcompletedDate.ToString();
                        }

                    }


                    //渲染信息
                    RenderData<List<RenderDetails>> renderData = RenderingRepository.getrenderdata(renderingTask.id.ToString());
                    if (renderData != null)
                    {
                        #region 计算总时长
                        string renderDurationString = renderData.RenderDurationString;
                        if (!string.IsNullOrEmpty(renderDurationString))
                        {
                            // Expects "h:m:s", and zero parts are left out. For example,
                            // "01:05:00" gives "1时5分", and "00:00:00" gives an empty string. Fewer
                            // than three parts or a non-numeric part throws, and the outer catch
                            // handles it.
                            string[] timestring = renderDurationString.Split(':');
                            string totaltime = string.Empty; //总时间
                            if (Convert.ToInt32(timestring[0]) > 0)
                            {
                                totaltime += Convert.ToInt32(timestring[0]) + "时";
                            }
                            if (Convert.ToInt32(timestring[1]) > 0)
                            {
                                totaltime += Convert.ToInt32(timestring[1]) + "分";
                            }
                            if (Convert.ToInt32(timestring[2]) > 0)
                            {
                                totaltime += Convert.ToInt32(timestring[2]) + "秒";
                            }
                            renderingTask.totalTime = totaltime;
                        }
                        #endregion

                    }
                    // Set after cost, dates and total time are written onto renderingTask, so the
                    // bindings pick up the filled values.
                    this.DataContext = renderingTask;//数据绑定

                    ////渲染output输出
                    this.RenderDataGrid.ItemsSource = null;
                    // Fetches the same render data again by taskId. The grid stays empty when
                    // either the result or its data is null.
                    RenderData<List<RenderDetails>> outputRenderData = RenderingRepository.getrenderdata(this.taskId);
                    if (outputRenderData != null && outputRenderData.data != null)
                    {
                        this.RenderDataGrid.ItemsSource = outputRenderData.data;
                        this.DurationTextBlock.Text = outputRenderData.RenderDurationString;               
                        this.TilesTextBlock.Text =renderingTask.tiles.ToString();

                    }

                }
            }
            catch (Exception ex)
            {
                Logger.GetInstance().Log(ex.Message);
            }
        }

        private void scRenderOutput_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {

            ScrollViewer scrollViewer = e.OriginalSource as ScrollViewer;
            if (scrollViewer != null)
            {
                this.currentScrollVerticalOffset = scrollViewer.VerticalOffset;
            }
        }

        private void scRenderOutput_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ScrollViewer scrollViewer = this.DetailScroller;
            if (scrollViewer == null)
            {
                return;
            }

            // Integer division comes first: a standard 120 notch becomes 60. The offset is clamped
            // to [0, ScrollableHeight] and applied to DetailScroller, not the sender.
            double delta = Math.Abs(e.Delta / 2);
            double newOffset = 0;

            if (e.Delta > 0)
            {
                newOffset = Math.Max(0, scrollViewer.VerticalOffset - delta);
            }
            else
            {
                newOffset = Math.Min(scrollViewer.ScrollableHeight, scrollViewer.VerticalOffset + delta);
            }

            // The event is marked handled only when the offset actually moves. At the top or
            // bottom the wheel event keeps routing to other handlers.
            if (newOffset != scrollViewer.VerticalOffset)
            {
                scrollViewer.ScrollToVerticalOffset(newOffset);
                e.Handled = true;
            }
        }

        private void BackToTaskLIst(object sender, RoutedEventArgs e)
        {
            //返回我的任务
            Messenger.Default.Send(string.Empty, MessageKeys.returnToolList);
        }

    }
}
