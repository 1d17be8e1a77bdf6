namespace App.Views
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Runtime.CompilerServices;
    using System.Threading;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Interop;
    using System.Windows.Markup;
    using System.Windows.Media;

    /// <summary>
    ///     停靠在指定元素上的新窗口.
    /// </summary>
    public sealed partial class AttachedBrowserWindow : Window
    {
        /// <summary>
        /// The element must already belong to a window, because the owner is dereferenced right
        /// after the assert.
        /// </summary>
        public  AttachedBrowserWindow(FrameworkElement element)
        {
            InitializeComponent();
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            attachedElement = element;
            var ownerWindow = GetWindow(element);
            Debug.Assert(ownerWindow != null);

            // Moving the owner or resizing the element re-docks this window over the element.
            ownerWindow.LocationChanged += OnOwnerLocationChanged;

            attachedElement.SizeChanged += OnElementSizeChanged;

            // WPF rejects an Owner that has never been shown, so ownership and Show wait until the
            // owner is visible.
            if (ownerWindow.IsVisible)
            {
                Owner = ownerWindow;
                Show();
            }
            else
            {
                ShowWhenOwnerVisible(ownerWindow);
            }
        }

        /// <summary>
        /// 停靠在指定元素上并保存用户控件的新窗口.
        /// </summary>
        public AttachedBrowserWindow(FrameworkElement element, UserControl control)
        {
            InitializeComponent();
            hostedControl = control;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            attachedElement = element;
            var ownerWindow = GetWindow(element);
            Debug.Assert(ownerWindow != null);

            ownerWindow.LocationChanged += OnOwnerMoved;

            attachedElement.SizeChanged += OnElementResized;

            if (ownerWindow.IsVisible)
            {
                Owner = ownerWindow;
                Show();
            }
            else
            {
                ShowWhenOwnerVisible(ownerWindow);
            }
        }

        /// <summary>Shows the window over its owner once the owner becomes visible.</summary>
        private void ShowWhenOwnerVisible(Window ownerWindow)
        {
            // Declared before assignment so the handler can unsubscribe itself; it acts only on
            // the first change to visible, then detaches.
            DependencyPropertyChangedEventHandler showWithOwner = null;
            showWithOwner = delegate (object sender, DependencyPropertyChangedEventArgs e)
            {
                if ((bool)e.NewValue)
                {
                    ownerWindow.IsVisibleChanged -= showWithOwner;
                    Owner = ownerWindow;
                    Show();
                }
            };
            ownerWindow.IsVisibleChanged += showWithOwner;
        }

        /// <summary>
        /// 添加窗口位置更新后的回调.
        /// </summary>
        public void AddCloseHandler(CallbackAction handler)
        {
            // Lock-free update: if another thread replaces closeHandler between the read and the
            // exchange, CompareExchange returns the newer value and the combine is retried on it.
            var current = closeHandler;
            CallbackAction expected, combined;
            do
            {
                expected = current;
                combined = (CallbackAction) Delegate.Combine(expected, handler);
                current = Interlocked.CompareExchange(ref closeHandler, combined, expected);
            } while (current != expected);
        }

        /// <summary>
        /// 移除窗口位置更新后的回调.
        /// </summary>
        public void RemoveCloseHandler(CallbackAction handler)
        {
            // Same retry loop as AddCloseHandler. Removing a handler that is not present leaves
            // the list unchanged, and removing the last one sets it to null.
            var current = closeHandler;
            CallbackAction expected, remaining;
            do
            {
                expected = current;
                remaining = (CallbackAction) Delegate.Remove(expected, handler);
                current = Interlocked.CompareExchange(ref closeHandler, remaining, expected);
            } while (current != expected);
        }

        /// <summary>
        /// 返回WebBrowser控件.
        /// </summary>
        public System.Windows.Forms.WebBrowser GetBrowser()
        {
            return Browser;
        }

        /// <summary>
        /// 关闭窗体时同时关闭父窗体.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // Base runs first so Closing subscribers can cancel; the owner is closed only if none
            // did.
            base.OnClosing(e);
            
            if(!e.Cancel)
            {
                // Deferred through the dispatcher so the owner closes after this window's close
                // has finished, not from inside its Closing event.
                Dispatcher.BeginInvoke(new Action(CloseOwner));
            }
        }

        /// <summary>
        /// 新Window窗体停靠父窗体.
        /// </summary>
        private void UpdatePosition()
        {
            // The registered handlers run after every docking attempt, including when there is no
            // owner to dock to.
            if (Owner == null)
            {
                if (closeHandler != null)
                {
                    closeHandler();
                }
            }
            else
            {
                var origin = attachedElement.TranslatePoint(new Point(), Owner);
                var size = new Point(attachedElement.ActualWidth, attachedElement.ActualHeight);
                var ownerSource = (HwndSource) PresentationSource.FromVisual(Owner);
                var target = ownerSource.CompositionTarget;
                // WPF works in device-independent units while the Win32 calls take pixels; at 150%
                // scaling a 200 x 100 element becomes 300 x 150 pixels.
                var transform = target.TransformToDevice;
                origin = transform.Transform(origin);
                transform = target.TransformToDevice;
                size = transform.Transform(size);

                var screenPoint = new NativeMethods.Win32Point(origin);
                // Converts the offset inside the owner's client area to screen coordinates, which
                // MoveWindow expects for a top-level window.
                NativeMethods.ClientToScreen(ownerSource.Handle, ref screenPoint);
                var screenSize = new NativeMethods.Win32Point(size);
                NativeMethods.MoveWindow(((HwndSource) PresentationSource.FromVisual(this)).Handle,
                    screenPoint.X, screenPoint.Y, screenSize.X, screenSize.Y, true);
                if (closeHandler != null)
                {
                    closeHandler();
                }
            }
        }
        private FrameworkElement attachedElement;
        private CallbackAction closeHandler;
        private UserControl hostedControl = null;
        
        private void OnOwnerLocationChanged(object sender, EventArgs e) {
            UpdatePosition();
        }
        
        private void OnElementSizeChanged(object sender, SizeChangedEventArgs e) {
            UpdatePosition();
        }
        
        private void OnOwnerMoved(object sender, EventArgs e) {
            UpdatePosition();
        }
        
        private void OnElementResized(object sender, SizeChangedEventArgs e) {
            UpdatePosition();
        }
        
        private void CloseOwner() {
            Owner.Close();
        }
    }
}
