/*
 * Fills the shared static settings dictionary from the repository, using a key from app settings
 * passed through EncryptHelper.Decrypt, and returns whether that worked. If the
 * IsOpenPhoneConfigure setting is true, the CDN prefix overrides AliOssHttpPrefix.
 */
using ICSharpCode.SharpZipLib.Zip;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using BrineNix.ToolBox.Common;

public static class ConfigLoader
{
    public static Dictionary<string, string> settings = new Dictionary<string, string>();


    public static bool LoadSettings()
    {
        try
        {
            string key = EncryptHelper.Decrypt(System.Configuration.ConfigurationManager.AppSettings["Key"]);
            string errMsg = string.Empty;
            var dictionary = BrineNix.ToolBox.Model.Repository.UserRepository.GetConfigure(key, ref errMsg);
            Logger.GetInstance().Log(errMsg);

            if (dictionary != null && dictionary.status)
            {
                // The repository's dictionary replaces settings here, so a later exception still
                // returns false with the new settings in place.
                settings = dictionary.list;

                string encry = EncryptHelper.Decrypt(System.Configuration.ConfigurationManager.AppSettings["IsOpenPhoneConfigure"]);

                // Boolean.Parse accepts only "true" or "false", ignoring case and surrounding
                // whitespace; anything else throws and is caught below.
                if (Boolean.Parse(encry))
                {
                    // If AliOssCdnHttpPrefix is missing, the indexer throws KeyNotFoundException.
                    settings["AliOssHttpPrefix"] = settings["AliOssCdnHttpPrefix"];


                }

                return true;

            }
            else
            {
                return false;
            }



        }
        catch (Exception e)
        {
            Logger.GetInstance().Log(e);

            return false;
        }

    }
}
