/*
 * Shows a list of file entries in a grid with every entry selected at first, and lets the user
 * toggle single rows or all rows through a header checkbox. Callers set the list with Files(value)
 * before the window loads and subscribe through the static handler methods. Each closing path
 * closes the window first and then raises the shared event with the outcome.
 */
namespace App.Views
{
	using BrineNix.ToolBox.Model.Data;
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Input;
	using System.Windows.Media;

	public sealed partial class FileSelectionWindow : Window
	{
		/// <summary>
		/// Static, so one subscription list is shared by every instance, and handlers added here
		/// stay until they are removed.
		/// </summary>
		private static event EventHandler<FileDetailsEventArgs> SelectionCompleted;
		private List<FileDetails> files;

		public FileSelectionWindow()
		{
			this.InitializeComponent();
		}

		public List<FileDetails> Files()
		{
			return this.files;
		}

		public void Files(List<FileDetails> value)
		{
            this.files = value;
		}

		public static void AddSelectionCompletedHandler(EventHandler<FileDetailsEventArgs> handler)
		{
			FileSelectionWindow.SelectionCompleted += handler;
		}

		public static void RemoveSelectionCompletedHandler(EventHandler<FileDetailsEventArgs> handler)
		{
			FileSelectionWindow.SelectionCompleted -= handler;
		}

		/// <summary>
		/// Lets the user drag the window by its header; any exception from DragMove is ignored.
		/// </summary>
		private void OnHeaderMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			if (e.LeftButton == MouseButtonState.Pressed)
			{
				try
				{
					base.DragMove();
				}
				catch
				{
				}
			}
		}

		private void OnCloseClick(object sender, RoutedEventArgs e)
		{
			// The window closes before the event is raised, and the full unfiltered list is passed
			// with Succeeded false.
			base.Close();
			EventHandler<FileDetailsEventArgs> handler = FileSelectionWindow.SelectionCompleted;
			FileSelectionWindow window = this;
			FileDetailsEventArgs args = new FileDetailsEventArgs();
			args.Succeeded = false;
			args.Files = this.Files();
			handler(window, args);
		}

		/// <summary>
		/// Selects or clears every grid row to match the header checkbox, then copies the same
		/// value onto each entry's IsSelected and refreshes the grid so the rows show it.
		/// </summary>
		private void OnSelectAllClick(object sender, RoutedEventArgs e)
		{
			CheckBox checkBox = sender as CheckBox;
			bool? isChecked = checkBox.IsChecked;
			bool flag = bool.Parse(isChecked.ToString());
			if (flag)
			{
				this.FilesGrid.SelectAll();
			}
			else
			{
				this.FilesGrid.UnselectAll();
			}
			flag = (this.Files() == null);
			if (!flag)
			{
				flag = (checkBox == null);
				if (!flag)
				{
					isChecked = checkBox.IsChecked;
					bool selected = bool.Parse(isChecked.ToString());
                    this.Files().ForEach(d => d.IsSelected = selected);
                    this.FilesGrid.Items.Refresh();
				}
			}
		}

		private void OnLoaded(object sender, RoutedEventArgs e)
		{
            // An empty list ends the dialog at once with a failed result and a new empty list;
            // otherwise every entry starts selected.
            bool flag = this.Files().Count == 0;
			FileDetailsEventArgs args;
            CheckBox checkBox;
			if (flag)
			{
				base.Close();
				EventHandler<FileDetailsEventArgs> handler = FileSelectionWindow.SelectionCompleted;
				FileSelectionWindow window = this;
				args = new FileDetailsEventArgs();
				args.Succeeded = false;
				args.Files = new List<FileDetails>();
				handler(window, args);
			}
			else
			{
				this.Files().ForEach(d => d.IsSelected = true);
				this.FilesGrid.ItemsSource = this.Files();
				// Forces layout so the header checkbox exists in the visual tree before FindChild
				// searches for it.
				this.FilesGrid.UpdateLayout();
				checkBox = this.FindChild<CheckBox>(this.FilesGrid, (CheckBox d) => d.Name == StringDecoder.Decode(-2010413482));
				checkBox.IsChecked = true;
			}
		}

		private void OnConfirmClick(object sender, RoutedEventArgs e)
		{
			base.Close();
			List<FileDetails> source = this.Files();
			// Only entries still flagged IsSelected are reported, with Succeeded true.
			List<FileDetails> list = (from d in source
			where d.IsSelected
			select d).ToList<FileDetails>();
			EventHandler<FileDetailsEventArgs> handler = FileSelectionWindow.SelectionCompleted;
			FileSelectionWindow window = this;
			FileDetailsEventArgs args = new FileDetailsEventArgs();
			args.Succeeded = true;
			args.Files = list;
			handler(window, args);
		}

		private void OnGridMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			List<FileDetails> source = this.Files();
			int count = (from d in source
			where d.IsSelected
			select d).ToList<FileDetails>().Count;
			CheckBox checkBox;
			// The header checkbox is checked only when every entry is selected: 3 of 3 gives
			// checked, while 2 of 3 or an empty list gives unchecked.
			bool flag = count != this.Files().Count || this.Files().Count == 0;
			if (flag)
			{
                checkBox = this.FindChild<CheckBox>(this.FilesGrid, (CheckBox d) => d.Name == StringDecoder.Decode(-2010413482));
				checkBox.IsChecked = false;
			}
			else
			{
                checkBox = this.FindChild<CheckBox>(this.FilesGrid, (CheckBox d) => d.Name == StringDecoder.Decode(-2010413482));
				checkBox.IsChecked = true;
			}
		}

		/// <summary>
		/// Searches the visual tree depth first for the first T that matches the predicate; a T
		/// that fails the predicate is not searched below, and null is returned when nothing
		/// matches.
		/// </summary>
		private T FindChild<T>(DependencyObject parent, Func<T, bool> predicate) where T : Visual
		{
			int childrenCount = VisualTreeHelper.GetChildrenCount(parent);
			for (int i = 0; i < childrenCount; i++)
			{
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
				T found = child as T;
				if (found == null)
				{
					found = this.FindChild<T>(child, predicate);
					if (found != null)
					{
						return found;
					}
				}
				else if (predicate(found))
				{
					return found;
				}
			}
			return default(T);
		}
    }
}
