/*
 * Downloads a task's render output and uploads a task's scene data by running the bundled
 * Script/nwhaidown.exe helper. Each run reads the helper's output line by line, and every line
 * moves an estimated progress value forward. The outcome is then reported to RenderingRepository
 * and to the shared lists in publicSaveClass. renderTask runs synchronously while holding listLock
 * and starts the helper directly, with arguments built by QuoteArgument. Task_mRequst_upload runs
 * on a background task and sends its helper command lines through cmd.exe. Both methods run the
 * helper a second time, with "-d -1", when the first run's exit code calls for it, and an exit
 * code of 0 from either run counts as success.
 */
using System;
using System.IO;
using System.Text;
using System.Windows;
using System.Diagnostics;
using System.ComponentModel;
using System.Collections.Generic;

using BrineNix.ToolBox.Model.Data;
using BrineNix.ToolBox.Model.Repository;
using BrineNix.ToolBox.Model.Entity;

namespace App.Views
{
    public partial class MainWindow2 : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Downloads the chosen output file of ml into a local folder and writes progress, status
        /// and list membership back to ml and publicSaveClass. The whole download happens inside
        /// listLock, so calls that share that lock run one after another. With a null ml the lock
        /// is still taken, but nothing runs inside it because path stays empty.
        /// </summary>
        private void renderTask(GarnonexTask ml)
        {
            string reqoutputpath = string.Empty;
            string path = string.Empty;

            // Shows a placeholder progress before the download starts. Next(1, 20) returns 1
            // through 19, giving text such as "[7%]".
            Random random = new Random();
            int rand = random.Next(1, 20);
            if (ml != null)
            {
                ml.downloadValue = rand;
                ml.downloadValueText = "[" + rand + "%]";
            }

            // Picks the remote file and the requested output folder. selectedTabIndex keeps ml.id
            // until the result is reported near the end of the method.
            if (ml != null)
            {
                // 开始渲染时记录在线时长
                this.selectedTabIndex = ml.id;
                RenderingRepository.addrenderovertime(ml.id, AppState.GetCurrentUser().ID, 3);

                // When isOpen is 1, the file comes from the RayCloud entries of
                // respRenderingTaskList. The loop overwrites path on every match, so the last
                // match wins; with no match path stays empty and no download runs.
                if (ml.isOpen == 1)
                {
                    if (ml.respRenderingTaskList != null && ml.respRenderingTaskList.Count > 0)
                    {
                        for (int i = 0; i < ml.respRenderingTaskList.Count; i++)
                        {
                            if (ml.respRenderingTaskList[i].taskType == "RayCloud")
                            {
                                path = ml.respRenderingTaskList[i].outputFileName;
                            }
                        }
                    }
                }
                else
                {
                    path = ml.outputFileName;
                }
                reqoutputpath = ml.locationOutput;
            }

            lock (this.listLock)
            {
                try
                {
                    string path_output_render = string.Empty;
                    // Nothing inside the lock runs unless a remote file was chosen.
                    if (!string.IsNullOrEmpty(path))
                    {
                        // If locationOutput is null, path_output_render stays empty and is passed
                        // as "" after -o.
                        if (reqoutputpath != null)
                        {
                            path_output_render = reqoutputpath;

                            // Only the root of the requested folder is checked: the text up to and
                            // including the first backslash, so "D:\renders\a" gives "D:\". If
                            // that root is missing, the fallback download folder on the drive with
                            // the most space is used. If the root exists, the requested folder is
                            // kept unchanged.
                            if (path_output_render.Contains("\\"))
                            {
                                string r_path = path_output_render.Substring(0, path_output_render.IndexOf("\\") + 1);

                                if (!Directory.Exists(r_path))
                                {
                                    string par_path = GetFixedDriveWithMostSpace();
                                    // When GetFixedDriveWithMostSpace returns empty, the requested
                                    // folder is kept even though its root was not found.
                                    if (!string.IsNullOrEmpty(par_path))
                                    {
                                        string path1 = par_path + Application.Current.FindResource("Create_Download_Folers");
                                        if (!Directory.Exists(path1))
                                        {
                                            Directory.CreateDirectory(path1);
                                        }
                                        path_output_render = path1;
                                    }
                                }
                            }
                            else
                            {
                                // A requested value with no backslash at all is replaced by the
                                // fallback folder whenever a drive is found.
                                string par_path = GetFixedDriveWithMostSpace();
                                if (!string.IsNullOrEmpty(par_path))
                                {
                                    string path1 = par_path + Application.Current.FindResource("Create_Download_Folers");
                                    if (!Directory.Exists(path1))
                                    {
                                        Directory.CreateDirectory(path1);
                                    }
                                    path_output_render = path1;
                                }
                            }
                        }

                        // Progress resets to 3 and shows the Download_Text3 text while the helper
                        // starts.
                        ml.downloadValue = 3;
                        ml.downloadValueText = Application.Current.FindResource("Download_Text3").ToString();
                        // The helper path is resolved from the current working directory, not from
                        // the executable's folder. The child inherits that directory, so the
                        // relative ./message paths resolve there too.
                        string appPath = System.Environment.CurrentDirectory;

                        string bid = string.Empty;
                        // The -B option names a message file under ./message/<output_bid>/:
                        // typhoon.out when EnginetypeIsTyphoon is set, otherwise vray.out. The
                        // leading space is trimmed when the option is formatted into the
                        // arguments.
                        if (publicSaveClass.EnginetypeIsTyphoon)
                        {
                            bid = @" -B" + '"' + "./message/" + publicSaveClass.output_bid + "/" + "typhoon.out" + '"';
                        }
                        else
                        {
                            bid = @" -B" + '"' + "./message/" + publicSaveClass.output_bid + "/" + "vray.out" + '"';
                        }

                        Process p2 = new Process();//创建窗口进程
                        p2.StartInfo.FileName = appPath + "/Script/nwhaidown.exe";//设定程序名
                        // The arguments run in this order: the -B option, -o with the quoted
                        // output folder, the quoted remote path, then the is_TCP value inserted
                        // unquoted.
                        p2.StartInfo.Arguments = string.Format("{0} -o {1} {2} {3}", bid.TrimStart(), QuoteArgument(path_output_render), QuoteArgument(path), publicSaveClass.is_TCP);
                        p2.StartInfo.UseShellExecute = false;//关闭Shell的使用
                        p2.StartInfo.CreateNoWindow = true;//设置窗口显示
                        p2.StartInfo.RedirectStandardOutput = true;//重定向标准输出
                        p2.StartInfo.RedirectStandardError = false;//重定向错误输出
                        p2.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;//设置窗口显示
                        p2.Start();//启动下载程序

                        // Standard output is read to its end before WaitForExit is called, so the
                        // helper never blocks on a full output pipe.
                        StreamReader str2 = p2.StandardOutput;
                        string line_t2 = string.Empty;
                        double RealProgress2 = 0;
                        Logger.GetInstance().Log(@"nwhaidown");
                        while (!str2.EndOfStream)
                        {
                            line_t2 = str2.ReadLine();

                            // Each line is re-encoded with the system default encoding and the
                            // bytes are decoded as UTF-8 before logging. Lines that contain
                            // "HiveTaskLocalOutputFile =" skip this step.
                            if (!line_t2.Contains("HiveTaskLocalOutputFile ="))
                            {
                                byte[] bs3 = Encoding.Default.GetBytes(line_t2);
                                string aa = Encoding.UTF8.GetString(bs3);
                                line_t2 = aa;
                            }
                            // Progress counts output lines, not their content. Each line adds 1,
                            // up to a cap of 98, so 40 lines show [40%] and 200 lines show [98%].
                            // The value 100 is set only on success.
                            if (RealProgress2 < 98)
                            {
                                RealProgress2 = RealProgress2 + 1;
                            }

                            ml.downloadValue = RealProgress2;
                            ml.downloadValueText = "[" + RealProgress2.ToString() + "%]";

                            Logger.GetInstance().Log(@"*************" + line_t2);
                        }

                        p2.WaitForExit();
                        int exitcode2 = p2.ExitCode;
                        p2.Close();

                        // path_r is path up to its first dot, so "scene.part.exr" gives "scene";
                        // with no dot the whole path is kept. It is the value passed to
                        // recordtask.
                        int path_r_index = path.IndexOf(".");
                        string path_r = path_r_index < 0 ? path : path.Substring(0, path_r_index);
                        Logger.GetInstance().Log(@"exitcode2=" + exitcode2 + "*********************" + path_r);

                        // exitcode3 starts at -1, so when no second run happens it cannot count as
                        // success.
                        int exitcode3 = -1;
                        // An exit code of -1 from the first run starts one more run with the same
                        // arguments, except that "-d -1" replaces is_TCP. Its lines drive the
                        // progress up again from 0.
                        if (exitcode2 == -1)
                        {
                            // 发送下载总结果                             
                            Process p4 = new Process();//创建窗口进程
                            p4.StartInfo.FileName = appPath + "/Script/nwhaidown.exe";//设定程序名
                            p4.StartInfo.Arguments = string.Format("{0} -o {1} {2} {3}", bid.TrimStart(), QuoteArgument(path_output_render), QuoteArgument(path), "-d -1");
                            p4.StartInfo.UseShellExecute = false;//关闭Shell的使用
                            p4.StartInfo.CreateNoWindow = true;//设置窗口显示
                            p4.StartInfo.RedirectStandardOutput = true;//重定向标准输出
                            p4.StartInfo.RedirectStandardError = false;//重定向错误输出
                            p4.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;//设置窗口显示
                            p4.Start();//启动下载程序

                            StreamReader str4 = p4.StandardOutput;
                            string line_t4 = string.Empty;
                            double RealProgress4 = 0;
                            while (!str4.EndOfStream)
                            {
                                line_t4 = str4.ReadLine();

                                if (!line_t4.Contains("HiveTaskLocalOutputFile ="))
                                {
                                    byte[] bs3 = Encoding.Default.GetBytes(line_t4);
                                    string aa = Encoding.UTF8.GetString(bs3);
                                    line_t4 = aa;
                                }
                                if (RealProgress4 < 98)
                                {
                                    RealProgress4 = RealProgress4 + 1;
                                }

                                ml.downloadValue = RealProgress4;
                                ml.downloadValueText = "[" + RealProgress4.ToString() + "%]";

                                Logger.GetInstance().Log(@"*************" + line_t4);
                            }

                            p4.WaitForExit();
                            exitcode3 = p4.ExitCode;
                            p4.Close();
                        }


                        if (exitcode2 == 0 || exitcode3 == 0)
                        {
                            // The download is recorded under the current user with the
                            // dot-stripped name.
                            RenderingRepository.recordtask(AppState.GetCurrentUser().ID, path_r);

                            // 记录下载数量
                            if (this.selectedTabIndex > 0)
                            {
                                // Reports the result with value 1 for the task id kept in
                                // selectedTabIndex, then resets the field to 0 so the report is
                                // sent once.
                                RenderingRepository.updaterenderovertime(this.selectedTabIndex.ToString(), 1, 3);
                                this.selectedTabIndex = 0;
                            }

                            // On success the progress is set to 100 and RenderingExistFile is set.
                            // The task is then removed from PaystatusTaskids (after its
                            // PaymentStatus is set to 2), from NeedDownLoadId and from the three
                            // completeTaskIds lists. FindLast means only the last matching entry
                            // is removed from each of the first two lists.
                            ml.downloadValue = 100;
                            ml.downloadValueText = Application.Current.FindResource("Download_Text10").ToString();
                            ml.RenderingExistFile = true;
                            ml.PaymentStatus = 2;
                            GarnonexTask rayvisionTask32 = publicSaveClass.PaystatusTaskids.FindLast(rayvision => rayvision.id == ml.id);
                            if (rayvisionTask32 != null)
                            {
                                rayvisionTask32.PaymentStatus = 2;
                                publicSaveClass.PaystatusTaskids.Remove(rayvisionTask32);
                            }
                            GarnonexTask rayvisionTask33 = publicSaveClass.NeedDownLoadId.FindLast(rayvision => rayvision.id == ml.id);
                            if (rayvisionTask33 != null)
                            {
                                publicSaveClass.NeedDownLoadId.Remove(rayvisionTask33);
                            }
                            publicSaveClass.completeTaskIds.Remove(ml.id);
                            publicSaveClass.completeTaskIds4.Remove(ml.id);
                            publicSaveClass.completeTaskIds9.Remove(ml.id);
                        }
                        else
                        {
                            // 记录下载数量
                            if (this.selectedTabIndex > 0)
                            {
                                // A failed download is reported with value 0 instead of 1.
                                RenderingRepository.updaterenderovertime(this.selectedTabIndex.ToString(), 0, 3);
                                this.selectedTabIndex = 0;
                            }

                            // Progress keeps the last estimate of the first run. Unlike on
                            // success, the task stays in PaystatusTaskids and NeedDownLoadId.
                            ml.downloadValue = RealProgress2;
                            ml.downloadValueText = Application.Current.FindResource("Download_Text4").ToString();
                            ml.PaymentStatus = 2;
                            GarnonexTask rayvisionTask34 = publicSaveClass.PaystatusTaskids.FindLast(rayvision => rayvision.id == ml.id);
                            if (rayvisionTask34 != null)
                            {
                                rayvisionTask34.PaymentStatus = 2;
                            }
                            MessageDialog.Show(MessageKind.Information, Application.Current.FindResource("Download_Text4").ToString(), "Common_Error", this.FindResource("Common_Error").ToString(), Application.Current.FindResource("Common_Ok").ToString());
                        }
                    }
                }
                catch (Exception exc)
                {
                    // Failures in folder creation, process start or repository calls arrive here.
                    // Only the message is logged, and the progress value is left as it was.
                    Logger.GetInstance().Log(exc.Message);
                    ml.downloadValueText = Application.Current.FindResource("Download_Text4").ToString();
                    MessageDialog.Show(MessageKind.Information, Application.Current.FindResource("Download_Text4").ToString(), "Common_Error", Application.Current.FindResource("Common_Error").ToString(), Application.Current.FindResource("Common_Ok").ToString());
                }
            }
        }

        /// <summary>
        /// Wraps value in double quotes using backslash escaping, so the child process reads it
        /// back as one unchanged argument.
        /// </summary>
        private static string QuoteArgument(string value)
        {
            StringBuilder sb = new StringBuilder("\"");
            int backslashes = 0;
            // A null value is treated as empty and yields "" (two quote characters).
            foreach (char c in value ?? string.Empty)
            {
                // Backslashes are counted rather than written until the next character shows
                // whether they come before a quote.
                if (c == '\\')
                {
                    backslashes++;
                    continue;
                }
                if (c == '"')
                {
                    // Backslashes before a quote are doubled, and one more escapes the quote
                    // itself. So a\"b becomes "a\\\"b".
                    sb.Append('\\', backslashes * 2 + 1);
                }
                else
                {
                    // Backslashes before any other character are copied as they are, so C:\out
                    // becomes "C:\out".
                    sb.Append('\\', backslashes);
                }
                sb.Append(c);
                backslashes = 0;
            }
            // Trailing backslashes are doubled so the closing quote is not escaped: C:\out\
            // becomes "C:\out\\".
            sb.Append('\\', backslashes * 2);
            sb.Append('"');
            return sb.ToString();
        }
        /// <summary>
        /// 开始上传
        /// </summary>
        private void Task_mRequst_upload(string d)
        {
            // Runs the whole upload on a thread-pool task, so the method returns at once. d is the
            // task id as text.
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                // 获取当前程序目录
                string appPath = System.Environment.CurrentDirectory;
                Logger.GetInstance().Log(@"bbbbbbbbbbbbbbbbbbbbbbbbb" + appPath);

                string path = string.Empty;

                // d must parse as an integer, or Convert.ToInt32 throws inside the task. Null,
                // empty, zero or negative ids do nothing.
                if (!string.IsNullOrEmpty(d) && Convert.ToInt32(d) > 0)
                {
                    // The local folder is the download folder on the drive with the most space. If
                    // no drive is found, path stays empty and is passed as "".
                    string savePath = GetFixedDriveWithMostSpace();
                    if (!string.IsNullOrEmpty(savePath))
                    {
                        path = savePath + Application.Current.FindResource("Create_Download_Folers");
                        if (!Directory.Exists(path))
                        {
                            Directory.CreateDirectory(path);
                        }
                    }

                    Logger.GetInstance().Log(@"bbbbbbbbbbbbbbbbbbbbbbbbb" + path);

                    string path1 = string.Empty;
                    string strCmd2 = string.Empty;

                    // The -B options are built only when platform is 9. Otherwise path1 and
                    // strCmd2 stay empty, so {1} formats to nothing and strCmd_3 and the strCmd6
                    // line carry no -B.
                    if (publicSaveClass.platform == 9)
                    {
                        if (publicSaveClass.EnginetypeIsTyphoon)
                        {
                            path1 = @" -B" + '"' + "./message/" + publicSaveClass.config_bid + "/" + "typhoon.out" + '"';
                            strCmd2 = @" -B" + '"' + "./message/" + publicSaveClass.input_bid + "/" + "typhoon.out" + '"';
                        }
                        else
                        {
                            path1 = @" -B" + '"' + "./message/" + publicSaveClass.config_bid + "/" + "vray.out" + '"';
                            strCmd2 = @" -B" + '"' + "./message/" + publicSaveClass.input_bid + "/" + "vray.out" + '"';
                        }

                    }

                    Process p2 = new Process();//创建窗口进程
                    // The helper is not started directly here. Its command lines are typed into a
                    // cmd.exe instance through standard input.
                    p2.StartInfo.FileName = "cmd.exe";//设定程序名
                    p2.StartInfo.UseShellExecute = false;//关闭Shell的使用
                    p2.StartInfo.CreateNoWindow = true;//设置窗口显示
                    p2.StartInfo.RedirectStandardOutput = true;//重定向标准输出
                    p2.StartInfo.RedirectStandardInput = true;//接受来自调用程序的输入信息

                    p2.Start();//启动cmd.exe
                    // The cmd process is stored under d while it runs, replacing any process
                    // already stored for that id, and is removed after it exits.
                    runningProcesses.AddOrUpdate(d, p2, (s, str) =>
                    {
                        return p2;
                    });

                    // Each template is wrapped in one extra pair of quotes. strCmd1 has no -B,
                    // strCmd3 uses the config_bid -B, strCmd4 and strCmd5 use fixed "-d 5" and "-d
                    // 7", and strCmd6 takes the input_bid -B as {1}. Placeholders a template does
                    // not use are ignored by string.Format.
                    string strCmd3 = '"' + "\"{0}/Script/nwhaidown.exe\"{1} -o \"{2}\" \"{3}\" {4}\"";
                    string strCmd1 = '"' + "\"{0}/Script/nwhaidown.exe\" -o \"{2}\" \"{3}\" {4}\"";
                    string strCmd4 = '"' + "\"{0}/Script/nwhaidown.exe\" -o \"{2}\" \"{3}\" -d 5\"";
                    string strCmd5 = '"' + "\"{0}/Script/nwhaidown.exe\" -o \"{2}\" \"{3}\" -d 7\"";
                    string strCmd6 = '"' + "\"{0}/Script/nwhaidown.exe\"{1} -o \"{2}\" \"{3}\" {4}\"";

                    string strCmd_1 = string.Format(strCmd1, appPath, path1, path, d, publicSaveClass.is_TCP);
                    string strCmd_3 = string.Format(strCmd3, appPath, path1, path, d, publicSaveClass.is_TCP);
                    string strCmd_4 = string.Format(strCmd4, appPath, path1, path, d, publicSaveClass.is_TCP);
                    string strCmd_5 = string.Format(strCmd5, appPath, path1, path, d, publicSaveClass.is_TCP);

                    // cmd runs the five lines in order, one after another. A single output stream
                    // covers all of them, and the progress loop below reads it.
                    p2.StandardInput.WriteLine(strCmd_1);
                    p2.StandardInput.WriteLine(strCmd_3);
                    p2.StandardInput.WriteLine(strCmd_4);
                    p2.StandardInput.WriteLine(strCmd_5);
                    p2.StandardInput.WriteLine(string.Format(strCmd6, appPath, strCmd2, path, d, publicSaveClass.is_TCP));

                    p2.StandardInput.AutoFlush = true;
                    // The "&exit" and "exit" lines end the shell, so standard output reaches its
                    // end and the read loop finishes.
                    p2.StandardInput.WriteLine("&exit");//输入exit后命令dos窗口会关闭
                    p2.StandardInput.WriteLine(@"exit");
                    StreamReader str2 = p2.StandardOutput;
                    string line_t2 = string.Empty;
                    double RealProgress2 = 0;

                    // If the task is not in GarnonexTaskList, a new detached GarnonexTask receives
                    // the progress writes. They then raise no error but change no listed task.
                    GarnonexTask rayvisionTask31 = publicSaveClass.GarnonexTaskList.FindLast(rayvision => rayvision.id == Convert.ToInt32(d)) ?? new GarnonexTask();
                    rayvisionTask31.taskStatus = -1;
                    rayvisionTask31.UploadText = Application.Current.FindResource("Upload_Analysis").ToString();

                    while (!str2.EndOfStream)
                    {

                        line_t2 = str2.ReadLine();

                        if (!line_t2.Contains("HiveTaskLocalOutputFile ="))
                        {
                            byte[] bs3 = Encoding.Default.GetBytes(line_t2);
                            string aa = Encoding.UTF8.GetString(bs3);
                            line_t2 = aa;
                        }

                        // Each line adds 0.5 below 50, then 0.01 until 98. So 100 lines reach 50
                        // and another 4800 lines reach 98. Rounding to two decimals before each
                        // addition keeps the text at values like [50.01%].
                        if (RealProgress2 < 50)
                        {
                            RealProgress2 = Math.Round(RealProgress2, 2);
                            RealProgress2 += 0.5;
                        }
                        else if (RealProgress2 >= 50 && RealProgress2 < 98)
                        {
                            RealProgress2 = Math.Round(RealProgress2, 2);
                            RealProgress2 += 0.01;
                        }

                        rayvisionTask31.UploadValue = RealProgress2;
                        rayvisionTask31.UploadText = "[" + RealProgress2.ToString() + "%]";
                        Logger.GetInstance().Log(@"*************" + line_t2);
                    }
                    p2.WaitForExit();
                    int exitcode2 = p2.ExitCode;
                    runningProcesses.TryRemove(d, out _);
                    p2.Close();
                    int exitcode4 = -1;
                    Logger.GetInstance().Log(@"exitcode2=" + exitcode2.ToString());
                    // The second run happens only while d is still in NeedUploadList and the first
                    // exit code is 1 or -1.
                    if (publicSaveClass.NeedUploadList.Contains(d))
                    {
                        if (exitcode2 == 1 || exitcode2 == -1)
                        {
                            Process p4 = new Process();//创建窗口进程
                            p4.StartInfo.FileName = "cmd.exe";//设定程序名
                            p4.StartInfo.UseShellExecute = false;//关闭Shell的使用
                            p4.StartInfo.CreateNoWindow = true;//设置窗口显示
                            p4.StartInfo.RedirectStandardOutput = true;//重定向标准输出
                            p4.StartInfo.RedirectStandardInput = true;//接受来自调用程序的输入信息

                            //启动cmd.exe
                            p4.Start();
                            runningProcesses.AddOrUpdate(d, p4, (s, str) =>
                            {
                                return p4;
                            });

                            p4.StandardInput.WriteLine(strCmd_1);
                            p4.StandardInput.WriteLine(strCmd_3);
                            p4.StandardInput.WriteLine(strCmd_4);
                            p4.StandardInput.WriteLine(strCmd_5);
                            // The second run uses the same five lines, except that the last one
                            // carries "-d -1" instead of is_TCP.
                            p4.StandardInput.WriteLine(string.Format(strCmd6, appPath, strCmd2, path, d, "-d -1"));

                            p4.StandardInput.AutoFlush = true;
                            p4.StandardInput.WriteLine("&exit");//输入exit后命令dos窗口会关闭
                            p4.StandardInput.WriteLine(@"exit");
                            StreamReader str4 = p4.StandardOutput;
                            // This first line is read without adding to the progress.
                            string line_t4 = str4.ReadLine();
                            RealProgress2 = 0;

                            // The task is looked up again so that a list change since the first
                            // run is picked up. If it is not found, the previous object is kept.
                            rayvisionTask31 = publicSaveClass.GarnonexTaskList.FindLast(rayvision => rayvision.id == Convert.ToInt32(d)) ?? rayvisionTask31;
                            rayvisionTask31.taskStatus = -1;


                            while (!str4.EndOfStream)
                            {

                                line_t4 = str4.ReadLine();

                                if (!line_t4.Contains("HiveTaskLocalOutputFile ="))
                                {
                                    byte[] bs3 = Encoding.Default.GetBytes(line_t4);
                                    string aa = Encoding.UTF8.GetString(bs3);
                                    line_t4 = aa;
                                }

                                // In the second run each line adds 0.5 up to 80 (160 lines), then
                                // 0.01 up to 98 (1800 more lines).
                                if (RealProgress2 < 80)
                                {
                                    RealProgress2 += 0.5;
                                }
                                else if (RealProgress2 >= 80 && RealProgress2 < 98)
                                {
                                    RealProgress2 = Math.Round(RealProgress2, 2);
                                    RealProgress2 += 0.01;
                                }

                                rayvisionTask31.UploadValue = RealProgress2;
                                rayvisionTask31.UploadText = "[" + RealProgress2.ToString() + "%]";

                                Logger.GetInstance().Log(@"==============" + line_t4);
                            }

                            p4.WaitForExit();
                            exitcode4 = p4.ExitCode;
                            runningProcesses.TryRemove(d, out _);
                            p4.Close();
                        }
                    }

                    // exitcode4 starts at -1, so without a second run only the first exit code
                    // decides the outcome.
                    if (exitcode2 == 0 || exitcode4 == 0)
                    {
                        Logger.GetInstance().Log(@"cccccccccccccccccccccccc" + Convert.ToString(100));
                        // PreviewExistFile is set on the tracked object before checking whether
                        // the task is still listed.
                        rayvisionTask31.PreviewExistFile = true;
                        Logger.GetInstance().Log(d);
                        GarnonexTask rayvisionTask = publicSaveClass.GarnonexTaskList.FindLast(rayvision => rayvision.id == Convert.ToInt32(d));
                        if (rayvisionTask != null)
                        {
                            Logger.GetInstance().Log(rayvisionTask.SceneName);
                        }
                        else
                        {
                            // If the task is no longer listed, the method logs and returns.
                            // starttask is not called, UploadPending is left unchanged, and
                            // taskStatus stays -1.
                            if (publicSaveClass.GarnonexTaskList == null)
                            {
                                Logger.GetInstance().Log(@"dddddddddddd");

                            }
                            Logger.GetInstance().Log(@"eeeeeeeeeeeeeeee");
                            return;
                        }

                        string starttaskText = string.Empty;
                        // Asks the server to start the task with its scene name, rendering time,
                        // size, tiles and platform. starttaskText is filled through ref and
                        // logged.
                        RenderingResult<List<submitTaskClass>> jd1 = RenderingRepository.starttask(AppState.GetCurrentUser().ID, d, rayvisionTask.SceneName, rayvisionTask.ActualRenderingTime, rayvisionTask.width, rayvisionTask.height, rayvisionTask.tiles, publicSaveClass.platform, ref starttaskText);
                        Logger.GetInstance().Log(@"kkkkkkkkkkkkkkkkkkkkkkkkkk" + starttaskText);
                        // A code of 200 with result true and a code of 100 with result false are
                        // handled the same way: progress 100, status -3, d removed from
                        // NeedUploadList, and UploadPending cleared.
                        if (jd1 != null && jd1.result && jd1.code == 200)
                        {
                            rayvisionTask31.UploadValue = 100;
                            rayvisionTask31.UploadText = string.Empty;
                            rayvisionTask31.taskStatus = -3;
                            publicSaveClass.NeedUploadList.Remove(d);
                            UploadPending = false;
                        }
                        else if (jd1 != null && !jd1.result && jd1.code == 100)
                        {
                            rayvisionTask31.UploadValue = 100;
                            rayvisionTask31.UploadText = string.Empty;
                            rayvisionTask31.taskStatus = -3;
                            publicSaveClass.NeedUploadList.Remove(d);
                            UploadPending = false;
                        }
                        else
                        {
                            // For any other response, progress stops at 99, status becomes -3 and
                            // UploadPending is cleared, but d stays in NeedUploadList. Code 500
                            // shows a fixed text with no title; other codes show the server
                            // message.
                            rayvisionTask31.UploadValue = 99;
                            if (jd1 != null)
                            {
                                if (jd1.code == 500)
                                {
                                    MessageDialog.Show(MessageKind.Information, @"以上", string.Empty, string.Empty, Application.Current.FindResource("Common_Ok").ToString());
                                }
                                else
                                {
                                    MessageDialog.Show(MessageKind.Information, jd1.message);
                                }
                                rayvisionTask31.UploadText = jd1.message;
                            }
                            else
                            {
                                rayvisionTask31.UploadText = Application.Current.FindResource("Common_Error").ToString();
                            }

                            rayvisionTask31.taskStatus = -3;
                            UploadPending = false;
                        }
                    }
                    else
                    {
                        // When no run exits with 0, progress stops at 99 with an upload error text
                        // and a dialog. taskStatus stays -1 and d stays in NeedUploadList.
                        rayvisionTask31.UploadValue = 99;
                        rayvisionTask31.UploadText = Application.Current.FindResource("Common_UploadError").ToString();
                        UploadPending = false;
                        MessageDialog.Show(MessageKind.Information, Application.Current.FindResource("Common_ErrorUpload").ToString(), "Common_Error", string.Empty, Application.Current.FindResource("Common_Ok").ToString());
                    }
                }
            });
        }
    }
}
