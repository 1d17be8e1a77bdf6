using System;
using System.IO;

/// <summary>
/// Appends messages and errors to a daily log file beside the program.
/// </summary>
public sealed class Logger
{
    private static readonly Logger instance = new Logger();

    private readonly object writeLock = new object();

    public static Logger GetInstance()
    {
        return instance;
    }

    public void Log(string message)
    {
        try
        {
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log");
            Directory.CreateDirectory(folder);
            lock (writeLock)
            {
                File.AppendAllText(Path.Combine(folder, DateTime.Now.ToString("yyyy-MM-dd") + ".log"),
                    DateTime.Now.ToString("HH:mm:ss.fff") + " " + message + Environment.NewLine);
            }
        }
        catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
        {
        }
    }

    public void Log(Exception ex)
    {
        Log(ex.ToString());
    }
}
