/*
 * Hashes a string with SHA-256 over its UTF-8 bytes and returns the digest as lowercase hex text.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Solsalor.Core.Helper
{
    public class HashHelper
    {
        public static string GetHash(string content)
        {
            using (System.Security.Cryptography.SHA256 hasher = System.Security.Cryptography.SHA256.Create())
            {
                Byte[] hashBytes = hasher.ComputeHash(Encoding.UTF8.GetBytes(content));
                // BitConverter gives dash-separated uppercase byte pairs, so removing the dashes
                // and lowering the case yields 64 hex characters.
                string hash = BitConverter.ToString(hashBytes).Replace("-", "").ToLower();
                return hash;
            }
        }

    }
}
