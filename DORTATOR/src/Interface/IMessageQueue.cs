namespace DORTATOR.Interface
{
	using System;
	
	using DORTATOR.Utility;
	
	/// <summary>
	/// 消息队列接口
	/// </summary>
	public interface IMessageQueue : IBroadCast
	{
		/// <summary>
		/// 重试次数设置属性
		/// </summary>
		int MaxTryNum { get; }

		/// <summary>
		/// 发送消息
		/// </summary>
		/// <param name="ServiceName">接受该消息的服务名</param>
		/// <param name="data">发送的 DTO (Data Transfer Object)</param>
		/// <returns></returns>
		string sendRequestToQueue(string ServiceName, DTO data);

		/// <summary>
		/// 尝试读回消息, 如果返回 null, 主调函数应该重试读回
		/// </summary>
		/// <param name="id"></param>
		/// <returns></returns>
		DTO receieveResultFromQueue(string id);

		/// <summary>
		/// 接收消息
		/// </summary>
		/// <param name="ServiceName">接受该消息的服务名</param>
		/// <returns></returns>
		DTO receieveRequestFromQueue(string ServiceName);

		/// <summary>
		/// 发送返回结果
		/// </summary>
		/// <param name="id"></param>
		/// <param name="data"></param>
		bool sendResultToQueue(string id, DTO data);
	}
}
