/*
 * Wraps a progress bar with two string dependency properties, PText and PValue, and a
 * BackgroundWorker. When the worker is idle, clicking the test button passes PValue as the
 * argument. DoWork reports that value once as a percentage unless cancellation is pending, and
 * ProgressChanged writes it to the bar on the UI thread.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows;
using System.Windows.Controls;

namespace App.Views
{
    /// <summary>
    /// TaskProgressControl.xaml 的交互逻辑
    /// </summary>
    public sealed partial class TaskProgressControl : UserControl
    {
        /// <summary>
        /// Public, so other code can also start or cancel the worker.
        /// </summary>
        public BackgroundWorker worker = new BackgroundWorker();
        public TaskProgressControl()
        {
            InitializeComponent();

            worker.WorkerReportsProgress = true;
            worker.WorkerSupportsCancellation = true;

            worker.DoWork += worker_DoWork;
            worker.ProgressChanged += worker_ProgressChanged;
            worker.RunWorkerCompleted += worker_RunWorkerCompleted;
        }

        /// <summary>
        /// Registered with null metadata, so neither property has a default value or a change
        /// callback, and setting PValue does not move the bar by itself.
        /// </summary>
        public static readonly DependencyProperty PTextProperty = DependencyProperty.Register("PText", typeof(string), typeof(TaskProgressControl), null);
        public static readonly DependencyProperty PValueProperty = DependencyProperty.Register("PValue", typeof(string), typeof(TaskProgressControl), null);
        public string PText
        {
            get
            {
                return (string)GetValue(TaskProgressControl.PTextProperty);
            }
            set
            {
                 SetValue(TaskProgressControl.PTextProperty, value);
            }
        }
        public string PValue
        {
            get
            {
                return (string)GetValue(TaskProgressControl.PValueProperty);
            }
            set
            {
                SetValue(TaskProgressControl.PValueProperty, value);
            }
        }
        private void worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            progressBar.Value = e.ProgressPercentage;
        }
        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker b = sender as BackgroundWorker;

            if (b.CancellationPending)
            {
                e.Cancel = true;
            }
            else
            {
                // The argument is parsed as an integer, so "42" reports 42 and null reports 0; a
                // non-numeric string throws, and the error reaches RunWorkerCompleted.
                b.ReportProgress(Convert.ToInt32(e.Argument));
                Thread.Sleep(100);
            }

        }

        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            int pvalue = Convert.ToInt32(this.PValue);
            // Works only on a local copy: 96 or 100 becomes 0 and leaves the loop, while PValue
            // and the bar stay unchanged.
            while (pvalue == 96 || pvalue == 100)
            {
                pvalue = 0;
            }
        }

        private void btnTest_Click(object sender, RoutedEventArgs e)
        {
          // RunWorkerAsync throws while the worker is still running, so a click during a run is
          // ignored.
          bool flag =  worker.IsBusy;
          if (!flag)
          {
              worker.RunWorkerAsync(this.PValue);
          }
        }
    }
}
