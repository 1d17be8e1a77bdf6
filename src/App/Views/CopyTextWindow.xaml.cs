using System;
using System.Windows;
using System.Windows.Input;

namespace App.Views
{
    /// <summary>
    /// Interaction logic for CopyTextWindow.xaml
    /// </summary>
    public sealed partial class CopyTextWindow : Window
    {
        #region 字段
        /// <summary>
        /// The error message.
        /// </summary>
        private string errorMessage;
        #endregion
        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public CopyTextWindow()
        {
            this.InitializeComponent();
        }
        #endregion
        /// <summary>
        /// Gets the error message.
        /// </summary>
        /// <returns>The error message.</returns>
        public string GetMessage()
        {
            return this.errorMessage;
        }

        /// <summary>
        /// Sets the error message.
        /// </summary>
        /// <param name="str">String.</param>
        public void SetMessage(string str)
        {
            this.errorMessage = str;
        }
        #region 事件
        #region 按钮事件
        /// <summary>
        /// Tbns copy messages to clipboard click.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        private void tbnsCopyMessagesToClipboard_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(this.MessageTextBox.Text))
                {
                    System.Windows.Clipboard.SetDataObject(this.MessageTextBox.Text);
                }

                MessageDialog.Show(MessageKind.Information, this.FindResource("Message_tbns_2").ToString());
            }
            catch (Exception ex)
            {
                Logger.GetInstance().Log(ex);

                MessageDialog.Show(MessageKind.Error, this.FindResource("Message_tbns_3").ToString());
            }
        }

        #region 异常处理
        /// <summary>
        /// Exs the handler.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        private void ExHandler(object sender, RoutedEventArgs e)
        {
            if (!string.IsNullOrEmpty(this.GetMessage()))
            {
                this.MessageTextBox.Text = this.GetMessage();
            }
        }
        #endregion
        /// <summary>
        /// Grid_s the mouse left button down.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                try
                {
                    DragMove();
                }
                catch
                {
                }
            }
        }
        /// <summary>
        /// Btns close click.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        private void BtnsCloseClick(object sender, RoutedEventArgs e)
        {
            //退出
            this.Close();
        }
        #endregion
        #endregion
    }
}
