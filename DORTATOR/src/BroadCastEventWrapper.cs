/*
 * Relays NotifyArgs to OnLocalBroadCast subscribers through a by-reference remoting object whose
 * lease never expires.
 */
namespace DORTATOR
{
	using System;
	using DORTATOR.Interface;
	using DORTATOR.Utility;

	/// <summary>
	/// 这是为了解决跨AppDomain传递委托在其他进程中找不到类型时候出现的的问题
	/// </summary>
	public class BroadCastEventWrapper: MarshalByRefObject
	{
		public event BroadCastEventHandler OnLocalBroadCast;

		/// <summary>
		/// OneWay means remote callers return without waiting for the handlers to finish.
		/// </summary>
		[System.Runtime.Remoting.Messaging.OneWay]
		public void BroadCasting(NotifyArgs message)
		{
			if (OnLocalBroadCast != null)
			{
				OnLocalBroadCast(message);
			}
		}

		/// <summary>
		/// obj永远存在
		/// </summary>
		/// <returns></returns>
		public override Object InitializeLifetimeService() 
		{ 
			return null; 
		}
	}
}
