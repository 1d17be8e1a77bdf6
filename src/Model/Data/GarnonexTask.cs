using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace BrineNix.ToolBox.Model.Data
{
    /// <summary>
    /// A render job as the server lists it (also the type of its sub-tasks), with what the client adds to show it.
    /// Status, payment and transfer progress change on jobs already shown in the lists, so those notify.
    /// </summary>
    public sealed class GarnonexTask : INotifyPropertyChanged
    {
        private int status;
        private int payment;
        private double upload;
        private string uploadText;
        private double download;
        private string downloadText;
        private bool renderingExists;
        private bool previewExists;

        public event PropertyChangedEventHandler PropertyChanged;

        public int id { get; set; }

        public string taskAlias { get; set; }

        public string SceneName { get; set; }

        /// <summary>-4..-1 local upload states; 0 waiting, 5 rendering, 10 stopped, 20 failed, 23 done with failed frames, 25 done.</summary>
        public int taskStatus { get => status; set => Set(ref status, value); }

        /// <summary>1 unpaid, 2 paid, 3 payment failed.</summary>
        public int PaymentStatus { get => payment; set => Set(ref payment, value); }

        public string Cost { get; set; }

        public int PlatForm { get; set; }

        public string renderCamera { get; set; }

        public int width { get; set; }

        public int height { get; set; }

        public int tiles { get; set; }

        public string ActualRenderingTime { get; set; }

        /// <summary>Milliseconds since 1970, as text.</summary>
        public string submitDate { get; set; }

        public string submitDateString { get; set; }

        /// <summary>Milliseconds since 1970, as text.</summary>
        public string completedDate { get; set; }

        public string completedDateString { get; set; }

        /// <summary>Seconds, as text.</summary>
        public string renderDuration { get; set; }

        public string renderDurationString { get; set; }

        public string totalTime { get; set; }

        /// <summary>1 when the job is made of the sub-tasks in respRenderingTaskList.</summary>
        public int isOpen { get; set; }

        public string taskType { get; set; }

        public List<GarnonexTask> respRenderingTaskList { get; set; }

        public string outputFileName { get; set; }

        public string locationOutput { get; set; }

        public bool IsUpdate { get; set; }

        public double UploadValue { get => upload; set => Set(ref upload, value); }

        public string UploadText { get => uploadText; set => Set(ref uploadText, value); }

        public double downloadValue { get => download; set => Set(ref download, value); }

        public string downloadValueText { get => downloadText; set => Set(ref downloadText, value); }

        public bool RenderingExistFile { get => renderingExists; set => Set(ref renderingExists, value); }

        public bool PreviewExistFile { get => previewExists; set => Set(ref previewExists, value); }

        private void Set<T>(ref T field, T value, [CallerMemberName] string name = null)
        {
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
