namespace DORTATOR.Interface
{
	using DORTATOR.Utility;

	/// <summary>
	/// 广播事件类型
	/// </summary>
    public delegate void BroadCastEventHandler(NotifyArgs notify);

	/// <summary>
	/// 配置改变检测器
	/// </summary>
	public delegate void ConfigChangeHandle(string FileNameOfResource);
	
	
	/// <summary>
	/// 广播接口
	/// </summary>
	public interface IBroadCast
	{
		/// <summary>
		/// 通知检测整个消息队列变化
		/// </summary>
		event BroadCastEventHandler OnBroadCast;

		/// <summary>
		/// 广播通知信息
		/// </summary>
		/// <param name="notify"></param>
		void BroadCastingInfo(NotifyArgs notify);
	}
}
