/*
 * Converts objects to and from XML strings with XmlSerializer, optionally passing the text through
 * an IDataSecurity. toXml serializes and then calls Zip; toObject calls UnZip and then
 * deserializes. Both ends must therefore use the same guard, or none.
 */
using System;
using System.Text;
using System.Xml.Serialization;
using System.IO;
using DORTATOR.Interface;

namespace DORTATOR.Utility
{
	public class DefaultDataTransform:IDataTransform
	{
        /// <summary>
        /// Null means XML passes through unchanged in both directions.
        /// </summary>
        IDataSecurity _dataSecurity=null;
		
        public DefaultDataTransform()
        {
            _dataSecurity=null;
        }

        public DefaultDataTransform(IDataSecurity Guard)
        {
            _dataSecurity=Guard;
        }

		/// <summary>
		/// 将XmlFile转化为对象
		/// </summary>
		/// <param name="XmlData"></param>
		/// <returns></returns>
		public virtual object toObject(string XmlData,Type type)
		{
			object me=null;	

            string DataToTransfer=XmlData;
            if(_dataSecurity!=null)
            {
                DataToTransfer=  _dataSecurity.UnZip(XmlData);
            }
			
			XmlSerializer xs=new XmlSerializer(type);
			TextReader reader=new StringReader(DataToTransfer);
			using(reader)
			{
				try
				{
					me=xs.Deserialize(reader);			
				}
				catch(Exception e)
				{
					// Deserialization failures are rewrapped with the original as InnerException;
					// failures inside UnZip happen before the try and are not wrapped.
					throw new Exception("DefaultDataTransform:toObject)",e);
				}
			}
			return me;
		}

		public virtual string toXml(object Data)
		{
			XmlSerializer xs=new XmlSerializer(Data.GetType());
			// StringWriter writes into sb, so the XML is read from sb once the writer is closed.
			StringBuilder sb=new StringBuilder();
			TextWriter writer=new StringWriter(sb);

			using(writer)
			{
				try
				{
					xs.Serialize(writer,Data);
				}
				catch(Exception e)
				{
					throw new Exception("DefaultDataTransform:toXml)",e);
				}
			}

            string xmlData= sb.ToString();
			if(_dataSecurity!=null)
			{
                xmlData= _dataSecurity.Zip(xmlData);
            }

			return xmlData;
		}
	}
}
