namespace DORTATOR
{
	/// <summary>
	/// 常量
	/// </summary>
	public class CONSTS
	{
		/// <summary>
		/// 配置文件所在目录名称
		/// </summary>
		public const string CONFIG_DICTIONARY = "Config";
		
		/// <summary>
		/// 映射文件目录
		/// </summary>
		public const string MAP_DICTIONARY = "MapFiles";

		/// <summary>
		/// 日志目录
		/// </summary>
		public const string LOG_DICTIONARY = "Log";
	
		/// <summary>
		/// 系统临时目录
		/// </summary>
		public const string TEMP_DICTIONARY = "TEMP";
		
		/// <summary>
		/// 系统配置文件名
		/// </summary>
		public const string SYS_CONFIG_FILENAME = "sys_config.xml";
		
		/// <summary>
		/// 应用配置文件名
		/// </summary>
		public const string APP_CONFIG_FILENAME = "app_config.xml";
		
		/// <summary>
		/// 消息队列配置文件
		/// </summary>
		public const string MQ_CONFIG_FILENAME = "mq_config.xml";
		
		/// <summary>
		/// 数据库配置文件
		/// </summary>
		public const string DB_CONFIG_FILENAME = "dbs_config.xml";
		
		/// <summary>
		/// 通知的名称
		/// </summary>
		public const string NOTIFY_NAME = "MQ_Helper";
	}
}
