/*
 * Implements ILogService over log4net. The constructors load and watch a config file under
 * Config/, and each call funnels into write, which picks the level and logs only when that level
 * is enabled. The ILogService methods log under DefaultLogger's type rather than the caller's.
 */
using System;
using DORTATOR.Interface;
using log4net;
using System.IO;


namespace DORTATOR.Utility
{
	public class DefaultLogger:ILogService
	{
		public DefaultLogger()
		{
			log4net.Config.XmlConfigurator.ConfigureAndWatch(new FileInfo("Config/config.log4net"));
		}
		
		/// <summary>
		/// 配置文件参见log4net的配置方法
		/// </summary>
		/// <param name="CfgFile"></param>
		public DefaultLogger(string CfgFile)
		{
			// CfgFile is a name relative to the Config folder; ConfigureAndWatch reloads it when
			// the file changes.
			log4net.Config.XmlConfigurator.ConfigureAndWatch(new FileInfo("Config/"+CfgFile));
		}
		#region ILogService 成员
		public void DEBUG(string msg)
		{
			write(msg,LogType.DEBUG,typeof(DefaultLogger));	 
		}

		public void INFO(string msg)
		{
			write(msg,LogType.INFO,typeof(DefaultLogger));	 
		}

		public void ERROR(string msg, Exception e)
		{
			// Logs the message, the exception message and the stack trace on separate lines; e
			// must not be null.
			write(msg+System.Environment.NewLine+e.Message+System.Environment.NewLine+e.StackTrace,LogType.ERROR,typeof(DefaultLogger));	 
		}
		public void write(string msg, LogType lt)
		{
			write(msg,lt,typeof(DefaultLogger));
		}
		#endregion

		public void write(string msg,LogType lt,Type classType)
		{
			ILog log=LogManager.GetLogger(classType);
			switch(lt)
			{
				case LogType.INFO:
				{
					if(log.IsInfoEnabled)
						log.Info(msg);
					break;
				}
				case LogType.WARN:
				{
					if(log.IsWarnEnabled)
						log.Warn(msg);
					break;
				}

				case LogType.ERROR:
				{
					if(log.IsErrorEnabled)
						log.Error(msg);
					break;
				}

				case LogType.FATAL:
				{
					if(log.IsFatalEnabled)
						log.Fatal(msg);
					break;
				}

				// DEBUG and any unlisted LogType fall through to debug level.
				default://LogType.DEBUG:
				{
					if(log.IsDebugEnabled)
						log.Debug(msg);
					break;
				}
			}
		}

	}
}
