// Plain stand-in of the game's server: the "enc" envelope of protocolz.php, the same cipher as the client's
// NetworkBase.Security (TripleDES CBC, zero padding, key/IV = ASCII of NetworkBase.m_key / m_szIv, hex text).
using System;
using System.Security.Cryptography;
using System.Text;

namespace StandInServer
{
    public static class Envelope
    {
        // The values NetworkBase.cs holds in m_key and m_szIv.
        public const string Key = "KEY_PLACEHOLDER_24_BYTES";
        public const string IV = "IV_PLHDR";

        static TripleDES Create()
        {
            TripleDES des = TripleDES.Create();
            des.Key = Encoding.ASCII.GetBytes(Key);
            return des;
        }

        // JSON text -> lowercase hex, as Security.Encrypt.
        public static string Encrypt(string text)
        {
            using (TripleDES des = Create())
            {
                byte[] data = des.EncryptCbc(Encoding.UTF8.GetBytes(text), Encoding.ASCII.GetBytes(IV), PaddingMode.Zeros);
                return Convert.ToHexString(data).ToLowerInvariant();
            }
        }

        // Hex -> JSON text; the zero padding leaves trailing \0 that is stripped.
        public static string Decrypt(string hex)
        {
            using (TripleDES des = Create())
            {
                byte[] data = des.DecryptCbc(Convert.FromHexString(hex.Trim()), Encoding.ASCII.GetBytes(IV), PaddingMode.Zeros);
                return Encoding.UTF8.GetString(data).TrimEnd('\0');
            }
        }
    }
}
