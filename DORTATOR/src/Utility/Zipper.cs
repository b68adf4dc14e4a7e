/*
 * Wraps SharpZipLib to zip a file, a directory's files, or a file or string in memory, and to pull
 * one named entry back out. zipString and unzipString pair up through a single entry named DTO.xml
 * carried as base64 text. unzipFromByte reads the entry its caller names from a zip byte array.
 */
using System;
using System.IO;
using ICSharpCode.SharpZipLib.Checksum;
using ICSharpCode.SharpZipLib.Zip;
using System.Text;

namespace DORTATOR.Utility
{
	public class Zipper
	{
		public Zipper()
		{
		}

		public void zipFile(string FileToZip,string ZipedFile,int CompressionLevel,int BlockSize)
		{
			//检查参数
			if(!System.IO.File.Exists(FileToZip))
			{
				throw new  System.Exception("The specified file " + FileToZip+ " could not be found. Zipping aborderd");
			}

			FileStream StreamToZip = new System.IO.FileStream(FileToZip,System.IO.FileMode.Open,System.IO.FileAccess.Read);

			System.IO.FileStream ZipFile = System.IO.File.Create(ZipedFile);

			ZipOutputStream ZipStream = new  ZipOutputStream(ZipFile);

			// The entry name is the path exactly as passed in.
			ZipEntry ZipEntry = new ZipEntry(FileToZip);

			ZipStream.PutNextEntry(ZipEntry);

			// The level is taken modulo 10, so 12 becomes level 2.
			ZipStream.SetLevel(CompressionLevel%10); 

			byte[] buffer = new byte[BlockSize];

			// Reads BlockSize bytes at a time until the running total reaches the file length, so
			// a 2500-byte file with BlockSize 1000 is read as 1000, 1000 and 500.
			int size =StreamToZip.Read(buffer,0,buffer.Length);

			ZipStream.Write(buffer,0,size);
	
			try 
			{
				while(size<StreamToZip.Length)
				{
					int sizeRead = StreamToZip.Read(buffer,0,buffer.Length);
					ZipStream.Write(buffer,0,sizeRead);
					size+=sizeRead;
				}
			}
			finally
			{
				// Finish writes the zip's closing directory before the streams close, even if
				// reading failed.
				ZipStream.Finish();
				ZipStream.Close();
				StreamToZip.Close();
			}
		}

		public void zipDirectoryFiles( string dic,string zipFile) 
		{
			//生成路径下的文件列表
			string[] filenames = Directory.GetFiles(dic); 

			Crc32  crc = new Crc32(); 

			//压包装输出流对象
			ZipOutputStream s = new ZipOutputStream(File.Create(zipFile)); 

			//压缩级别设置
			s.SetLevel(6);

			foreach(string file in filenames) 
			{ 
				FileStream fs = File.OpenRead(file); 

				// Each file is read whole into memory so its CRC and size can be set on the entry
				// before it is written.
				byte[] buffer = new Byte[fs.Length]; 
				fs.Read(buffer, 0, buffer.Length); 

				ZipEntry zipentry = new ZipEntry(file);//压包实体
				// Entries are stamped with the time of zipping, not the file's own time.
				zipentry.DateTime = DateTime.Now;  
				zipentry.Size = fs.Length; 

				fs.Close(); 

				crc.Reset(); 
				crc.Update(buffer); 

				zipentry.Crc = crc.Value;  

				s.PutNextEntry(zipentry);   
				s.Write(buffer, 0, buffer.Length);   

			} 

			s.Finish(); 
			s.Close(); 
		} 

		public byte[] zipToByte(string filename)
		{
			FileStream fs=null;
			byte[] inputStream;

			try
			{
				fs = File.OpenRead(filename);
				inputStream = new byte[fs.Length];
				fs.Read(inputStream,0,inputStream.Length);
			}
			finally
			{
				if(fs!=null)	fs.Close();
			}
			MemoryStream ms = new MemoryStream();

			ZipOutputStream zs = new ZipOutputStream(ms);
			zs.SetLevel(9);
			ZipEntry entry=new ZipEntry(filename);
			

			zs.PutNextEntry(entry);
			zs.Write(inputStream,0,inputStream.Length);
			zs.Flush();
			zs.Finish();
			// The array is taken after Finish, so it holds a complete archive with one entry named
			// after the path.
			return ms.ToArray();
		}

		//DTO中的东西已经系列化
		public string zipString(string data)
		{
			byte[] buf = System.Text.Encoding.UTF8.GetBytes(data);

			MemoryStream ms = new MemoryStream();

			ZipOutputStream zs = new ZipOutputStream(ms);
			zs.SetLevel(9);
			// This fixed entry name is what unzipString searches for.
			ZipEntry entry=new ZipEntry("DTO.xml");
			

			zs.PutNextEntry(entry);
			zs.Write(buf,0,buf.Length);
			zs.Flush();
			zs.Finish();
			
			// Base64 lets the compressed bytes travel as a string.
			return Convert.ToBase64String(ms.ToArray());
		}

		public string unzipString(string xml)
		{
			byte[] buf = Convert.FromBase64String(xml);

			MemoryStream ms = new MemoryStream(buf);

			MemoryStream ms2 =  new MemoryStream();

			ms2.Flush();
			byte[] fromDatabase;

			ZipInputStream sm_In = new ZipInputStream(ms);
			ZipEntry CurrentEntry;

			// Skips entries until one is named DTO.xml; if none exists the result is null.
			do
			{
				CurrentEntry= sm_In.GetNextEntry();
				if(CurrentEntry==null) 
					return null;
			}
			while("DTO.xml"!=CurrentEntry.Name);
            			
			int size = 4096;
			byte[] data = new byte[4096];

			try
			{
				// Reads 4096 bytes at a time until Read returns 0 at the end of the entry.
				while(true)
				{
					size= sm_In.Read(data,0,data.Length);
					if (size > 0) 
					{
						ms2.Write(data,0,size);
					} 
					else 
					{
						break;
					}
				}

				fromDatabase = ms2.ToArray();
			}			
			finally
			{
				ms2.Close();
				sm_In.CloseEntry();
				sm_In.Close();
			}
            return System.Text.Encoding.UTF8.GetString(fromDatabase);
		}

		public byte[] unzipFromByte(byte[] body, string filename)
		{
			MemoryStream src=new MemoryStream(body);
			MemoryStream dst =  new MemoryStream();
			dst.Flush();
			byte[] fromDatabase;

			ZipInputStream sm_In = new ZipInputStream(src);
			ZipEntry CurrentEntry;

			do
			{
				CurrentEntry= sm_In.GetNextEntry();
				// A missing entry yields an empty array, where unzipString returns null.
				if(CurrentEntry==null) 
					return new byte[0];
			}
			while(filename!=CurrentEntry.Name);
			
			int size = 4096;
			byte[] data = new byte[4096];

			try
			{
				while(true)
				{
					size= sm_In.Read(data,0,data.Length);
					if (size > 0) 
					{
						dst.Write(data,0,size);
					} 
					else 
					{
						break;
					}
				}
				fromDatabase = dst.ToArray();
			}			
			finally
			{
				dst.Close();
				sm_In.CloseEntry();
				sm_In.Close();
			}
			return fromDatabase;
		}//function
	}//class
}
