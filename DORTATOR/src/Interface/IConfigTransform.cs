namespace DORTATOR.Interface
{
	using System;

	/// <summary>
	/// 配置文件转换器接口
	/// </summary>
	public interface IConfigTransform
	{
		/// <summary>
		/// 加载配置
		/// </summary>
		/// <param name="pathAndFile">文件路径</param>
		/// <param name="type">配置对象类型</param>
		/// <returns></returns>
		object load(string pathAndFile, System.Type type);

		/// <summary>
		/// 保存成配置文件
		/// </summary>
		/// <param name="pathAndFile">文件路径</param>
		/// <param name="theObj">待保存的对象</param>
		void save(string pathAndFile, object theObj);
		
		/// <summary>
		/// 将对象保存到一个字符串中(自定义转换XML时需要)
		/// </summary>
		string save(object theObj);
	}
}
