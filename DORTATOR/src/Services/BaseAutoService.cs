namespace DORTATOR.Services
{
    using System.Timers;
	using Interface;
	using Castle.Core;
	
	/// <summary>
	/// 具备自动检测实现的service基类
	/// </summary>
	public class BaseAutoService : BaseService, IStartable
	{
		#region constructors
		private System.Timers.Timer _timer;
		
		/// <summary>
		/// 构造
		/// </summary>
		/// <param name="mq"></param>
		public BaseAutoService(string sn,IMessageQueue mq, ILogService log) : base(sn,mq, log)
		{
			// The interval is in milliseconds, so the queue is polled every 3 seconds once Start
			// enables the timer.
			_timer = new Timer(3000);
			_timer.Elapsed += new System.Timers.ElapsedEventHandler(timer_Elapsed);
		}

		#endregion constructors
		
		#region interface IStartable
		// 已经启动标志
		private bool _Started = false;
		
		/// <summary>
		/// 已经停止
		/// </summary>
		protected bool _Stopped = false;
		
		/// <summary>
		/// 启动
		/// </summary>
		public virtual void Start()
		{
			// Repeated Start calls are ignored so the timer is enabled and the start message
			// logged only once until Stop.
			if (_Started)
			{
				return;
			}
            Logger.INFO(ServiceName + " Started");
            // 开启定时器,Stop后重新订阅事件
            _timer.Enabled = true;
            attach(new BroadCastEventHandler(handle));
			_Started = true;
			_Stopped = false;
		}

		/// <summary>
		/// 停止
		/// </summary>
		public virtual void Stop()
		{
			// The flag is set before the timer is disabled, so a tick that is already running can
			// still observe it.
			_Stopped = true;
            _timer.Enabled = false;
			detach();
			_Started = false;
			
            Logger.INFO(ServiceName + " Stoped");
		}

		#endregion interface IStartable

		#region 定时器事件
		/// <summary>
		/// 检查消息队列
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void timer_Elapsed(object sender, ElapsedEventArgs e)
		{
			// Elapsed runs on a thread-pool thread, so check may run alongside itself if one poll
			// takes longer than 3 seconds.
			check();
		}
		#endregion 定时器事件
	}
}
