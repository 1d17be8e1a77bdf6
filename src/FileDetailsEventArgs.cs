/*
 * Carries a list of FileDetails and a success flag to event handlers; both properties are plain
 * get/set with no checks or null handling.
 */
using System;
using System.Collections.Generic;
using BrineNix.ToolBox.Model.Data;

/// <summary>
/// 文件列表事件参数
/// </summary>
public sealed class FileDetailsEventArgs : EventArgs
{
    private List<FileDetails> files;
    private bool succeeded;

    public List<FileDetails> Files
    {
        get { return files; }
        set { files = value; }
    }

    public bool Succeeded
    {
        get { return succeeded; }
        set { succeeded = value; }
    }
}
