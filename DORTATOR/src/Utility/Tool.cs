/*
 * Static helpers for reading and writing files as text or bytes, optionally through the shared
 * EncryptionService, plus numeric-string checks, reflection property access and starting a
 * process. Loading text converts bytes with UTF-8 or UTF-16 and only then decrypts, while
 * saveEncryptFile encrypts first and then encodes. A file written with one encoding flag must be
 * read with the same one.
 */
using System;
using System.IO;
using System.Reflection;
using System.Diagnostics;
using System.Text;

namespace DORTATOR.Utility
{
	public class Tool
	{
		/// <summary>
		/// One instance with the default key serves all encrypted load and save calls.
		/// </summary>
		static EncryptionService es=new EncryptionService();
		private Tool()
		{
		}

		public static void StartCommand(string cmd)
		{
			// An empty command starts a fixed built-in target instead.
			if(cmd=="")
				Process.Start("http://www.google.com");
			else
				Process.Start(cmd);
		}

		private static string BytesToString(byte[] bs,bool isUTF8)
		{
			string str;
			if(isUTF8==true)
				str=Encoding.UTF8.GetString(bs);
			else
				str=Encoding.Unicode.GetString(bs);
	
			return str;
		}
		private static byte[] StringToBytes(String data,bool isUTF8)
		{
			byte[] bs;
			if(isUTF8==true)
				bs=Encoding.UTF8.GetBytes(data);
			else
				bs=Encoding.Unicode.GetBytes(data);
	
			return bs;
		}
	
		public static string loadFile(string filename,bool UTF8flag,bool DecryptedFlag)
		{
			byte[] inputStream=loadBlobFromFile(filename);
			string data= BytesToString(inputStream,UTF8flag);
			// The stored text is the base64 ciphertext from Encrypt, so decrypting after decoding
			// the bytes recovers the plain string.
			if(DecryptedFlag)
				return es.Decrypt(data);
			else
				return data;
		}
		public static string loadFile(string filename,bool UTF8flag)
		{
			return loadFile(filename,UTF8flag,false);
		}
		public static string loadFile(string filename)
		{
			return loadFile(filename,true);
		}

		public static void saveEncryptFile(string filename,string data,bool isUTF8)
		{
			byte[] outputStream=StringToBytes(es.Encrypt(data),isUTF8);
	
			saveBlobToFile(filename,outputStream);
		}

		public static void saveFile(string filename,string data,bool isUTF8)
		{
			byte[] outputStream=StringToBytes(data,isUTF8);
			saveBlobToFile(filename,outputStream);
		}
		public static byte[] loadBlobFromFile(string filename)
		{
			FileInfo fi=new FileInfo(filename);
			MemoryStream ms=new MemoryStream();
			
			// A missing file reads as an empty array rather than throwing.
			if(fi.Exists==false)
				return new byte[0];

			FileStream fs = new FileStream(filename,FileMode.Open,FileAccess.Read);

			byte[] Buffer=new byte[4096];
			using(fs)
			{
				// Reads in 4096-byte chunks until the running total reaches the file length, so a
				// 10000-byte file takes reads of 4096, 4096 and 1808.
				int actually=fs.Read(Buffer,0,Buffer.Length);
				ms.Write(Buffer,0,actually);
				while(actually<fs.Length)
				{
					int length=fs.Read(Buffer,0,Buffer.Length);
					ms.Write(Buffer,0,length);
					actually+=length;
				}
			}

			return ms.ToArray();
		}

		public static void saveBlobToFile(string filename, byte[] body)
		{
			MemoryStream src=new MemoryStream(body);
			// File.Create truncates an existing file.
			FileStream dst=File.Create(filename);

			byte[] Buffer=new byte[4096];
			using(dst)
			{
				src.Seek(0,System.IO.SeekOrigin.Begin);
				int actually=src.Read(Buffer,0,Buffer.Length);
				dst.Write(Buffer,0,actually);
				while(actually<src.Length)
				{
					int length=src.Read(Buffer,0,Buffer.Length);
					dst.Write(Buffer,0,length);
					actually+=length;
				}
			}
		}

		/// <summary>
		/// Char.IsNumber accepts any Unicode numeric character, not only 0-9.
		/// </summary>
		private static bool IsPureNumeric(string str)
		{
			if (str == null || str.Length == 0)    //验证这个参数是否为空
				return false;                           //是，就返回False
			foreach(Char c in str)
			{
				if (!Char.IsNumber(c))
					return false;
			}
			return true;
		}
		
		public static bool IsNumeric(string str)
		{
			if (str == null || str.Length == 0)
				return false;

			// Each leading + or - is stripped and the rest checked recursively, so -1.5 and +-1
			// both pass, while a bare - fails because the rest is empty.
			if(str[0]=='+' || str[0]=='-')
				return IsNumeric(str.Substring(1,str.Length-1));

			// More than one dot fails, and each part between dots must be non-empty, so 1. and .5
			// fail.
			if(str.Split('.').Length>2)
				return false;

			foreach(string s in str.Split('.'))
			{
				if(IsPureNumeric(s)==false)
					return false;
			}
	
			return true;
		}

		public static string[] getStrings(string source,char[] chars)
		{
			return source.Split(chars);
		}

		public static System.Reflection.PropertyInfo getPropertyInfo(Type myType,String propName)
		{
			try
			{
				PropertyInfo pInfo = myType.GetProperty(propName);
				// A missing property is turned into an exception, which the catch rewraps with the
				// stack trace in the message.
				if(pInfo==null) throw new MissingMemberException(myType.Name,propName);
				return pInfo;
			}
			catch(Exception e)
			{
				throw new Exception(myType.Name+":getPropertyInfo--"+propName+"not exist!"+e.StackTrace);
			}
		}

		public static System.Reflection.PropertyInfo[] getProperties(Type myType)
		{
			try
			{
				return myType.GetProperties();
			}
			catch(Exception e)
			{
				throw new Exception(myType.Name+":GetProperties fail!"+e.StackTrace);
			}
		}

		/// <summary>
		/// A null object yields null instead of throwing; a missing property still throws.
		/// </summary>
		public static object getPropertyValue(Object obj,String propName)
		{
			if(obj==null)
				return null;

			PropertyInfo pInfo = getPropertyInfo(obj.GetType(),propName);
			return pInfo.GetValue(obj,null);
		}

		public static void setPropertyValue(Object obj,String propName,Object val)
		{
			// A null object is silently ignored.
			if(obj==null)
				return;

			try
			{				
				PropertyInfo pInfo = getPropertyInfo(obj.GetType(),propName);
				pInfo.SetValue(obj,val,null);
			}
			catch(Exception e)
			{
				throw new Exception(obj.GetType().Name+":setPropertyValue fail!"+e.StackTrace);
			}
		}
	}//class
}
