/*
 * A coupon picker window for a render job: it shows the order amount, the user's two balances and,
 * on demand, a list of the user's coupons. Checking or unchecking a coupon checkbox updates the
 * selected and exclusive lists, then RecalculateTotals rewrites the payable, final, saved and
 * count texts from TotalText. The coupon list is fetched again each time it is expanded, and only
 * then is allCoupons filled. Closing only hides the window, so the same instance and its
 * selections can be shown again.
 */
#pragma warning disable 1591

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using BrineNix.ToolBox.Model.Data;
using BrineNix.ToolBox.Model.Repository;

namespace App.Views
{
    public sealed partial class CouponSelectionWindow : Window
    {
        public string StatusText = string.Empty;
        public string RenderId = string.Empty;
        public bool CouponApplied = false;

        /// <summary>
        /// Holds the list from the latest expand of the coupon list. Unchecking looks coupons up
        /// here by Id, and RecalculateTotals does nothing while it is empty.
        /// </summary>
        private List<UserCoupon> allCoupons = new List<UserCoupon>();
        /// <summary>
        /// Holds the coupons that count toward the discount. Checking adds at most one entry per
        /// Id.
        /// </summary>
        private List<UserCoupon> selectedCoupons = new List<UserCoupon>();
        /// <summary>
        /// Holds checked coupons that are not accumulable. While it has any entry, every further
        /// check is refused.
        /// </summary>
        private List<UserCoupon> exclusiveCoupons = new List<UserCoupon>();

        public CouponSelectionWindow(string renderId, string amount)
        {
            InitializeComponent();
            RenderId = renderId;
            TotalText.Text = amount;
            PayableText.Text = amount;
            FinalText.Text = amount;

            // A null result leaves the balance texts at their XAML values. The refresh button runs
            // the same lookup again.
            balanceResult balance = UserRepository.getUserBalance(AppState.GetCurrentUser().Token, ConfigLoader.settings[StringDecoder.Decode(-2010414424)]);
            if (balance != null)
            {
                BalanceText.Text = balance.balance;
                DrawBalanceText.Text = balance.draw_balance;
            }

            CouponData<List<UserCoupon>> rolls = RenderingRepository.GetUserRolls(AppState.GetCurrentUser().ID.ToString());
            // This only chooses between the content view and the empty view. The list itself is
            // not bound until the user expands it.
            if (rolls != null && rolls.data != null && rolls.data.Count > 0)
            {
                ContentGrid.Visibility = Visibility.Visible;
                EmptyGrid.Visibility = Visibility.Collapsed;
            }
            else
            {
                RollsGrid.Visibility = Visibility.Collapsed;
                ContentGrid.Visibility = Visibility.Collapsed;
                EmptyGrid.Visibility = Visibility.Visible;
            }
            // With Manual, WPF places the window at its Left and Top values instead of centering
            // it.
            WindowStartupLocation = WindowStartupLocation.Manual;
        }

        private void Header_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            // Cancelling and hiding keeps the instance alive, so the caller can show it again with
            // its state intact.
            e.Cancel = true;
            Hide();
        }

        private void OpenPortalButton_Click(object sender, RoutedEventArgs e)
        {
            string url = string.Format(StringDecoder.Decode(-2010390642), AppState.GetCurrentUser().SSOToken);
            // The formatted address, which contains the user's SSO token, is passed to
            // Process.Start, which opens it with the shell's default handler.
            Process.Start(url);
        }

        private void RefreshBalanceButton_Click(object sender, RoutedEventArgs e)
        {
            balanceResult balance = UserRepository.getUserBalance(AppState.GetCurrentUser().Token, ConfigLoader.settings[StringDecoder.Decode(-2010414424)]);
            if (balance != null)
            {
                BalanceText.Text = balance.balance;
                DrawBalanceText.Text = balance.draw_balance;
            }
        }

        private void CouponCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            CheckBox box = sender as CheckBox;
            if (box == null)
            {
                return;
            }

            UserCoupon coupon = (UserCoupon)box.Tag;
            // Any checked exclusive coupon blocks every other check, so one must be unchecked
            // before others can be chosen.
            if (exclusiveCoupons.Count > 0)
            {
                MessageDialog.Show(MessageKind.Information, StringDecoder.Decode(-2010385427), StringDecoder.Decode(-2010409853));
                box.IsChecked = false;
                return;
            }

            // A non-accumulable coupon is accepted only when nothing else is selected. It is
            // recorded as exclusive before the saved amount is compared with the total.
            if (!coupon.IsAccum)
            {
                if (exclusiveCoupons != null && exclusiveCoupons.Count() == 0)
                {
                    if (selectedCoupons != null && selectedCoupons.Count > 0)
                    {
                        MessageDialog.Show(MessageKind.Information, StringDecoder.Decode(-2010385510), StringDecoder.Decode(-2010409853));
                        box.IsChecked = false;
                        return;
                    }
                    exclusiveCoupons.Add(coupon);
                }
                else
                {
                    MessageDialog.Show(MessageKind.Information, StringDecoder.Decode(-2010385475), StringDecoder.Decode(-2010409853));
                    box.IsChecked = false;
                    return;
                }
            }

            double total = Convert.ToDouble(TotalText.Text);
            double saved = Convert.ToDouble(SavedText.Text);
            if (saved >= total)
            {
                MessageDialog.Show(MessageKind.Information, StringDecoder.Decode(-2010386334), StringDecoder.Decode(-2010409853));
                box.IsChecked = false;
                return;
            }

            // The Id lookup keeps a coupon from being added twice if its checkbox fires Checked
            // again.
            UserCoupon existing = selectedCoupons.FindLast(c => c.Id == coupon.Id);
            if (existing == null)
            {
                selectedCoupons.Add(coupon);
            }
            RecalculateTotals(StringDecoder.Decode(-2010401152));
        }

        private void CouponCheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            CheckBox box = sender as CheckBox;
            if (box != null)
            {
                UserCoupon coupon = (UserCoupon)box.Tag;

                // The coupon is looked up in allCoupons, and the found object is removed from both
                // lists. Removal takes that reference and does nothing if it is absent.
                UserCoupon selected = allCoupons.FindLast(c => c.Id == coupon.Id);
                if (selected != null && selectedCoupons != null && selectedCoupons.Count > 0)
                {
                    selectedCoupons.Remove(selected);
                }

                UserCoupon exclusive = allCoupons.FindLast(c => c.Id == coupon.Id);
                if (exclusive != null && exclusiveCoupons != null && exclusiveCoupons.Count > 0)
                {
                    exclusiveCoupons.Remove(exclusive);
                }
            }
            RecalculateTotals(StringDecoder.Decode(-2010391479));
        }

        /// <summary>
        /// The discounts of the selected coupons are summed against TotalText. Type 0 is a rate out
        /// of ten: Value 8 on a total of 100 gives (10 − 8) × 100 × 0.1 = 20 off. Type 2 takes off
        /// the whole total. Any other type subtracts Value as a fixed amount.
        /// </summary>
        private void RecalculateTotals(string savedWhenNoneSelected)
        {
            if (selectedCoupons.Count > 0 && allCoupons.Count > 0)
            {
                double discount = 0d;
                foreach (UserCoupon item in selectedCoupons)
                {
                    if (item.Type == 0)
                    {
                        discount += Convert.ToDouble(10m - item.Value) * Convert.ToDouble(TotalText.Text) * 0.1;
                    }
                    else if (item.Type == 2)
                    {
                        discount += Convert.ToDouble(TotalText.Text);
                    }
                    else
                    {
                        discount += Convert.ToDouble(item.Value);
                    }
                }

                SelectedCountText.Text = selectedCoupons.Count.ToString();
                if (TotalText.Text != string.Empty)
                {
                    double payable = Convert.ToDouble(TotalText.Text) - discount;
                    // Payable is clamped at zero. For example, a fixed coupon of 30 on a total of
                    // 20 gives −10, which becomes 0, so saved becomes 20 rather than 30.
                    if (payable <= 0d)
                    {
                        payable = 0d;
                    }
                    PayableText.Text = payable.ToString(StringDecoder.Decode(-2010391479));
                    FinalText.Text = payable.ToString(StringDecoder.Decode(-2010391479));
                }
                // Saved is worked out from the formatted PayableText, so it follows any rounding
                // that the format applies.
                SavedText.Text = (Convert.ToDouble(TotalText.Text) - Convert.ToDouble(PayableText.Text)).ToString();
            }
            else
            {
                // With no selection, or before the list has been loaded, the totals are reset and
                // saved is set to the text the caller passed in.
                PayableText.Text = TotalText.Text;
                FinalText.Text = TotalText.Text;
                SavedText.Text = savedWhenNoneSelected;
                SelectedCountText.Text = StringDecoder.Decode(-2010401152);
            }
        }

        private void ExpandImage_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ToggleList(sender as Image);
        }

        private void ToggleListButton_Click(object sender, RoutedEventArgs e)
        {
            ToggleList(ExpandImage);
        }

        private void ToggleList(Image image)
        {
            if (ListPanel.Visibility == Visibility.Visible)
            {
                this.Height = 400d;
                ListPanel.Visibility = Visibility.Collapsed;
                // The arrow turns about its own centre: 0 degrees when the list is collapsed and
                // −90 degrees when it is expanded.
                image.RenderTransform = new RotateTransform(0d, image.ActualWidth / 2d, image.ActualHeight / 2d);
                return;
            }

            CouponData<List<UserCoupon>> rolls = RenderingRepository.GetUserRolls(AppState.GetCurrentUser().ID.ToString());
            if (rolls != null && rolls.data != null && rolls.data.Count > 0)
            {
                // The list is shown sorted by ascending ExpiredTime, but allCoupons keeps the
                // order returned by the repository. If the fetch is empty, the earlier list and
                // ItemsSource stay in place.
                RollsItemsControl.ItemsSource = rolls.data.OrderBy(c => c.ExpiredTime);
                allCoupons = rolls.data;
            }
            this.Height = 500d;
            ListPanel.Visibility = Visibility.Visible;
            image.RenderTransform = new RotateTransform(-90d, image.ActualWidth / 2d, image.ActualHeight / 2d);
        }

        public sealed class RollRecord
        {
            public string Name { get; set; }
        }
    }
}

#pragma warning restore 1591
