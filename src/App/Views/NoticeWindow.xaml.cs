/*
 * Asks a question taken from a window resource and, if the dialog is not confirmed, writes a
 * setting to the INI file under the app data path before the window closes.
 */
using System.Windows;
using BrineNix.ToolBox.Common;
namespace App.Views
{
	public sealed partial class NoticeWindow : Window
	{
		public NoticeWindow()
		{
			this.InitializeComponent();
		}

		private void OnConfirmClick(object sender, RoutedEventArgs e)
		{
			MessageDialog.Show(MessageKind.Question, base.FindResource(StringDecoder.Decode(-2010409817)).ToString(), null);
			if (!MessageDialog.Confirmed)
			{
				IniFileHelper.WriteFileKeyContent(StringDecoder.Decode(-2010409023), StringDecoder.Decode(-2010408962), StringDecoder.Decode(-2010409805), AppState.appDataPath);
			}
			base.Close();
		}
	}
}
