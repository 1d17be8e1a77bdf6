using System;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Collections.Generic;
using BrineNix.ToolBox.Common;
using BrineNix.ToolBox.Model.Entity;
using BrineNix.ToolBox.Model.Data;

public static class AppState
{
    private static User currentUser;

    /// <summary>
    /// This is read from the current directory when the type is first used, not from where the
    /// executable lives.
    /// </summary>
    public static string appDataPath = Environment.CurrentDirectory + StringDecoder.Decode(-2010407406);

    public static User GetCurrentUser()
    {
        return currentUser;
    }

    public static void SetCurrentUser(User user)
    {
        currentUser = user;
    }

    /// <summary>
    /// Depth-first search that returns the first T matching predicate, or null. A T that fails the
    /// predicate is not descended into, so its descendants are never checked.
    /// </summary>
    public static T FindChild<T>(DependencyObject parent, Func<T, bool> predicate) where T : Visual
    {
        int childrenCount = VisualTreeHelper.GetChildrenCount(parent);
        for (int i = 0; i < childrenCount; i++)
        {
            DependencyObject child = VisualTreeHelper.GetChild(parent, i);
            var t = child as T;
            if (t == null)
            {
                t = AppState.FindChild<T>(child, predicate);
                if (t != null)
                {
                    return t;
                }
            }
            else if (predicate(t))
            {
                return t;
            }
        }
        return default(T);
    }

    /// <summary>
    /// Each file_id is wrapped in the same delimiter, and a separator follows every id except the
    /// last. Fixed pieces open and close the result. An empty list yields only those two pieces.
    /// </summary>
    public static string BuildFileIdList(List<FileDetails> files)
    {
        string uri = StringDecoder.Decode(-2010407377);
        for (int i = 0; i < files.Count; i++)
        {
            if (i == files.Count - 1)
            {
                uri = uri + StringDecoder.Decode(-2010407369) + files[i].file_id + StringDecoder.Decode(-2010407369);
            }
            else
            {
                uri = uri + StringDecoder.Decode(-2010407369) + files[i].file_id + StringDecoder.Decode(-2010407361);
            }
        }
        uri += StringDecoder.Decode(-2010407226);
        return uri;
    }

    /// <summary>
    /// An empty ini value is replaced by a default on the system drive and written back, so later
    /// calls reuse it. If writing the seed file fails, an error is shown but the directory is still
    /// returned.
    /// </summary>
    public static string EnsureDataDirectory()
    {
        string str = IniFileHelper.ReadFileKeyContent(StringDecoder.Decode(-2010409023), StringDecoder.Decode(-2010407218), appDataPath);
        if (str == string.Empty)
        {
            str = Computer.GetDriver() + StringDecoder.Decode(-2010407206);
            IniFileHelper.WriteFileKeyContent(StringDecoder.Decode(-2010409023), StringDecoder.Decode(-2010407218), str, appDataPath);
        }
        if (!Directory.Exists(str))
        {
            Directory.CreateDirectory(str);
        }
        string path = str + StringDecoder.Decode(-2010407188);
        if (!File.Exists(path))
        {
            try
            {
                FileStream fileStream = new FileStream(path, FileMode.Create, FileAccess.Write);
                StreamWriter streamWriter = new StreamWriter(fileStream);
                streamWriter.WriteLine(StringDecoder.Decode(-2010407289));
                streamWriter.Close();
                fileStream.Close();
            }
            catch (Exception)
            {
                MessageDialog.Show(MessageKind.Error, StringDecoder.Decode(-2010406972), null);
            }
        }
        return str;
    }
}
