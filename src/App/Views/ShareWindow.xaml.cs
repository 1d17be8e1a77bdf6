/*
 * A share popup: the caller sets a URL, title and text, and each clicked image builds a target
 * string from them and passes it to Process.Start, except the fifth, which opens a DetailWindow on
 * the URL. Closing never destroys the window: OnClosing cancels the close, clears the shared
 * publicSaveClass.ShareWindowIsOpen flag set in the constructor, and hides it, so the same
 * instance can be shown again.
 */
using BrineNix.ToolBox.Model.Entity;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Input;

namespace App.Views
{
	public sealed partial class ShareWindow : Window
	{
		/// <summary>
		/// Set through SetShareUrl; when it is null or empty, each image handler skips its action.
		/// </summary>
		private string shareUrl;

		private string title;

		private string shareText;

		public ShareWindow()
		{
			this.InitializeComponent();
			// OnClosing sets this flag back to false when the window is hidden.
			publicSaveClass.ShareWindowIsOpen = true;
		}

		public string GetShareUrl()
		{
			return this.shareUrl;
		}

		public void SetShareUrl(string value)
		{
			this.shareUrl = value;
		}

		public string ShareTitle
		{
			get
			{
				return this.title;
			}
			set
			{
				this.title = value;
			}
		}

		public string GetShareText()
		{
			return this.shareText;
		}

		public void SetShareText(string value)
		{
			this.shareText = value;
		}

		private void SecondImage_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			if (!string.IsNullOrEmpty(this.GetShareUrl()))
			{
				// Fills the decoded format with the URL, a second decoded value, the text and the
				// title, in that order; FirstImage passes the title before the text.
				string fileName = string.Format(StringDecoder.Decode(-2010386028), new object[]
				{
					this.GetShareUrl(),
					StringDecoder.Decode(-2010384769),
					this.GetShareText(),
					this.ShareTitle
				});
				Process.Start(fileName);
			}
			this.Close();
		}

		private void FourthImage_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			if (!string.IsNullOrEmpty(this.GetShareUrl()))
			{
				string fileName = string.Format(StringDecoder.Decode(-2010384879), new object[]
				{
					this.GetShareUrl(),
					StringDecoder.Decode(-2010384769),
					this.GetShareText(),
					this.ShareTitle
				});
				Process.Start(fileName);
			}
			this.Close();
		}

		private void ThirdImage_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			if (!string.IsNullOrEmpty(this.GetShareUrl()))
			{
				string fileName = string.Format(StringDecoder.Decode(-2010384649), new object[]
				{
					this.GetShareUrl(),
					StringDecoder.Decode(-2010384769),
					this.GetShareText(),
					this.ShareTitle
				});
				Process.Start(fileName);
			}
			this.Close();
		}

		private void FifthImage_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			if (!string.IsNullOrEmpty(this.GetShareUrl()))
			{
				// Unlike the other handlers, this one closes only when a URL is set, and it closes
				// before ShowDialog, which blocks until the DetailWindow is dismissed.
				this.Close();
				DetailWindow detailWindow = new DetailWindow(this.GetShareUrl());
				detailWindow.Owner = System.Windows.Application.Current.MainWindow;
				detailWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
				detailWindow.ShowDialog();
			}
		}

		private void FirstImage_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			if (!string.IsNullOrEmpty(this.GetShareUrl()))
			{
				string fileName = string.Format(StringDecoder.Decode(-2010384565), new object[]
				{
					this.GetShareUrl(),
					StringDecoder.Decode(-2010384769),
					this.ShareTitle,
					this.GetShareText()
				});
				Process.Start(fileName);
			}
			this.Close();
		}

		protected override void OnClosing(CancelEventArgs e)
		{
			// Cancelling keeps the window alive, so each Close call in the handlers only hides it.
			e.Cancel = true;
			publicSaveClass.ShareWindowIsOpen = false;
			base.Hide();
		}
	}
}
