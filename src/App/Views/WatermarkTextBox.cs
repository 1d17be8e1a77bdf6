/*
 * Extends TextBox with a watermark flag and an optional clear button taken from the control
 * template. OnApplyTemplate looks up the part named PART_ClearTextButton and wires its click to
 * empty Text. OnTextChanged then shows that button only while Text is non-empty. ShowWatermark can
 * only be set from inside the class: focus clears it, and losing focus with an empty box sets it
 * again.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace App.Views
{
    public sealed class WatermarkTextBox : TextBox
    {
        /// <summary>
        /// Used when no WatermarkText is set. ShowWatermark below defaults to true, so an empty box
        /// starts with the flag raised before it is ever focused.
        /// </summary>
        public static readonly DependencyProperty WatermarkTextProperty = DependencyProperty.Register("WatermarkText", typeof(String), typeof(WatermarkTextBox), new PropertyMetadata("在这里添加水印内容"));
        public static readonly DependencyProperty ShowWatermarkProperty = DependencyProperty.Register("ShowWatermark", typeof(Boolean), typeof(WatermarkTextBox), new PropertyMetadata(true));
        /// <summary>
        /// Null until a template supplying this part is applied, and stays null for templates that
        /// lack it.
        /// </summary>
        private Button PART_ClearTextButton;
        public WatermarkTextBox()
            : base()
        {

        }

        /// <summary>
        /// 水印内容
        /// </summary>
        public String WatermarkText
        {
            get
            {
                return GetValue(WatermarkTextProperty) as String;

            }
            set
            {
                SetValue(WatermarkTextProperty, value);
     
            }

        }

        /// <summary>
        /// 显示或隐藏水印
        /// </summary>
        public Boolean ShowWatermark
        {
            get
            {
                return (Boolean)GetValue(ShowWatermarkProperty);
            }
            private set
            {
                SetValue(ShowWatermarkProperty, value);
            }
        }




        /// <summary>
        /// 加载模板
        /// </summary>
        public override void OnApplyTemplate()
        {     
            base.OnApplyTemplate();
            this.PART_ClearTextButton = this.GetTemplateChild("PART_ClearTextButton") as Button;
            // A template without the part is tolerated; text changes then skip the visibility
            // update.
            if (this.PART_ClearTextButton != null )
            {
                this.PART_ClearTextButton.Click += PART_ClearTextButton_Click;
            }
        }

        /// <summary>
        /// 清除文本
        /// </summary>
        private void PART_ClearTextButton_Click(object sender, RoutedEventArgs e)
        {
            // Emptying Text raises OnTextChanged, which collapses the clear button again.
            Text = string.Empty;
        }

        /// <summary>
        /// 文本变化时显示或隐藏清除按钮
        /// </summary>
        protected override void OnTextChanged(TextChangedEventArgs e)
        {    
            base.OnTextChanged(e);
            if (this.PART_ClearTextButton == null)
            {
                return;
            }
            if (!string.IsNullOrEmpty(Text))
            {          
                this.PART_ClearTextButton.Visibility = Visibility.Visible;
            }
            else
            {  
                this.PART_ClearTextButton.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// 键盘获得焦点触发
        /// </summary>
        protected override void OnGotFocus(RoutedEventArgs e)
        {
            base.OnGotFocus(e);
            ShowWatermark = false;
        }

        /// <summary>
        /// 键盘失去焦点触发
        /// </summary>
        protected override void OnLostFocus(RoutedEventArgs e)
        {
            base.OnLostFocus(e);
            // Text left in the box keeps the flag false after focus leaves.
            if (string.IsNullOrEmpty(Text))
            {
                ShowWatermark = true;
            }
        }
    }
}
