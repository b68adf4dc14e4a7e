namespace DORTATOR.UIP
{
	/// <summary>
	/// 宿主主界面接口(plugin窗口显示在此界面的某chidWinCon容器里)
	/// </summary>
	public interface IMainForm
	{
		/// <summary>显示信息(字符串) </summary>
		void showNotify(string title,string msg);

		/// <summary>显示信息(字符串) </summary>
		void showStatus(string msg);

		/// <summary> 显示某插件的联机帮助</summary>
		void showHelp(string help);	

		/// <summary> 当前登录用户ID</summary> 
		string  CurUserID 
		{
			get;
		}
		
		/// <summary> 取用户在某功能的权限</summary> 
		Privilege getPrivilegeByUser(string uid, string cmdName);

		/// <summary> 缓存服务对象(供插件使用)</summary> 
		void addCookie(string name, object obj);

		/// <summary> 获取缓存服务对象(供插件使用)</summary> 
		object getCookie(string name);
	}
}
