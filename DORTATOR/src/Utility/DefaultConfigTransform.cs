/*
 * Saves objects to UTF-16 XML files and loads them back through XmlSerializer; load must be given
 * the type that was saved.
 */
using System;
using System.Xml.Serialization;
using System.IO;
using System.Text;
using DORTATOR.Interface;

namespace DORTATOR.Utility
{
	public class DefaultConfigTransform:IConfigTransform
	{


		/// <summary>
		/// 将对象保存到指定的配置文件
		/// </summary>
		/// <param name="pathAndFile"></param>
		/// <param name="theObj"></param>
		public virtual void save(string pathAndFile,object theObj)
		{
			XmlSerializer xs=new XmlSerializer(theObj.GetType());
			// false means overwrite: an existing file is replaced, not appended to.
			TextWriter writer=new StreamWriter(pathAndFile,false,Encoding.Unicode);
			using(writer)
			{
				try
				{
					xs.Serialize(writer,theObj);
				}
				catch(Exception e)
				{
					// Serialization errors are rewrapped with the original as InnerException, and
					// the using block still closes the writer.
					throw new Exception("XmlFileOp:Save)",e);
				}
			}
		}


		/// <summary>
		/// 将对象保存到指定的临时文件，文件放在TEMP目录下
		/// </summary>
		/// <param name="theObj"></param>
		/// <returns></returns>
		public virtual string save(object theObj)
		{
			// Writes to a GUID-named file under a TEMP folder relative to the working directory,
			// which must already exist, and returns only the file name, not the path.
			String tempFile= Guid.NewGuid().ToString()+".xml";
			save("TEMP\\"+tempFile,theObj);
			return tempFile;
		}

		/// <summary>
		/// 将配置文件转化为对象
		/// </summary>
		/// <param name="pathAndFile"></param>
		/// <returns></returns>
		public virtual object load(string pathAndFile,Type type)
		{
			object me=null;	
			XmlSerializer xs=new XmlSerializer(type);
			TextReader reader=new StreamReader(pathAndFile,Encoding.Unicode);
			using(reader)
			{
				me=xs.Deserialize(reader);	
			}

			return me;
		}
	}
}
