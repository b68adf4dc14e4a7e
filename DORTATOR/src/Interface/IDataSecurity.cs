namespace DORTATOR.Interface
{
	/// <summary>
	/// 数据压缩接口
	/// </summary>
	public interface IDataSecurity
	{
		/// <summary>
		/// 压缩
		/// </summary>
		/// <param name="XmlData"></param>
		/// <returns></returns>
		string Zip(string XmlData);

		/// <summary>
		/// UnZip
		/// </summary>
		/// <param name="zipedData"></param>
		/// <returns></returns>
		string UnZip(string zipedData);
	}
}
