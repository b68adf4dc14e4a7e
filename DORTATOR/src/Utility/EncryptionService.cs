/*
 * Encrypts and decrypts strings with DES in the provider's defaults, CBC mode with PKCS7 padding.
 * Encrypt turns UTF-8 bytes into base64 ciphertext and Decrypt reverses it, both with the key and
 * IV set in the constructor.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using log4net;
namespace DORTATOR.Utility
{

	public class EncryptionService
	{
		private DESCryptoServiceProvider des ;
	
		public EncryptionService()
		{
			des = new DESCryptoServiceProvider();

			des.KeySize=64;
			des.Key=System.Convert.FromBase64String("KEYPLACEHOL=");
			des.IV=System.Convert.FromBase64String("IVPLACEHOLD=");
		}
        /// <summary>
        /// key and iv are base64 strings that must each decode to 8 bytes, the DES key and block
        /// size.
        /// </summary>
        public EncryptionService(string key,string iv)
        {
			des = new DESCryptoServiceProvider();

			des.KeySize=64;
			des.Key=System.Convert.FromBase64String(key);
			des.IV=System.Convert.FromBase64String(iv);
        }

		/// <summary>加密方法</summary>
		/// <param name="data">明文</param>
		/// <returns>密文</returns>
		public string Encrypt(string data)
		{			
			Byte[] InBuffer = System.Text.Encoding.UTF8.GetBytes(data);
			MemoryStream ms = new MemoryStream();

			CryptoStream cs = new CryptoStream(ms,des.CreateEncryptor(des.Key,des.IV),CryptoStreamMode.Write);
			
			cs.Write(InBuffer,0,InBuffer.Length);

			// FlushFinalBlock writes the padded last block: a 5-byte input becomes one 8-byte
			// block, which is 12 base64 characters.
			cs.FlushFinalBlock();

			return System.Convert.ToBase64String(ms.ToArray());
		}

		/// <summary>解密方法</summary>
		/// <param name="data">密文</param>
		/// <returns>明文</returns>
		public string Decrypt(string data)
		{
			Byte[] InBuffer = System.Convert.FromBase64String(data);
			MemoryStream ms = new MemoryStream();

			CryptoStream cs = new CryptoStream(ms,des.CreateDecryptor(des.Key,des.IV),CryptoStreamMode.Write);
			
			cs.Write(InBuffer,0,InBuffer.Length);
			// Throws if the padding does not check out, as when the ciphertext came from a
			// different key.
			cs.FlushFinalBlock();

			return System.Text.Encoding.UTF8.GetString(ms.ToArray());
		}
    }

}
