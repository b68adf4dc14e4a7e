namespace DORTATOR.Interface
{
	using DORTATOR.Utility;

	/// <summary>
	/// 消息处理接口, 代理消息队列的订户
	/// </summary>
	public interface IService
	{
		/// <summary>
		/// 代理的服务名称, 每个服务应该有一个全局唯一的名名称标示
		/// </summary>
		string ServiceName
		{
			// Queue requests are routed by this name, so it must not change while the service is
			// running.
			get;
		}

		/// <summary>
		/// DTO 类型数据内容为发送处理请求的内容。返回后把处理结果放在 DTO 中即可。消息队列会自动分发处理结果
		/// </summary>
		/// <param name="dto"></param>
		/// <returns></returns>
		DTO handle(DTO dto);
	}
}
