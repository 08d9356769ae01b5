/*
 * Encrypts and decrypts whole files with DES, using the ASCII bytes of a single key string as both
 * key and IV. EncryptFile reads the whole input into memory and writes it through an encrypting
 * CryptoStream into the output file. DecryptFile reads the ciphertext back through a decrypting
 * CryptoStream and writes the result out as text. A file made by EncryptFile is restored by
 * DecryptFile given the same key string.
 */
using System.Text;
using System.IO;
using System.Security.Cryptography;

namespace CSEncryptDecrypt
{
    class DesFileCrypto
    {
        public DesFileCrypto()
        {
           
        } 

        public static void EncryptFile(string sInputFilename,
                                       string sOutputFilename,
                                       string sKey)
        {
            FileStream fsInput = new FileStream(sInputFilename,
                                                FileMode.Open,
                                                FileAccess.Read);
 
            FileStream fsEncrypted = new FileStream(sOutputFilename,
                                                    FileMode.Create,
                                                    FileAccess.Write);
            DESCryptoServiceProvider DES = new DESCryptoServiceProvider();
            // DES uses an 8-byte key and an 8-byte block, so the key string must be 8 ASCII
            // characters for both the Key and the IV setters to accept it. Other lengths throw
            // here.
            DES.Key = ASCIIEncoding.ASCII.GetBytes(sKey);
            DES.IV = ASCIIEncoding.ASCII.GetBytes(sKey);
            ICryptoTransform desencrypt = DES.CreateEncryptor();
            CryptoStream cryptostream = new CryptoStream(fsEncrypted,
                                                         desencrypt,
                                                         CryptoStreamMode.Write);
 
            // The buffer is sized to the full file length, so the whole input is held in memory at
            // once.
            byte[] bytearrayinput = new byte[fsInput.Length];
            fsInput.Read(bytearrayinput, 0, bytearrayinput.Length);
            cryptostream.Write(bytearrayinput, 0, bytearrayinput.Length);
            // Closing the CryptoStream writes the final padded block. It has to come before the
            // file streams close so that the padding reaches the output.
            cryptostream.Close();
            fsInput.Close();
            fsEncrypted.Close();
        }
 
        public static void DecryptFile(string sInputFilename,
                                       string sOutputFilename,
                                       string sKey)
        {
            DESCryptoServiceProvider DES = new DESCryptoServiceProvider();
            DES.Key = ASCIIEncoding.ASCII.GetBytes(sKey);
            DES.IV = ASCIIEncoding.ASCII.GetBytes(sKey);
            FileStream fsread = new FileStream(sInputFilename,
                                               FileMode.Open,
                                               FileAccess.Read);
            // Both directions must use the same key and IV bytes, or the final block's padding
            // check fails on read.
            ICryptoTransform desdecrypt = DES.CreateDecryptor();
            CryptoStream cryptostreamDecr = new CryptoStream(fsread,
                                                             desdecrypt,
                                                             CryptoStreamMode.Read);
            StreamWriter fsDecrypted = new StreamWriter(sOutputFilename);
            // The plaintext goes through StreamReader and StreamWriter, so it is decoded and
            // re-encoded as text rather than copied as raw bytes.
            fsDecrypted.Write(new StreamReader(cryptostreamDecr).ReadToEnd());
            fsDecrypted.Flush();
            fsDecrypted.Close();
            fsread.Close();
        }

    }
}
