using System;
using System.Collections.Generic;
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
	public sealed partial class MainWindow4
	{
		private void SwitchToListView(object sender, MouseButtonEventArgs e)
		{
			btnhalt.Visibility = Visibility.Collapsed;
			btnstarttask.Visibility = Visibility.Visible;
			_pageindex = 20;
			isalltaskflag = true;
			simpleChart.ScrollToVerticalOffset(0);
			if(RTaskDTO != null && RTaskDTO.Data != null)
			{
				allTaskList.ItemsSource = RTaskDTO.Data.Take(_pageindex);
			}
		}

		private void SwitchToGridView(object sender, MouseButtonEventArgs e)
		{
			btnhalt.Visibility = Visibility.Visible;
			btnstarttask.Visibility = Visibility.Collapsed;
			_pageindex = 20;
			isalltaskflag = false;
			simpleChart.ScrollToVerticalOffset(0);
			if(RTaskDTO != null && RTaskDTO.Data != null)
			{
				allTaskList.ItemsSource = RTaskDTO.Data.Take(_pageindex);
			}
		}

		private void OpenLinkFromTag(object sender, MouseButtonEventArgs e)
		{
			var uIElement = sender as FrameworkElement;
			mainWindow.NavigateTo(StringDecoder.Decode(-2010392240) + uIElement.Tag, true);
		}

		private void OpenHelpLink(object sender, MouseButtonEventArgs e)
		{
			mainWindow.NavigateTo(StringDecoder.Decode(-2010392194), true);
		}

		private void OnImageClick(object sender, MouseButtonEventArgs e)
		{
			MainWindowPosition.SavedTop(Top);
			MainWindowPosition.SavedLeft(Left);
			if((sender as Image)?.Tag is GarnonexTask task)
			{
				MainWindow2.OpenRenderDetails(task);
			}
		}

		private void OnPlaceholderClick(object sender, RoutedEventArgs e)
		{
		}

		private void OpenBorderTagLink(object sender, MouseButtonEventArgs e)
		{
			if(sender != null)
			{
				var border = sender as Border;
				if(border != null && border.Tag != null)
				{
					string tag = Convert.ToString(border.Tag);
					mainWindow.NavigateTo(tag, true);
				}
			}
		}

		private void OnBlankMouseDown(object sender, MouseButtonEventArgs e)
		{
		}

		private void AbortRenderingTask(object sender, RoutedEventArgs e)
		{
			var menuItem = sender as MenuItem;
			var garnonexTask = menuItem.Tag as GarnonexTask;
			if(garnonexTask == null)
			{
				return;
			}
			var renderingResultData = RenderingRepository.gettasksettle(garnonexTask.id.ToString());
			if(renderingResultData != null && renderingResultData.result)
			{
				MessageDialog.Show(MessageKind.Warning, string.Format(StringDecoder.Decode(-2010392287), garnonexTask.id.ToString()), string.Empty, string.Empty, StringDecoder.Decode(-2010409853));
				if(!MessageDialog.Confirmed)
				{
					return;
				}
			}
			else if(renderingResultData != null && !renderingResultData.result)
			{
				MessageDialog.Show(MessageKind.Warning, string.Format(StringDecoder.Decode(-2010392106), garnonexTask.id.ToString()), string.Empty, string.Empty, StringDecoder.Decode(-2010409853));
				if(!MessageDialog.Confirmed)
				{
					return;
				}
			}
			Logger.GetInstance().Log(garnonexTask.id.ToString() + StringDecoder.Decode(-2010392145));
			var renderingResultData2 = RenderingRepository.aborttask(garnonexTask.id.ToString());
			if(renderingResultData2 == null || renderingResultData2.code != 200)
			{
				Logger.GetInstance().Log(garnonexTask.id.ToString() + StringDecoder.Decode(-2010390949) + renderingResultData2?.message);
				return;
			}
			garnonexTask.taskStatus = 10;
			Logger.GetInstance().Log(garnonexTask.id.ToString() + StringDecoder.Decode(-2010390974) + renderingResultData2.message);
			if(publicSaveClass.taskIds.Contains(garnonexTask.id))
			{
				publicSaveClass.taskIds.Remove(garnonexTask.id);
			}
			if(publicSaveClass.GarnonexTaskList != null && publicSaveClass.GarnonexTaskList.Count > 0)
			{
				var garnonexTask2 = publicSaveClass.GarnonexTaskList.FindLast(task => task.id == garnonexTask.id);
				if(garnonexTask2 != null)
				{
					publicSaveClass.GarnonexTaskList.Remove(garnonexTask2);
				}
			}
			if(!publicSaveClass.completeTaskIds.Contains(garnonexTask.id))
			{
				publicSaveClass.completeTaskIds.Add(garnonexTask.id);
				publicSaveClass.PaystatusTaskids.Add(garnonexTask);
			}
			MainWindow2.RefreshRequested = true;
		}

		private void RestartRenderingTask(object sender, RoutedEventArgs e)
		{
			var menuItem = sender as MenuItem;
			var garnonexTask = menuItem.Tag as GarnonexTask;
			if(garnonexTask != null)
			{
				var renderingTask = RenderingRepository.gettaskbyid(garnonexTask.id.ToString());
				if(renderingTask != null && renderingTask.PaymentStatus == 2)
				{
					MessageDialog.Show(MessageKind.Success, StringDecoder.Decode(-2010390924), null);
					return;
				}
			}
			MessageDialog.Show(MessageKind.Warning, StringDecoder.Decode(-2010390829), string.Empty, string.Empty, StringDecoder.Decode(-2010409853));
			if(!MessageDialog.Confirmed)
			{
				return;
			}
			if(garnonexTask != null)
			{
				var renderingResultData = RenderingRepository.restarttask(garnonexTask.id.ToString());
				if(renderingResultData != null && renderingResultData.code == 200)
				{
					if(!publicSaveClass.taskIds.Contains(garnonexTask.id))
					{
						publicSaveClass.taskIds.Add(garnonexTask.id);
					}
					if(publicSaveClass.GarnonexTaskList != null)
					{
						publicSaveClass.GarnonexTaskList.Add(garnonexTask);
					}
					if(publicSaveClass.completeTaskIds.Contains(garnonexTask.id))
					{
						publicSaveClass.completeTaskIds.Remove(garnonexTask.id);
						var garnonexTask2 = publicSaveClass.PaystatusTaskids.FindLast(task => task.id == garnonexTask.id);
						if(garnonexTask2 != null)
						{
							publicSaveClass.PaystatusTaskids.Remove(garnonexTask2);
						}
					}
					MainWindow2.RefreshRequested = true;
					return;
				}
				if(renderingResultData != null && !string.IsNullOrEmpty(renderingResultData.message))
				{
					MessageDialog.Show(MessageKind.Success, renderingResultData.message, null);
				}
			}
		}

		private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
		{
		}

		private void OnTaskListClick(object sender, MouseButtonEventArgs e)
		{
			MainWindowPosition.SavedTop(Top);
			MainWindowPosition.SavedLeft(Left);
		}

		private void StopRenderingTask(object sender, RoutedEventArgs e)
		{
			var menuItem = sender as MenuItem;
			if(menuItem != null)
			{
				var garnonexTask = menuItem.Tag as GarnonexTask;
				if(garnonexTask != null)
				{
					if(garnonexTask.taskStatus == -1 || garnonexTask.taskStatus == -2 || garnonexTask.taskStatus == -3 || garnonexTask.taskStatus == -4)
					{
						MessageDialog.Show(MessageKind.Warning, string.Format(StringDecoder.Decode(-2010390808), garnonexTask.taskAlias), string.Empty, string.Empty, StringDecoder.Decode(-2010409853));
						if(!MessageDialog.Confirmed)
						{
							return;
						}
						if(MainWindow2.runningProcesses.TryGetValue(garnonexTask.id.ToString(), out var process))
						{
							if(!process.HasExited)
							{
								process.Kill();
								process.WaitForExit(100);
							}
							MainWindow2.runningProcesses.TryRemove(garnonexTask.id.ToString(), out _);
						}
						MainWindow2.UploadPending = false;
						publicSaveClass.NeedUploadList.Remove(garnonexTask.id.ToString().Trim());
						var garnonexTask2 = publicSaveClass.GarnonexTaskList.FindLast(task => task.id == garnonexTask.id);
						if(garnonexTask2 != null)
						{
							publicSaveClass.GarnonexTaskList.Remove(garnonexTask2);
						}
						MainWindow2.taskListDirty = true;
						Logger.GetInstance().Log(garnonexTask.id + StringDecoder.Decode(-2010390895));
					}
					else if(garnonexTask.taskStatus == 0 || garnonexTask.taskStatus == 5 || garnonexTask.taskStatus == 8)
					{
						MessageDialog.Show(MessageKind.Warning, string.Format(StringDecoder.Decode(-2010390866), garnonexTask.taskAlias), string.Empty, string.Empty, StringDecoder.Decode(-2010409853));
						if(!MessageDialog.Confirmed)
						{
							return;
						}
						MessageDialog.Show(MessageKind.Success, string.Format(StringDecoder.Decode(-2010390699), garnonexTask.taskAlias), string.Empty, string.Empty, StringDecoder.Decode(-2010409853));
					}
				}
			}
		}

		private void SelectTaskForUpload(object sender, RoutedEventArgs e)
		{
			var menuItem = sender as MenuItem;
			if(menuItem != null)
			{
				var garnonexTask = menuItem.Tag as GarnonexTask;
				if(garnonexTask != null)
				{
					PlayIcngAnimationId = garnonexTask.id.ToString();
					MainWindow2.UploadPending = true;
					mainWindow.OnAddTaskClick(menuItem, e);
				}
			}
		}

		private void KillRenderProcess(object sender, RoutedEventArgs e)
		{
			var menuItem = sender as MenuItem;
			if(menuItem != null)
			{
				var garnonexTask = menuItem.Tag as GarnonexTask;
				if(garnonexTask != null)
				{
					if(MainWindow2.runningProcesses.TryGetValue(garnonexTask.id.ToString(), out var process))
					{
						if(!process.HasExited)
						{
							process.Kill();
							process.WaitForExit(100);
						}
						var removed = new Process();
						garnonexTask.taskStatus = -4;
						MainWindow2.runningProcesses.TryRemove(garnonexTask.id.ToString(), out removed);
					}
				}
			}
		}

		private void OpenOutputFolder(object sender, RoutedEventArgs e)
		{
			try
			{
				mainWindow.SetMenuOpen(false);
				var baseDirectory = AppDomain.CurrentDomain.BaseDirectory;
				var text = baseDirectory + StringDecoder.Decode(-2010391679);
				if(!Directory.Exists(text))
				{
					MessageDialog.Show(MessageKind.Success, this.FindResource(StringDecoder.Decode(-2010391657)).ToString(), StringDecoder.Decode(-2010409853));
					return;
				}
				Process.Start(text);
			}
			catch(Exception ex)
			{
				MessageDialog.Show(MessageKind.Error, ex.Message, null);
				Logger.GetInstance().Log(ex);
			}
		}

		private void RunOnDispatcher(object sender, RoutedEventArgs e)
		{
			var context = new DispatchContext();
			context.Sender = sender;
			context.Owner = this;
			this.Dispatcher.BeginInvoke(new Action(context.Run));
		}

		private void RefreshAndLoadTasks(object sender, RoutedEventArgs e)
		{
			this.Dispatcher.Invoke(delegate
			{
				SimpleAnimation();
			});
			ThreadPool.QueueUserWorkItem(RefreshTaskList);
		}

		private void OpenTaskOutput(object sender, RoutedEventArgs e)
		{
			PathStore.GetPlaceholder();
			string outputFileName = string.Empty;
			if(!(sender is Button button))
			{
				return;
			}
			if(!(button.Tag is GarnonexTask garnonexTask))
			{
				return;
			}
			if(garnonexTask.isOpen == 1)
			{
				if(garnonexTask.respRenderingTaskList != null && garnonexTask.respRenderingTaskList.Count > 0)
				{
					for(int i = 0; i < garnonexTask.respRenderingTaskList.Count; i++)
					{
						if(garnonexTask.respRenderingTaskList[i].taskType == StringDecoder.Decode(-2010405728))
						{
							outputFileName = garnonexTask.respRenderingTaskList[i].outputFileName;
						}
					}
				}
			}
			else
			{
				outputFileName = garnonexTask.outputFileName;
			}
			string text = garnonexTask.locationOutput + outputFileName;
			if(!Directory.Exists(text))
			{
				string fixedDrive = MainWindow2.GetFixedDriveWithMostSpace();
				if(!string.IsNullOrEmpty(fixedDrive))
				{
					string text2 = fixedDrive + StringDecoder.Decode(-2010390766);
					text = text2 + outputFileName;
				}
				if(Directory.Exists(text))
				{
					Process.Start(text);
					return;
				}
				Logger.GetInstance().Log(text + StringDecoder.Decode(-2010390740));
			}
			else
			{
				Process.Start(text);
			}
		}

		private void DispatchTaskUpdate(object sender, RoutedEventArgs e)
		{
			var commands = new DownloadCommands();
			commands.Sender = sender;
			commands.Owner = this;
			this.Dispatcher.BeginInvoke(new Action(commands.Run));
		}

		private void DispatchViewUpdate(object sender, RoutedEventArgs e)
		{
			var context = new ViewUpdateContext();
			context.Sender = sender;
			this.Dispatcher.BeginInvoke(new Action(context.Run));
		}

		private void DispatchFileUpdate(object sender, RoutedEventArgs e)
		{
			var context = new FileUpdateContext();
			context.Sender = sender;
			this.Dispatcher.BeginInvoke(new Action(context.ReadTag));
		}

		private void DeleteRenderingTask(object sender, RoutedEventArgs e)
		{
			if(sender is MenuItem menuItem)
			{
				var garnonexTask = menuItem.Tag as GarnonexTask;
				if(garnonexTask != null)
				{
					MessageDialog.Show(MessageKind.Warning, string.Format(FindResource(StringDecoder.Decode(-2010390585)).ToString(),
						garnonexTask.taskAlias), string.Empty, string.Empty, StringDecoder.Decode(-2010409853));
					if(!MessageDialog.Confirmed)
					{
						return;
					}
					var renderingResultData = RenderingRepository.deletetask(garnonexTask.id.ToString());
					if(renderingResultData != null && renderingResultData.code == 200)
					{
						if(publicSaveClass.completeSettlementTaskIds.Contains(garnonexTask.id))
						{
							publicSaveClass.completeSettlementTaskIds.Remove(garnonexTask.id);
							var garnonexTask2 = publicSaveClass.SettlementPaystatusTaskids.FindLast(task => task.id == garnonexTask.id);
							if(garnonexTask2 != null)
							{
								publicSaveClass.SettlementPaystatusTaskids.Remove(garnonexTask2);
							}
						}
						MainWindow2.RefreshRequested = true;
					}
					else if(renderingResultData != null && renderingResultData.code == 500)
					{
						MessageDialog.Show(MessageKind.Success, string.Format(StringDecoder.Decode(-2010390561), garnonexTask.taskAlias), null);
					}
				}
			}
		}

		private void ShowAccountPanels(object sender, RoutedEventArgs e)
		{
			OverlayGrid.Visibility = Visibility.Visible;
			ListControl.Visibility = Visibility.Visible;
			OverlayBorder.Visibility = Visibility.Visible;
		}

		private void OpenWebAccount(object sender, RoutedEventArgs e)
		{
			string text = string.Format(StringDecoder.Decode(-2010390642), AppState.GetCurrentUser().SSOToken);
			Process.Start(text);
		}

		private void OnRefreshBalance(object sender, RoutedEventArgs e)
		{
			RefreshBalanceAndCoupons();
		}

		private void RefreshBalanceAndCoupons()
		{
			decimal couponTotal = new decimal(0);
			decimal drawBalance = new decimal(0);
			balanceResult userBalance = UserRepository.getUserBalance(AppState.GetCurrentUser().Token, ConfigLoader.settings[StringDecoder.Decode(-2010414424)]);
			if(userBalance != null)
			{
				orgBalance1.Content = userBalance.balance;
				drawableBalance1.Content = userBalance.draw_balance;
				drawBalance = Convert.ToDecimal(userBalance.draw_balance);
				orgBalanceInWithdraw.Text = userBalance.balance;
				orgBalanceInCreditpay.Text = userBalance.balance;
				orgBalanceinWithdraw.Text = userBalance.draw_balance;
				orgBalanceinCreditpay.Text = userBalance.draw_balance;
			}
			CouponData<List<UserCoupon>> couponData = RenderingRepository.GetUserRolls(AppState.GetCurrentUser().ID.ToString());
			if(couponData != null && couponData.data != null)
			{
				if(couponData.data.Count > 0)
				{
					CouponsList.ItemsSource = couponData.data.OrderBy(coupon => coupon.ExpiredTimeString);
				}
				var list = couponData.data.FindAll(coupon => coupon.IsFull);
				if(list != null && list.Count > 0)
				{
					couponTotal = list.Sum(coupon => coupon.MaxValue);
				}
				syCoup.Content = couponTotal.ToString(StringDecoder.Decode(-2010391479));
				syCoupinRetun.Text = couponTotal.ToString(StringDecoder.Decode(-2010391479));
				syCoupinCreditpay.Text = couponTotal.ToString(StringDecoder.Decode(-2010391479));
			}
			if(couponTotal > new decimal(0))
			{
				withdraw.Visibility = Visibility.Visible;
				creditpay.Visibility = Visibility.Visible;
				recharge.Visibility = Visibility.Collapsed;
				recharge2.Visibility = Visibility.Collapsed;
			}
			else if(couponTotal == new decimal(0) && drawBalance == new decimal(0))
			{
				withdraw.Visibility = Visibility.Visible;
				creditpay.Visibility = Visibility.Visible;
				recharge.Visibility = Visibility.Collapsed;
				recharge2.Visibility = Visibility.Collapsed;
			}
			else
			{
				withdraw.Visibility = Visibility.Collapsed;
				creditpay.Visibility = Visibility.Collapsed;
				recharge.Visibility = Visibility.Visible;
				recharge2.Visibility = Visibility.Visible;
			}
		}

		private void RestartFailedFrames(object sender, RoutedEventArgs e)
		{
			var menuItem = sender as MenuItem;
			var garnonexTask = menuItem.Tag as GarnonexTask;
			if(garnonexTask == null)
			{
				return;
			}
			var taskIdList = new List<int>();
			taskIdList.Add(garnonexTask.id);
			RenderingResultData renderingResultData = RenderingRepository.restartFailedFrames(taskIdList, publicSaveClass.platform);
			if(renderingResultData == null || renderingResultData.code != 200)
			{
				return;
			}
			if(!publicSaveClass.taskIds.Contains(garnonexTask.id))
			{
				publicSaveClass.taskIds.Add(garnonexTask.id);
			}
			if(publicSaveClass.GarnonexTaskList != null)
			{
				publicSaveClass.GarnonexTaskList.Add(garnonexTask);
				var garnonexTask2 = publicSaveClass.PaystatusTaskids.FindLast(task => task.id == garnonexTask.id);
				if(garnonexTask2 != null)
				{
					publicSaveClass.PaystatusTaskids.Remove(garnonexTask2);
				}
			}
			if(publicSaveClass.completeTaskIds.Contains(garnonexTask.id))
			{
				publicSaveClass.completeTaskIds.Remove(garnonexTask.id);
			}
			MainWindow2.RefreshRequested = true;
		}

		private void ShowBalancePanel(object sender, RoutedEventArgs e)
		{
			DetailGrid.Visibility = Visibility.Visible;
			balanceDetailView.Visibility = Visibility.Visible;
			orgPaymentView.Visibility = Visibility.Collapsed;
			RefreshBalanceAndCoupons();
		}

		private void OpenUserPage(object sender, RoutedEventArgs e)
		{
			var str = string.Format(StringDecoder.Decode(-2010391458), AppState.GetCurrentUser().SSOToken);
			Process.Start(str);
		}

		private void ShowCouponRoll(object sender, RoutedEventArgs e)
		{
			OverlayGrid.Visibility = Visibility.Visible;
			ProgressGrid.Visibility = Visibility.Visible;
			OverlayBorder.Visibility = Visibility.Visible;
			ShareGrid.Visibility = Visibility.Collapsed;
			orgPaymentView.Visibility = Visibility.Visible;
			CouponData<CouponDetail> rollOnTkClientClick = RenderingRepository.GetRollOnTkClientClick(AppState.GetCurrentUser().ID.ToString());
			if(rollOnTkClientClick == null)
			{
				CouponsErrorMessage.Text = StringDecoder.Decode(-2010391342);
				ErrorBorder.Visibility = Visibility.Collapsed;
			}
			else if(rollOnTkClientClick.success)
			{
				if(rollOnTkClientClick.data.type == 0)
				{
					CouponValueDescribe.Text = string.Format(StringDecoder.Decode(-2010391315), rollOnTkClientClick.data.value);
					CouponCreditDescribe.Text = string.Empty;
					CouponDescribe5.Text = string.Empty;
				}
				else if(rollOnTkClientClick.data.type == 1)
				{
					CouponCreditDescribe.Text = string.Format(StringDecoder.Decode(-2010391304), rollOnTkClientClick.data.value);
					CouponValueDescribe.Text = string.Empty;
					CouponDescribe5.Text = string.Empty;
				}
				else if(rollOnTkClientClick.data.type == 2)
				{
					CouponDescribe5.Text = string.Format(StringDecoder.Decode(-2010391405));
					CouponCreditDescribe.Text = string.Empty;
					CouponValueDescribe.Text = string.Empty;
				}
				CouponsErrorInfo.Text = rollOnTkClientClick.data.ExpiredTimeString;
			}
			else
			{
				CouponValueDescribe.Text = rollOnTkClientClick.message;
				CouponCreditDescribe.Text = string.Empty;
				CouponDescribe5.Text = string.Empty;
				ErrorBorder.Visibility = Visibility.Collapsed;
			}
			RefreshBalanceAndCoupons();
		}

		private void HideCouponPanels(object sender, RoutedEventArgs e)
		{
			OverlayGrid.Visibility = Visibility.Visible;
			ProgressGrid.Visibility = Visibility.Visible;
			OverlayBorder.Visibility = Visibility.Visible;
			orgPaymentView.Visibility = Visibility.Visible;
			DetailGrid.Visibility = Visibility.Collapsed;
			balanceDetailView.Visibility = Visibility.Collapsed;
		}
	}
}
