/*
 * Offers two network checks that report failure through their return value instead of throwing:
 * FetchVersion reads a web page and cuts a version string out of its text, and PingHost sends one
 * ICMP echo.
 */
using System;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using System.Text;

/// <summary>
/// 网络辅助方法
/// </summary>
public static  class NetworkHelper
{
    /// <summary>
    /// 获取目标地址的版本号
    /// </summary>
    /// <returns>版本号,失败时为空</returns>
    public static string FetchVersion()
    {
        string webCode = "";
        int versionIndex, endIndex;
        string version = string.Empty;
        try
        {
            // The address and both markers come from StringDecoder.Decode, and the whole page is
            // read into memory with Encoding.Default.
            WebRequest request = WebRequest.Create(StringDecoder.Decode(-2010407707));    //访问指定的网页
            using Stream stream = request.GetResponse().GetResponseStream();    //取到网页流
            using var sr = new StreamReader(stream, Encoding.Default);
            webCode = sr.ReadToEnd();    //读取网页源文件
            
            versionIndex = webCode.IndexOf(StringDecoder.Decode(-2010407793));    //获取版本号在源文件中的位置
            if (versionIndex < 0)
            {
                return version;
            }
            // The version is taken to start 9 characters after the start marker's position. If the
            // end marker is missing, IndexOf returns -1, Substring throws, and the empty result is
            // returned.
            versionIndex += 9;
            endIndex = webCode.IndexOf(StringDecoder.Decode(-2010407226), versionIndex);
            version = webCode.Substring(versionIndex, endIndex - versionIndex);
            sr.Close();
            stream.Close();
        }
        catch (Exception)
        {
        }
        return version;
    }

    /// <summary>
    /// 判断IP地址是否正常连接
    /// </summary>
    /// <param name="ipArdress">ip地址</param>
    /// <param name="v">超时时间</param>
    /// <returns>返回true表示连接正常</returns>
    public static bool PingHost(string ipArdress, int v)
    {
        PingReply pingReply = null;
        Ping ping = new Ping();

        try
        {
            // The timeout is in milliseconds. If Send throws, for example on a host name that
            // cannot be resolved, the error is logged with the address and timeout and the method
            // returns false.
            pingReply = ping.Send(ipArdress, v);
        }
        catch (Exception ex)
        {
            Logger.GetInstance().Log(ipArdress + v + StringDecoder.Decode(-2010407770) + ex.Message);
        }
        finally
        {
            ping.Dispose();
        }
        if (pingReply != null)
        {
            if (pingReply.Status == IPStatus.Success)
            {
                if (pingReply.Status == IPStatus.Success)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
        return false;
    }
}
