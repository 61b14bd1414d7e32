/*
 * Encrypts strings with DES using a key and IV both cut from one constant, emitting uppercase hex,
 * and reverses that in Decrypt; it also hashes strings to lowercase MD5 hex. Encrypt appends a
 * newline before encrypting and Decrypt strips one trailing newline, so the two must be used as a
 * pair.
 */
using System;
using System.IO;
//DES加密
using System.Security.Cryptography;
using System.Text;

//////////////////////////////////////////////////////////////////////////
/// 加密方式：DES/CBC/PKCS5Padding
//////////////////////////////////////////////////////////////////////////

public static class EncryptTool
{
    private const string _desKey = "REPLACE_WITH_KEY";

    /// <summary>
    /// First 8 ASCII characters of _desKey; DES needs an 8-byte key, and Substring throws if the
    /// constant is shorter.
    /// </summary>
    private static byte[] EncryptKey
    {
        get { return Encoding.ASCII.GetBytes(_desKey.Substring(0, 8)); }
    }

    /// <summary>
    /// Characters 8 to 15 of _desKey serve as the CBC IV, so the constant must be at least 16
    /// characters long.
    /// </summary>
    private static byte[] EncryptIV
    {
        get { return Encoding.ASCII.GetBytes(_desKey.Substring(8, 8)); }
    }

    /// <summary>
    /// 加密数据
    /// </summary>
    /// <param name="PlainText"></param>
    /// <returns></returns>
    public static string Encrypt(string PlainText)
    {
        DESCryptoServiceProvider desProvider = new DESCryptoServiceProvider();
        try
        {
            using (MemoryStream memStream = new MemoryStream())
            {
                CryptoStream crypStream = new CryptoStream(memStream, desProvider.CreateEncryptor(EncryptKey, EncryptIV),
                                                           CryptoStreamMode.Write);
                StreamWriter strWriter = new StreamWriter(crypStream, Encoding.UTF8);
                strWriter.WriteLine(PlainText);

                // Closing the writer flushes it and the CryptoStream, which writes the final
                // padded block; calling ToArray before this would miss that block.
                // MemoryStream.ToArray still works after the stream is closed.
                strWriter.Close();
                crypStream.Close();

                byte[] bytesIn = memStream.ToArray();
                memStream.Close();


                // Each byte becomes two uppercase hex digits (0x0A gives "0A"); because WriteLine
                // adds a newline, even an empty input yields one 8-byte block, that is 16 hex
                // characters.
                StringBuilder hex = new StringBuilder();
                foreach (byte b in bytesIn)
                {
                    hex.AppendFormat("{0:X2}", b);
                }

                return hex.ToString();
            }
        }
        catch (IOException ex)
        {
            throw ex;
        }
    }

    /// <summary>
    /// 解密数据
    /// </summary>
    /// <param name="CypherText"></param>
    /// <returns>解密后的数据</returns>
    public static string Decrypt(string CypherText)
    {
        // Two hex characters per byte, read case-insensitively; an odd trailing character is
        // ignored and a non-hex pair throws FormatException.
        byte[] bytesIn = new byte[CypherText.Length / 2];
        for (int x = 0; x < CypherText.Length / 2; x++)
        {
            int i = Convert.ToInt32(CypherText.Substring(x * 2, 2), 16);
            bytesIn[x] = (byte)i;
        }

        DESCryptoServiceProvider desProvider = new DESCryptoServiceProvider();
        try
        {
            using (MemoryStream memStream = new MemoryStream(bytesIn))
            {
                CryptoStream crypStream = new CryptoStream(memStream, desProvider.CreateDecryptor(EncryptKey, EncryptIV),
                                                           CryptoStreamMode.Read);
                StreamReader strReader = new StreamReader(crypStream, Encoding.UTF8);
                string result = strReader.ReadToEnd();
                //Encrypt用WriteLine写入，只去掉末尾的那一个换行
                result = result.Substring(0, result.Length - (result.EndsWith("\r\n") ? 2 : result.EndsWith("\n") ? 1 : 0));

                strReader.Close();
                crypStream.Close();
                memStream.Close();

                return result;
            }
        }
        catch (IOException ex)
        {
            throw ex;
        }
    }

    /// <summary>
    /// MD5加密
    /// </summary>
    /// <param name="input">加密输入字符串</param>
    public static string Md5Encrypt(string input)
    {
        using (MD5 md5 = MD5.Create())
        {
            var buffer = md5.ComputeHash(Encoding.UTF8.GetBytes(input));
            var sb = new StringBuilder();
            for (int i = 0; i < buffer.Length; i++)
            {
                // Format x2 gives two lowercase hex digits per byte, so the 16-byte digest becomes
                // a 32-character string; a null input throws in GetBytes.
                sb.Append(buffer[i].ToString("x2"));
            }
            return sb.ToString().ToLower();
        }
    }
}
