using System.Windows;
using System.Windows.Controls;

namespace App.Views
{
    /// <summary>
    /// AccountInfoView.xaml 的交互逻辑
    /// </summary>
    public sealed partial class AccountInfoView : UserControl
    {

        /// <summary>
        /// 所属窗口
        /// </summary>
        private MainWindow4 owner;

        /// <summary>
        /// 构造函数
        /// </summary>
        public AccountInfoView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// 设置所属窗口
        /// </summary>
        public void SetOwner(MainWindow4 window)
        {
            owner = window;
        }

        #region  复制我的ID
        /// <summary>
        ///  复制我的ID
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CopyIDButton_Click(object sender, RoutedEventArgs e)
        {
            // Formats the current user's ID into a decoded template. The result goes on the
            // clipboard, and an information dialog confirms the copy.
            string copyID = string.Format(StringDecoder.Decode(-2010409456), AppState.GetCurrentUser().ID.ToString());
            Clipboard.SetDataObject(copyID);
            MessageDialog.Show(MessageKind.Information, StringDecoder.Decode(-2010409245), null);
        }
        #endregion

        #region 个性化
        /// <summary>
        /// 个性化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void IndividuationBtn_Click(object sender, RoutedEventArgs e)
        {
            // The current user's SSO token goes into the URL. Process.Start with a URL string
            // opens it in the shell's default handler.
            string strURL = string.Format(StringDecoder.Decode(-2010409314), AppState.GetCurrentUser().SSOToken);
            System.Diagnostics.Process.Start(strURL);

        }
        #endregion

        /// <summary>Closes the panel with the main window's overlay that holds it.</summary>
        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            // Parent must be a UIElement. A null or non-UIElement parent throws here. Both this
            // panel and its container are collapsed.
            Visibility = Visibility.Collapsed;
            ((UIElement)Parent).Visibility = Visibility.Collapsed;
        }
    }
}
