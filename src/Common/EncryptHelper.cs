using System;
using System.Security.Cryptography;
using System.Text;

namespace BrineNix.ToolBox.Common
{
    /// <summary>
    /// Decrypts the settings that App.config and the server keep encrypted (AES-128-CBC, base64).
    /// </summary>
    public static class EncryptHelper
    {
        private static readonly byte[] key = Encoding.ASCII.GetBytes("BrineNixToolBox!");
        private static readonly byte[] iv = Encoding.ASCII.GetBytes("ToolBoxBrineNix!");

        public static string Decrypt(string text)
        {
            using (Aes aes = Aes.Create())
            using (ICryptoTransform decryptor = aes.CreateDecryptor(key, iv))
            {
                byte[] cipher = Convert.FromBase64String(text);
                return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(cipher, 0, cipher.Length));
            }
        }
    }
}
