namespace DORTATOR.UIP 
{  
	/// <summary> 用户在某功能的权限列表 </summary>
	public enum Privilege 
	{
		None   =  0x0,
		Read   =  0x1,
		/// <summary>
		/// These values overlap as bit sets: Print is 0x3, which is Read plus bit 0x2, and Edit
		/// (0xF) covers Read, Print, Add and Modify.
		/// </summary>
		Print  =  0x3,
		Add    =  0x5,
		Modify =  0x9,
		Edit   =  0xF, //15
		/// <summary>
		/// Delete is a single bit that is not contained in Edit, and Full combines Edit with
		/// Delete.
		/// </summary>
		Delete = 0x10, //16
		Full   = 0x1F, //31
	}

	/// <summary>
	/// 宿主窗体接口(宿主主界面MainForm实现该接口)
	/// </summary>
	public interface IPluginHost
	{
		/// <summary> 当前登录用户ID</summary> 
		string CurUserID 
		{
			get;
		}

		/// <summary> 取当前登录用户在某功能的权限</summary> 
		Privilege CurUserPrivilege(string cmdName);

		/// <summary> 缓存服务对象(供插件使用)</summary> 
		void addCookie(string name, object obj);

		/// <summary> 获取缓存服务对象(供插件使用)</summary> 
		object getCookie(string name);
 
		/// <summary> 显示信息(字符串) </summary>
		void showNotify(string title,string msg);

		/// <summary> 显示信息(字符串) </summary>
		void showStatus(string msg);

		/// <summary> 显示某插件的联机帮助</summary>
		void showHelp(string pluginName);	 
	}
}
