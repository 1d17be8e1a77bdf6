/*
 * Runs a WPF page that lists community topics a page at a time. The current user can expand a
 * topic's text, like topics, comments and replies, follow a topic's author, and post comments and
 * replies. The first page is fetched on a thread-pool worker when the page loads, and the scroll
 * handler adds more pages near the bottom; both paths share the circles list and push binding
 * changes through the Dispatcher. Click handlers find their controls by walking the visual tree
 * from the clicked control, call UserRepository synchronously, then rebind the affected ListBox.
 * The two Connect methods map markup connection ids to fields and handlers.
 */
namespace App.Views
{
    using BrineNix.ToolBox.Model.Data;
    using BrineNix.ToolBox.Model.Repository;
    using System;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Linq;
    using System.Threading;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Markup;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;

    public sealed class CirclePage : Page, IComponentConnector, IStyleConnector
    {
        internal RadioButton FilterRadio1;
        internal RadioButton FilterRadio2;
        internal RadioButton FilterRadio3;
        internal RadioButton FilterRadio4;
        internal RadioButton FilterRadio5;
        internal RadioButton FilterRadio6;
        internal RadioButton FilterRadio7;
        internal RadioButton FilterRadio8;
        internal RadioButton FilterRadio9;
        internal ScrollViewer CircleScrollViewer;
        internal ListBox CircleList;
        private bool _contentLoaded;
        /// <summary>
        /// One-based page number sent to getrenderdata. Page_Loaded resets it to 1, and the scroll
        /// handler advances it before each extra page is queued.
        /// </summary>
        private int pageIndex = 1;
        /// <summary>
        /// Number of topics asked for per request, for both the first load and every later page.
        /// </summary>
        private int pageSize = 4;
        /// <summary>
        /// Backing list shared by the ListBox and both loaders. It starts empty, so the scroll
        /// handler's Count check blocks paging until LoadCircles has installed a first page.
        /// </summary>
        private List<CircleContent> circles = new List<CircleContent>();
        /// <summary>
        /// Placeholder instance only: the scroll handler overwrites it with the event's sender on
        /// every scroll event.
        /// </summary>
        private ScrollViewer scrollViewer = new ScrollViewer();
        private int mouseState = 0;
        /// <summary>
        /// Set before a next-page request is queued and cleared by LoadMoreCircles on both of its
        /// exits, so scroll events that arrive while a page is in flight queue no second request.
        /// </summary>
        private bool loadingPage;

        public CirclePage()
        {
            // The markup must be loaded first, because that fills CircleList, which BindCircleList
            // dereferences next.
            this.InitializeComponent();
            // Binds the still-empty list; the data arrives later, when Loaded fires and
            // Page_Loaded queues LoadCircles.
            this.BindCircleList();
        }

        private void CommentList_MouseEnter(object d, MouseEventArgs e)
        {
        }

        // The feed list shows the topics kept in circles: the first page is loaded when the page loads, later pages are added on scroll.
        private void BindCircleList()
        {
            // Binding the same List instance the loaders add to is what lets LoadMoreCircles show
            // new items with a plain Items.Refresh.
            this.CircleList.ItemsSource = this.circles;
        }

        private void ShowComments_Click(object d, RoutedEventArgs e)
        {
            // Used as the Click handler of a CouponSlot inside the item template, whose Tag
            // carries the item's CircleContent.
            CouponSlot sender = d as CouponSlot;
            if(sender != null)
            {
                CircleContent cc = sender.Tag as CircleContent;
                if(cc != null)
                {
                    // The comment area is taken as the third Grid found under the button's
                    // grandparent, so the item template's layout must keep that Grid in that
                    // position.
                    Grid sp = VisualTreeHelperEx.FindChildren<Grid>(((Grid)sender.Parent).Parent).ToList()[2];
                    if(sp != null)
                    {
                        if(sp.Visibility == Visibility.Collapsed)
                        {
                            ListBox top = null;
                            // Expanding shows the panel before any data is fetched. The avatar and
                            // the comment list are filled only on this path, and collapsing just
                            // hides the panel again.
                            sp.Visibility = Visibility.Visible;
                            StackPanel sp1 = VisualTreeHelperEx.FindChildren<StackPanel>(sp).ToList()[0];
                            if(sp1 != null)
                            {
                                Image img = VisualTreeHelperEx.FindChildren<Image>(sp1).FirstOrDefault();
                                if(img != null)
                                {
                                    BitmapImage header = new BitmapImage();
                                    header.BeginInit();
                                    // Loads the current user's avatar from the absolute HeaderUrl.
                                    // OnLoad makes the bitmap read the whole image when EndInit is
                                    // called rather than on first render.
                                    header.UriSource = new Uri(AppState.GetCurrentUser().HeaderUrl, UriKind.Absolute);
                                    header.CacheOption = BitmapCacheOption.OnLoad;
                                    header.EndInit();
                                    img.Source = header;
                                }
                            }
                            top = VisualTreeHelperEx.FindChildren<ListBox>(sp).FirstOrDefault();
                            if(top != null)
                            {
                                // Fetches page 1 with up to 10 comments for this topic, with the
                                // current user's ID passed along. The call runs synchronously on
                                // the UI thread.
                                RenderingResult<List<TopicComment<List<CommentReply>>>> rdata = UserRepository.gettopiccomment(cc.topicId, 1, 10, AppState.GetCurrentUser().ID);

                                // When the topic has no comments, the inner ListBox keeps whatever
                                // it showed before.
                                if(rdata != null && rdata.data != null && rdata.data.Count > 0)
                                {
                                    // This handler already runs on the UI thread, so
                                    // Dispatcher.Invoke runs the delegate at once.
                                    base.Dispatcher.Invoke(delegate
                                    {
                                        // Clearing ItemsSource first makes the ListBox drop its
                                        // old view before it binds the new list.
                                        top.ItemsSource = null;
                                        top.ItemsSource = rdata.data;
                                    });
                                }
                            }
                        }
                        else
                        {
                            sp.Visibility = Visibility.Collapsed;
                        }
                    }
                }
            }
        }

        private void CircleScrollViewer_ScrollChanged(object d, ScrollChangedEventArgs e)
        {
            this.scrollViewer = d as ScrollViewer;
            // Three conditions must hold: no page is loading, the view has left the top, and it is
            // within 10 units of the end. For example, with ScrollableHeight 800 an offset of 795
            // triggers (805 >= 800) but 780 does not. The nonzero test keeps the scroll event from
            // layout at offset 0 from asking for a page.
            if (!this.loadingPage && (this.scrollViewer.VerticalOffset != 0.0) && ((this.scrollViewer.VerticalOffset + 10.0) >= this.scrollViewer.ScrollableHeight))
            {
                this.pageIndex++;
                if ((this.circles != null) && (this.circles.Count > 0))
                {
                    // The flag is raised before the work item is queued, so a second scroll event
                    // can't queue a duplicate request before the worker starts.
                    this.loadingPage = true;
                    ThreadPool.QueueUserWorkItem(new WaitCallback(this.LoadMoreCircles));
                }
            }
        }

        private void Item_PreviewMouseLeftButtonDown(object d, MouseButtonEventArgs e)
        {
        }

        private void Item_PreviewMouseRightButtonDown(object d, MouseButtonEventArgs e)
        {
            // Records a right-button press on an item; the handler is attached to every item
            // through the style setters added in IStyleConnector.Connect.
            this.mouseState = 2;
        }

        private void ToggleDescription_Click(object d, RoutedEventArgs e)
        {
            CouponSlot sender = d as CouponSlot;
            if(sender != null)
            {
                TextBlock textBlock = null;
                CircleContent tag = sender.Tag as CircleContent;
                if(tag != null)
                { 
                    var parent = sender.Parent as Grid;
                    // FindName looks the name up in the namescope of the parent Grid, so the
                    // template must name the description block textContent.
                    textBlock = parent.FindName("textContent") as TextBlock;
                    if(textBlock != null)
                    {

                        // The length of the shown text stands in for the state. Over 230
                        // characters counts as expanded and switches to the short text with the
                        // expand label; otherwise the full text is shown with the collapse label.
                        // This assumes shortdescription is at most 230 characters, or the next
                        // click would collapse again.
                        if (textBlock.Text.Length > 230 )
                        {
                            textBlock.Text = tag.shortdescription;
                            sender.Content = "展开";
                            // FIcon holds an icon-font glyph, swapped together with the label.
                            sender.FIcon = "厷";
                        }
                        else
                        {
                            textBlock.Text = tag.description;
                            sender.Content = "收起";
                            sender.FIcon = "虋";
                        }
                       
                    }
                }
            }
        }

        private void LikeTopic_Click(object d, RoutedEventArgs e)
        {
            if (d != null)
            {
                var fs = d as CouponSlot;
                // The current like count is read from the button's text before the call, for
                // example "12", so the update can add or subtract one from it.
                var n = Convert.ToInt32(fs.Content);
                if(fs != null)
                {
                    if (fs.Tag != null)
                    {
                        var cc = fs.Tag as CircleContent;
                        // Likes the topic itself: 0L is passed where LikeComment_Click passes a
                        // comment id. The same call both adds and removes a like.
                        var cpResult = UserRepository.LikeTopiccomment(AppState.GetCurrentUser().ID, AppState.GetCurrentUser().UserName, 0L, cc.topicId.ToString());
                        // The server message "点赞成功" marks a new like. For example, 12 becomes 13
                        // and the button turns dark orange.
                        if (cpResult != null && cpResult.result && cpResult.message == "点赞成功")
                        {
                            fs.Content = Convert.ToString( n+1);
                            fs.FIcon = "微";
                            fs.Foreground = new SolidColorBrush(Colors.DarkOrange);
                        }
                        else if (cpResult != null && cpResult.result)
                        {
                            fs.Content = Convert.ToString(n - 1);
                            fs.FIcon  = "陷";
                            fs.Foreground = new SolidColorBrush(Colors.White);
                        }
                    }
                }
            }
        }

        private void LikeComment_Click(object d, RoutedEventArgs e)
        {
            if (d != null)
            {
                var fs = d as CouponSlot;
                var n = Convert.ToInt32(fs.Content);
                if(fs != null)
                {
                    if (fs.Tag != null)
                    {
                        // Here the Tag is a comment from gettopiccomment, so its CommentId and
                        // TopicId name the comment to like; the count logic matches
                        // LikeTopic_Click.
                        var comment = fs.Tag as TopicComment<List<CommentReply>>;
                        var cpResult = UserRepository.LikeTopiccomment(AppState.GetCurrentUser().ID, AppState.GetCurrentUser().UserName, comment.CommentId, comment.TopicId.ToString());
                        if (cpResult != null && cpResult.result && cpResult.message == "点赞成功")
                        {
                            fs.Content = Convert.ToString( n+1);
                            fs.FIcon = "微";
                            fs.Foreground = new SolidColorBrush(Colors.DarkOrange);
                        }
                        else if (cpResult != null && cpResult.result)
                        {
                            fs.Content = Convert.ToString(n - 1);
                            fs.FIcon  = "陷";
                            fs.Foreground = new SolidColorBrush(Colors.White);
                        }
                    }
                }
            }
        }

        private void LikeReply_Click(object d, RoutedEventArgs e)
        {
            if (d != null)
            {
                var fs = d as CouponSlot;
                var n = Convert.ToInt32(fs.Content);
                if(fs != null)
                {
                    if (fs.Tag != null)
                    {
                        var rselect = fs.Tag as CommentReply;
                        // Replies use a separate endpoint keyed only by ReplyId, but the message
                        // check and the plus or minus one update match the topic and comment
                        // handlers.
                        var cpResult = UserRepository.likerecomment(AppState.GetCurrentUser().ID, AppState.GetCurrentUser().UserName, rselect.ReplyId);
                        if (cpResult != null && cpResult.result && cpResult.message == "点赞成功")
                        {
                            fs.Content = Convert.ToString( n+1);
                            fs.FIcon = "微";
                            fs.Foreground = new SolidColorBrush(Colors.DarkOrange);
                        }
                        else if (cpResult != null && cpResult.result)
                        {
                            fs.Content = Convert.ToString(n - 1);
                            fs.FIcon  = "陷";
                            fs.Foreground = new SolidColorBrush(Colors.White);
                        }
                    }
                }
               
            }
        }

        private void Page_Loaded(object d, RoutedEventArgs e)
        {
            // The page number is reset before the worker is queued, because LoadCircles reads the
            // field when it runs. This makes a reload of the page fetch page 1 again.
            this.pageIndex = 1;
            ThreadPool.QueueUserWorkItem(new WaitCallback(this.LoadCircles));
        }

        private void SubmitComment_Click(object d, RoutedEventArgs e)
        {
            if (d != null)
            {
                CouponSlot sender = d as CouponSlot;
                // The input is the first TextBox among the children of the button's parent. First
                // throws if there is none, unlike FirstOrDefault used elsewhere.
                TextBox inputBox = VisualTreeHelperEx.FindChildren<TextBox>(sender.Parent).First();
                if (sender != null && sender.Tag != null && inputBox != null)
                {
                    CircleContent cc = sender.Tag as CircleContent;
                    // Only the exact empty string is rejected; text made only of spaces is sent to
                    // savecomment.
                    if (inputBox.Text == string.Empty)
                    {
                        MessageDialog.Show(global::MessageKind.Warning, StringDecoder.Decode(-2010409573), null);
                    }
                    else
                    {
                        // Saves the comment for the tagged topic under the current user's ID and
                        // name.
                        CommunityResult retData = UserRepository.savecomment(AppState.GetCurrentUser().ID, AppState.GetCurrentUser().UserName, cc.topicId, inputBox.Text);
                        if (retData != null && retData.result)
                        {
                            // After a save, the topic's comment list is the first ListBox under
                            // the button's grandparent, whose parent must be a StackPanel for the
                            // cast to succeed.
                            ListBox topicList = VisualTreeHelperEx.FindChildren<ListBox>(((StackPanel)sender.Parent).Parent).ToList()[0];
                            if (topicList != null)
                            {
                                RenderingResult<List<TopicComment<List<CommentReply>>>> rdata = UserRepository.gettopiccomment(cc.topicId, 1, 10, AppState.GetCurrentUser().ID);
                                if (rdata != null && rdata.data != null && rdata.data.Count > 0)
                                {
                                    base.Dispatcher.Invoke(delegate
                                    {
                                        topicList.ItemsSource = null;
                                        topicList.ItemsSource = rdata.data;
                                        // The input box is cleared only when the reload returns
                                        // comments; if the reload comes back empty, the typed text
                                        // stays.
                                        inputBox.Text = string.Empty;
                                    });
                                }
                            }
                        }
                    }
                }
            }
        }

        private void ToggleReplyPanel_Click(object d, RoutedEventArgs e)
        {
            if (d != null)
            {
                Button button = d as Button;
                if (button != null && button.Tag != null)
                {
                    // Handles the button that shows or hides a comment's reply box. The reply
                    // panel is the second StackPanel under the button's grandparent.
                    StackPanel panel = VisualTreeHelperEx.FindChildren<StackPanel>(((StackPanel)button.Parent).Parent).ToList()[1];
                    if (panel != null)
                    {
                        Image img = VisualTreeHelperEx.FindChildren<Image>(panel).ToList()[0];
                        if (img != null)
                        {
                            // The avatar is reloaded on every click, on both the show and the hide
                            // path.
                            BitmapImage header = new BitmapImage();
                            header.BeginInit();
                            header.UriSource = new Uri(AppState.GetCurrentUser().HeaderUrl, UriKind.Absolute);
                            header.CacheOption = BitmapCacheOption.OnLoad;
                            header.EndInit();
                            img.Source = header;
                        }
                        if (panel.Visibility == Visibility.Collapsed)
                        {
                            panel.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            panel.Visibility = Visibility.Collapsed;
                        }
                    }
                }
            }
        }

        private void SubmitReply_Click(object d, RoutedEventArgs e)
        {
            if (d != null)
            {
                CouponSlot sender = d as CouponSlot;
                if (sender != null && sender.Tag != null)
                {
                    // Replies to a comment: the button's Tag is the TopicComment being answered.
                    TopicComment<List<CommentReply>> tag = sender.Tag as TopicComment<List<CommentReply>>;
                    // The input panel is found the same way as in ToggleReplyPanel_Click, so the
                    // two handlers must agree on the template layout.
                    StackPanel parent = VisualTreeHelperEx.FindChildren<StackPanel>(((StackPanel)sender.Parent).Parent).ToList()[1];
                    TextBox box2 = VisualTreeHelperEx.FindChildren<TextBox>(parent).ToList()[0];
                    if (box2 != null)
                    {
                        if (box2.Text == string.Empty)
                        {
                            MessageDialog.Show(global::MessageKind.Warning, "回复不能为空！", null);
                        }
                        else
                        {
                            // Passing 0L as the last argument posts a direct reply to the comment;
                            // SubmitNestedReply_Click passes a ReplyId there instead.
                            CommunityResult rdata = UserRepository.saverecomment(AppState.GetCurrentUser().ID, AppState.GetCurrentUser().UserName, tag.CommentId, box2.Text, 0L);
                            if ((rdata != null) && rdata.result)
                            {
                                // The reply list is the first ListBox under the grandparent, which
                                // must come before any other ListBox in that subtree.
                                ListBox replyList = VisualTreeHelperEx.FindChildren<ListBox>(((StackPanel)sender.Parent).Parent).First();
                                // Reloads the first 10 replies of the comment so the new reply
                                // appears in the list.
                                RenderingResult<List<CommentReply>> replies = UserRepository.getrecomment(tag.CommentId, 1, 10);
                                if (replies != null && replies.data != null && replies.data.Count > 0)
                                {
                                    base.Dispatcher.Invoke(delegate
                                    {
                                        // The input panel is hidden and cleared only when the
                                        // reload returns replies; otherwise the panel stays open
                                        // with its text.
                                        parent.Visibility = Visibility.Collapsed;
                                        box2.Text = string.Empty;
                                        List<CommentReply> data = replies.data;
                                        if (data != null)
                                        {
                                            replyList.ItemsSource = null;
                                            replyList.ItemsSource = data;
                                        }
                                    });
                                }
                            }
                        }
                    }
                }
            }
        }

        private void SubmitNestedReply_Click(object d, RoutedEventArgs e)
        {
            if (d != null)
            {
                CouponSlot sender = d as CouponSlot;
                if (sender != null && sender.Tag != null)
                {
                    CommentReply tag = sender.Tag as CommentReply;
                    StackPanel parent = VisualTreeHelperEx.FindChildren<StackPanel>(((StackPanel)sender.Parent).Parent).ToList()[1];
                    // The reply list to refresh is not searched for; it is read from the input
                    // panel's Tag, which the markup must bind to that ListBox.
                    ListBox replyListBox = parent.Tag as ListBox;
                    TextBox box2 = VisualTreeHelperEx.FindChildren<TextBox>(parent).ToList()[0];
                    if (box2 != null)
                    {
                        if (box2.Text == string.Empty)
                        {
                            MessageDialog.Show(global::MessageKind.Warning, "回复不能为空！", null);
                        }
                        else
                        {
                            // Answers a reply. The comment id plus the tagged reply's ReplyId as
                            // parent link the new entry under that reply.
                            CommunityResult rdata = UserRepository.saverecomment(AppState.GetCurrentUser().ID, AppState.GetCurrentUser().UserName, tag.CommentId, box2.Text, tag.ReplyId);
                            if ((rdata != null) && rdata.result)
                            {
                                // The refresh reloads the first 10 replies of the whole comment,
                                // not just the replies under the answered one.
                                RenderingResult<List<CommentReply>> replies = UserRepository.getrecomment(tag.CommentId, 1, 10);
                                if (replies != null && replies.data != null && replies.data.Count > 0)
                                {
                                    base.Dispatcher.Invoke(delegate
                                    {
                                        parent.Visibility = Visibility.Collapsed;
                                        box2.Text = string.Empty;
                                        List<CommentReply> data = replies.data;
                                        if (data != null)
                                        {
                                            replyListBox.ItemsSource = null;
                                            replyListBox.ItemsSource = data;
                                        }
                                    });
                                }
                            }
                        }
                    }
                }
            }
        }

        private void ToggleNestedReplyPanel_Click(object d, RoutedEventArgs e)
        {
            if (d != null)
            {
                Button button = d as Button;
                if (button != null && button.Tag != null)
                {
                    // Same lookup as ToggleReplyPanel_Click, applied to the reply box nested under
                    // a single reply.
                    StackPanel panel = VisualTreeHelperEx.FindChildren<StackPanel>(((StackPanel)button.Parent).Parent).ToList()[1];
                    if (panel != null)
                    {
                        Image img = VisualTreeHelperEx.FindChildren<Image>(panel).ToList()[0];
                        if (img != null)
                        {
                            BitmapImage header = new BitmapImage();
                            header.BeginInit();
                            header.UriSource = new Uri(AppState.GetCurrentUser().HeaderUrl, UriKind.Absolute);
                            header.CacheOption = BitmapCacheOption.OnLoad;
                            header.EndInit();
                            img.Source = header;
                        }
                        if (panel.Visibility == Visibility.Collapsed)
                        {
                            panel.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            panel.Visibility = Visibility.Collapsed;
                        }
                    }
                }
            }
        }

        private void ToggleFollow_Click(object d, RoutedEventArgs e)
        {
            if (d != null)
            {
                Button button = d as Button;
                if (button != null && button.Tag != null)
                {
                    CircleContent cc = button.Tag as CircleContent;
                    if (cc != null)
                    {
                        // Toggles following the topic's author (createBy) for the current user.
                        // Which way it went is told only by the returned message, matched against
                        // two decoded strings.
                        CommunityResult retData = UserRepository.togglefollow(AppState.GetCurrentUser().ID, cc.createBy);
                        if (retData.result && retData.message == StringDecoder.Decode(-2010408367))
                        {
                            button.Foreground = new SolidColorBrush(Colors.DarkOrange);
                            button.BorderBrush = new SolidColorBrush(Colors.DarkOrange);
                            button.Content = StringDecoder.Decode(-2010408350);
                        }
                        else if (retData.result && retData.message == StringDecoder.Decode(-2010408331))
                        {
                            Color color = (Color)ColorConverter.ConvertFromString(StringDecoder.Decode(-2010408446));
                            button.Foreground = new SolidColorBrush(color);
                            button.BorderBrush = new SolidColorBrush(color);
                            button.Content = StringDecoder.Decode(-2010408428);
                        }
                        // The server message is shown in every case, including when result is
                        // false and the button keeps its look.
                        MessageDialog.Show(global::MessageKind.Warning, retData.message, null);
                    }
                }
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread through QueueUserWorkItem. As an async void method, its
        /// exceptions are not returned to the caller.
        /// </summary>
        private async void LoadCircles(object state)
        {
            // pageIndex is read when the worker runs, by which time Page_Loaded has set it to 1.
            RenderingResult<List<CircleContent>> renderdata = await UserRepository.getrenderdata(this.pageIndex, this.pageSize, AppState.GetCurrentUser().ID);
            // An empty or missing first page leaves the current list and binding as they are.
            if ((renderdata != null) && (renderdata.data != null) && (renderdata.data.Count > 0))
            {
                this.Dispatcher.Invoke(delegate
                {
                    this.CircleList.ItemsSource = null;
                    // The loaded page replaces the shared list object. ItemsSource was cleared
                    // first so the ListBox binds the new instance, and later appends go to this
                    // same list.
                    this.circles = renderdata.data;
                    this.CircleList.ItemsSource = this.circles;
                });
            }
        }

        /// <summary>
        /// Appends the page named by the already advanced pageIndex.
        /// </summary>
        private async void LoadMoreCircles(object state)
        {
            RenderingResult<List<CircleContent>> renderdata = await UserRepository.getrenderdata(this.pageIndex, this.pageSize, AppState.GetCurrentUser().ID);
            // A failed request clears the flag so a later scroll can try again. pageIndex is not
            // rolled back, so that retry asks for the next page number.
            if ((renderdata == null) || (renderdata.data == null))
            {
                this.loadingPage = false;
                return;
            }
            // The append, the refresh and the flag reset all run on the UI thread, so the ListBox
            // never sees the list change while it reads it.
            this.Dispatcher.Invoke(delegate
            {
                this.circles.AddRange(renderdata.data);
                // The list is a plain List and the ItemsSource instance is unchanged, so Refresh
                // is what makes the view show the new items. An empty page still reaches here and
                // just clears the flag.
                this.CircleList.Items.Refresh();
                this.loadingPage = false;
            });
        }

        [DebuggerNonUserCode, GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent()
        {
            if (!this._contentLoaded)
            {
                this._contentLoaded = true;
                Uri resourceLocator = new Uri("/ToolBox;component/pages/dislcicon.xaml", UriKind.Relative);
                Application.LoadComponent(this, resourceLocator);
            }
        }

        // The CouponSlot clicks in the templates have no connection id: the loader finds their handlers by name here.
        internal Delegate _CreateDelegate(Type delegateType, string handler)
        {
            // Binds the named instance method of this page to the given delegate type;
            // CreateDelegate throws if no method of that name has a matching signature.
            return Delegate.CreateDelegate(delegateType, this, handler);
        }

        [DebuggerNonUserCode, EditorBrowsable(EditorBrowsableState.Never), GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        void IComponentConnector.Connect(int connectionId, object target)
        {
            // Connection ids from the page markup: id 1 is the page itself, ids 3 to 13 fill the
            // named fields, and the style and template ids are left to IStyleConnector.Connect.
            switch (connectionId)
            {
                case 1:
                    ((CirclePage)target).Loaded += new RoutedEventHandler(this.Page_Loaded);
                    // The page's Loaded event, which starts the first data fetch.
                    return;

                case 3:
                    this.FilterRadio1 = (RadioButton)target;
                    return;

                case 4:
                    this.FilterRadio2 = (RadioButton)target;
                    return;

                case 5:
                    this.FilterRadio3 = (RadioButton)target;
                    return;

                case 6:
                    this.FilterRadio4 = (RadioButton)target;
                    return;

                case 7:
                    this.FilterRadio5 = (RadioButton)target;
                    return;

                case 8:
                    this.FilterRadio6 = (RadioButton)target;
                    return;

                case 9:
                    this.FilterRadio7 = (RadioButton)target;
                    return;

                case 10:
                    this.FilterRadio8 = (RadioButton)target;
                    return;

                case 11:
                    this.FilterRadio9 = (RadioButton)target;
                    return;

                case 12:
                    this.CircleScrollViewer = (ScrollViewer)target;
                    // Infinite scrolling depends on this subscription; without it only the first
                    // page is ever loaded.
                    this.CircleScrollViewer.ScrollChanged += new ScrollChangedEventHandler(this.CircleScrollViewer_ScrollChanged);
                    return;

                case 13:
                    this.CircleList = (ListBox)target;
                    return;
            }
            // Reached only for ids this switch does not handle.
            this._contentLoaded = true;
        }

        [DebuggerNonUserCode, EditorBrowsable(EditorBrowsableState.Never), GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        void IStyleConnector.Connect(int connectionId, object target)
        {
            EventSetter setter;
            switch (connectionId)
            {
                // Id 2 is a Style, so the two preview mouse setters apply to every element that
                // uses it rather than to a single control.
                case 2:
                    setter = new EventSetter
                    {
                        Event = UIElement.PreviewMouseLeftButtonDownEvent,
                        Handler = new MouseButtonEventHandler(this.Item_PreviewMouseLeftButtonDown)
                    };
                    ((Style)target).Setters.Add(setter);
                    setter = new EventSetter
                    {
                        Event = UIElement.PreviewMouseRightButtonDownEvent,
                        Handler = new MouseButtonEventHandler(this.Item_PreviewMouseRightButtonDown)
                    };
                    ((Style)target).Setters.Add(setter);
                    return;

                // Ids 14 to 17 are controls inside the item templates, so these hookups run for
                // each templated instance the ListBox creates.
                case 14:
                    ((Button)target).Click += new RoutedEventHandler(this.ToggleFollow_Click);
                    return;

                case 15:
                    ((ListBox)target).MouseEnter += new MouseEventHandler(this.CommentList_MouseEnter);
                    return;

                case 16:
                    ((Button)target).Click += new RoutedEventHandler(this.ToggleReplyPanel_Click);
                    return;

                case 17:
                    ((Button)target).Click += new RoutedEventHandler(this.ToggleNestedReplyPanel_Click);
                    return;
            }
        }
    }
}
