namespace DORTATOR.Interface
{
	using System;

	/// <summary>
	/// 对象转换成可以在外部传输格式的接口（通过WebService传输的话，object必须可序列化成Xml）
	/// </summary>
	public interface IDataTransform
	{
		/// <summary>
		/// 序列化
		/// </summary>
		/// <param name="data"></param>
		/// <returns></returns>
		string toXml(object data);

		/// <summary>
		/// 反序列化对象
		/// </summary>
		/// <param name="XmlData"></param>
		/// <param name="type"></param>
		/// <returns></returns>
		object toObject(string XmlData, System.Type type);
	}
}
