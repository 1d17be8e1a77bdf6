/*
 * A feedback dialog for a material: the user picks one of two preset answers or types a custom
 * one, and submits it for the current user. The feedbackText field holds the message to send. It
 * is seeded with a resource string on load, overwritten by each radio's Checked handler, and
 * re-read from the text box at submit time when the custom option is chosen. Submitting calls
 * LibResouce.SetMaterialFeedback with the material id that the caller set. If the service returns
 * a non-empty result, a dialog is shown, and the window may then close.
 */
using Hardcodet.Wpf.TaskbarNotification;
using Lierda.WPFHelper;
using BrineNix.ToolBox.Model;
using BrineNix.ToolBox.Model.Data;
using BrineNix.ToolBox.Model.Repository;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace App.Views
{
    /// <summary>
    /// FeedbackWindow.xaml 的交互逻辑
    /// </summary>

    public sealed partial class FeedbackWindow : Window
    {
        /// <summary>
        /// These fields are backing stores exposed through Get/Set pairs; of them, only materialId,
        /// statusImage and feedbackText are read by this class's own handlers.
        /// </summary>
        private StackPanel contentPanel;
        private Image previewImage;
        private String resourceName;
        private bool showCloseButton;
        private bool submitted;
        private Guid materialId;
        private bool loading;
        private Action completedAction;
        private bool retryPending;
        private ResourceDetailPage selectedResource;
        private LibResouceAwaysResult resourceResult;
        private Image statusImage;
        private String feedbackText;

        public FeedbackWindow()
        {
            InitializeComponent();
        }
        public StackPanel GetContentPanel() { return contentPanel; }
        public void SetContentPanel(StackPanel value) { contentPanel = value; }
        public Image GetPreviewImage() { return previewImage;}
        public void SetPreviewImage(Image value) { previewImage = value; }
        public String GetResourceName() { return resourceName; }
        public void SetResourceName(String value) { resourceName = value; }
        public bool GetShowCloseButton() { return showCloseButton;}
        public void SetShowCloseButton(bool value) { showCloseButton = value; }
        public bool IsSubmitted() { return submitted; }
        public void SetSubmitted(bool value) { submitted = value; }
        public Guid GetMaterialId() { return materialId; }
        /// <summary>
        /// The caller sets this before the user submits; it is passed unchanged to
        /// SetMaterialFeedback.
        /// </summary>
        public void SetMaterialId(Guid value) { materialId = value; }
        public bool IsLoading() { return loading; }
        public void SetLoading(bool value) { loading = value; }
        public Action GetCompletedAction() { return completedAction; }
        public void SetCompletedAction(Action value) { completedAction = value; }
        public bool IsRetryPending() { return retryPending; }
        public void SetRetryPending(bool value) { retryPending = value; }
        public ResourceDetailPage GetSelectedResource() { return selectedResource; }
        public void SetSelectedResource(ResourceDetailPage value) { selectedResource = value; }
        public LibResouceAwaysResult GetResourceResult() { return resourceResult; }
        public void SetResourceResult(LibResouceAwaysResult value) { resourceResult = value; }

        public Image GetStatusImage() { return statusImage; }
        public void SetStatusImage(Image value) { statusImage = value; }
        public String GetFeedbackText() { return feedbackText; }
        public void SetFeedbackText(String value) { feedbackText = value; }
        private void CloseButton_Click(Object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void SubmitButton_Click(Object sender, RoutedEventArgs e)
        {
            try
            {
                // The custom text is read again here because CustomChoiceRadio_Checked copies the
                // box only at the moment the radio is checked, so anything typed afterwards would
                // otherwise not be sent.
                if (CustomChoiceRadio.IsChecked == true)
                {
                    SetFeedbackText(FeedbackTextBox.Text);
                }
                // Null or empty text, such as the custom option with an empty box, shows the
                // fill-in prompt instead of calling the service.
                if (!string.IsNullOrEmpty(GetFeedbackText()))
                {
                    // This stays null when the service returns null or empty, so the window stays
                    // open and no further step runs.
                    bool? QueryTypeFlag = null;
                    var feedbackResult = LibResouce.SetMaterialFeedback(AppState.GetCurrentUser().ID, GetMaterialId(), GetFeedbackText());
                    if (!string.IsNullOrEmpty(feedbackResult))
                    {
                        MessageDialog.Show(MessageKind.Question, this.FindResource("lnbkfeedbacksuccess").ToString(), string.Empty, string.Empty, "ili1iil11lil");
                        QueryTypeFlag = MessageDialog.Confirmed;
                    }
                    // Only a false answer from the dialog closes the window; true or null leaves
                    // it open.
                    if (QueryTypeFlag == false)
                    {
                        this.Close();
                        // The status image is optional and is hidden only when one was set.
                        if (GetStatusImage() != null)
                            GetStatusImage().Visibility = Visibility.Collapsed;
                    }
                }
                else
                {
                    MessageDialog.Show(MessageKind.Question, this.FindResource("lnbkpleasefilldata").ToString(), string.Empty, string.Empty, "ili1iil11lil");
                }
            }
            catch (Exception ex)
            {
                // Any failure shows a generic message, and the exception is then thrown again so
                // it leaves the click handler.
                MessageDialog.Show(MessageKind.Information, this.FindResource("fileesmessage").ToString(), string.Empty, string.Empty, "ili1iil11lil");
                throw ex;
            }
        }

        private void Window_Loaded(Object sender, RoutedEventArgs e)
        {
            // A user who submits without touching any radio sends this resource text, unless the
            // custom option is checked, in which case the box's text replaces it.
            SetFeedbackText((string)this.FindResource("txt_LibNoMessage"));
        }

        private void TitleBar_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        private void FirstChoiceRadio_Checked(object sender, RoutedEventArgs e)
        {
            // Checked can fire during InitializeComponent when a radio is marked checked in XAML,
            // before the controls declared after it exist; the guard skips that early call.
            if (FeedbackTextBox != null && FirstChoiceRadio != null)
            {
                FeedbackTextBox.IsEnabled = false;
                // The radio's own label text becomes the message that is sent.
                SetFeedbackText(FirstChoiceRadio.Content.ToString());
            }
        }

        private void SecondChoiceRadio_Checked(object sender, RoutedEventArgs e)
        {
            if (FeedbackTextBox != null && SecondChoiceRadio != null)
            {
                FeedbackTextBox.IsEnabled = false;
                SetFeedbackText(SecondChoiceRadio.Content.ToString());
            }
        }

        private void CustomChoiceRadio_Checked(object sender, RoutedEventArgs e)
        {
            if (FeedbackTextBox != null)
            {
                // The box is enabled only for the custom option, and its current text becomes the
                // message until submit reads it again.
                FeedbackTextBox.IsEnabled = true;
                SetFeedbackText(FeedbackTextBox.Text);
            }
        }
    }
}
