/*
 * Dialog for reporting a file. The caller passes the target file through LoadFileDetails before
 * the user submits. Submitting checks that the description is non-blank and at most 150
 * characters, picks a report type from the radio buttons, and awaits FileRepository.FileReport. It
 * closes on success or shows the server's message on failure. The TextChanged handler keeps the
 * description within 150 characters by restoring the last accepted text.
 */
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows;
using BrineNix.ToolBox.Model.Data;
using System;
using BrineNix.ToolBox.Model.Repository;

namespace App.Views
{
    /// <summary>
    /// ReportWindow.xaml 的交互逻辑
    /// </summary>
    public sealed partial class ReportWindow : Window
    {
        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public ReportWindow()
        {
            this.InitializeComponent();
        }
        #endregion

        #region  文件信息
        /// <summary>
        /// 文件信息
        /// </summary>
        FileDetails  filedetails=new FileDetails();
        #endregion

        #region  上次输入的内容
        /// <summary>
        /// 上次输入的内容
        /// </summary>
        string lastDescription = string.Empty;

        #endregion

        #region 关闭事件
        /// <summary>
        /// 关闭事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void closelayout_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        #endregion

        #region  初始化数据
        /// <summary>
        ///  初始化数据
        /// </summary>
        public void LoadFileDetails(FileDetails parameter)
        {
            // A null parameter throws here. If this method is never called, filedetails keeps its
            // default instance and its default file_id is what gets reported.
            this.FileNameText.Text = parameter.name;
            filedetails = parameter;
        }
        #endregion

        #region 提交举报
        /// <summary>
        /// 提交举报
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void SubmitBtn_Click(object sender, RoutedEventArgs e)
        {
            string strTxt = DescriptionTextBox.Text;
            if (string.IsNullOrWhiteSpace(strTxt))
            {
                MessageDialog.Show(MessageKind.Error, this.FindResource(StringDecoder.Decode(-2010386278)).ToString(), null);
                return;
            }
            // A second length guard alongside DescriptionTextBox_TextChanged, checked again at
            // submit time.
            if (strTxt.Length >150)
            {
                MessageDialog.Show(MessageKind.Error, this.FindResource(StringDecoder.Decode(-2010386250)).ToString(), null);
                return;
            }
            // Starts with the same type used for ReasonNoneRadio. The checks run in order, so if
            // several radios were checked the last one would win.
            string strReportTpye = StringDecoder.Decode(-2010409853);
            if (this.ReasonOneRadio.IsChecked == true)
            {
                strReportTpye = StringDecoder.Decode(-2010412662);
            }
            if (this.ReasonTwoRadio.IsChecked == true)
            {
                strReportTpye = StringDecoder.Decode(-2010411483);
            }
            if (this.ReasonThreeRadio.IsChecked == true)
            {
                strReportTpye = StringDecoder.Decode(-2010386109);
            }
            if (this.ReasonFourRadio.IsChecked == true)
            {
                strReportTpye = StringDecoder.Decode(-2010386101);
            }

            if (this.ReasonNoneRadio.IsChecked == true)
            {
                strReportTpye = StringDecoder.Decode(-2010409853);
            }
            // Execution resumes on the UI thread after the await, so the dialogs and Close below
            // can touch the window directly.
            FileOperationResult FileOperationResult = (await FileRepository.FileReport(AppState.GetCurrentUser().Token,filedetails.file_id,
                strReportTpye, strTxt, ConfigLoader.settings[StringDecoder.Decode(-2010414424)]));
            if (FileOperationResult.status)
            {
                MessageDialog.Show(MessageKind.Information, this.FindResource(StringDecoder.Decode(-2010386093)).ToString(), null);

                this.Close();
            }
           
            else
            {
                // One specific info value is mapped to a localized resource string; any other info
                // is shown to the user as sent.
                if (FileOperationResult.info== StringDecoder.Decode(-2010386065))
                {
                    MessageDialog.Show(MessageKind.Error, FindResource(StringDecoder.Decode(-2010386056)).ToString(), null);

                }
                else
                    MessageDialog.Show(MessageKind.Error, FileOperationResult.info, null);
            }
        }
        #endregion

        #region  限制输入150字符
        /// <summary>
        ///   限制输入150字符
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DescriptionTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            string strMap = DescriptionTextBox.Text;
            // An edit that pushes the text past 150 characters restores the last accepted text.
            // For example, pasting 20 characters into 140 puts back the 140-character text.
            // Setting Text raises this handler again, which then stores that same value.
            if (strMap.Length > 150)
            {
                DescriptionTextBox.Text = lastDescription;
            }
            else
            {
                lastDescription = strMap;
            }
        }
        #endregion
        /// <summary>
        /// 窗口可以移动
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TitleBar_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove requires the left mouse button to be held down when it is called.
            this.DragMove();
        }
      

    }
}
