namespace DORTATOR.Interface
{
	using System;

	/// <summary>
	/// LogType 日志类型
	/// </summary>
	public enum LogType: byte
	{
		/// <summary>
		/// DEBUG 日志
		/// </summary>
		DEBUG = 0,
		/// <summary>
		/// INFO 日志
		/// </summary>
		INFO = 1,
		/// <summary>
		/// WARN 日志
		/// </summary>
		WARN = 2,
		/// <summary>
		/// ERROR 日志
		/// </summary>
		ERROR = 3,
		/// <summary>
		/// FATAL 日志
		/// </summary>
		FATAL = 4
	}

	/// <summary>
	/// 日志接口
	/// </summary>
	public interface ILogService
	{
		/// <summary>
		/// 调试日志
		/// </summary>
		/// <param name="msg"></param>
		void DEBUG(string msg);

		/// <summary>
		/// 信息日志
		/// </summary>
		/// <param name="msg"></param>
		void INFO (string msg);

		/// <summary>
		/// 出错日志, 包含异常信息
		/// </summary>
		/// <param name="msg"></param>
		/// <param name="e"></param>
		void ERROR(string msg, Exception e);

		/// <summary>
		/// 记录日记
		/// </summary>
		/// <param name="msg"></param>
		/// <param name="lt"></param>
		void write(string msg, LogType lt);

		/// <summary>
		/// 记录日记
		/// </summary>
		/// <param name="msg"></param>
		/// <param name="lt"></param>
		/// <param name="classType"></param>
		void write(string msg, LogType lt, Type classType);
	}
}
