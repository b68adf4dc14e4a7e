using System; 
using System.IO;
using System.Windows.Forms;
using System.Runtime.Remoting; 

namespace DORTATOR.UIP
{
	/// <summary>
	/// 插件服务类,负责管理和维护可用的插件对象(AvailablePlugins)。并将宿主主窗体
	/// (MainForm)接口开放，让需要调用宿主的函数都能从该接口被执行。
	/// </summary>
	public class PluginService:IPluginHost
	{
		private IMainForm myMain;

		/// <summary> 类的构造函数 </summary>
		public PluginService()
		{}

		/// <summary> 宿主主窗体 </summary>
		public IMainForm MainForm 
		{
			get {
                // Throwing here means every member that reads MainForm fails fast until the host
                // assigns it, instead of passing null on to the host call.
                if (myMain == null) throw new NullReferenceException("MainForm is null");
                return myMain;
            }
			set	{ myMain=value;}
		}

		/// <summary> 取当前登录用户ID</summary> 
		public string  CurUserID 
		{
			get {return MainForm.CurUserID;}
		}

		/// <summary> 取当前登录用户在某功能的权限 </summary>
		public Privilege  CurUserPrivilege(string cmdName)
		{
			return this.MainForm.getPrivilegeByUser(CurUserID, cmdName);
		}

		/// <summary> 缓存服务对象(供插件使用) </summary>
		public void addCookie(string name, object obj)
		{MainForm.addCookie(name, obj);}

		/// <summary> 获取缓存服务对象(供插件使用) </summary>
		public object getCookie(string name)
		{return MainForm.getCookie(name);}

		/// <summary>显示信息(字符串) </summary>
		public void showNotify(string title, string msg)
		{myMain.showNotify(title, msg);}

		/// <summary>显示信息(字符串) </summary>
		public void showStatus(string msg)
		{myMain.showStatus(msg);}

		/// <summary> 显示某插件的联机帮助(供插件使用) </summary>
		public void showHelp(string help)
		{myMain.showHelp(help);}

		/// <summary>
		/// 可用插件构集合,维护可用插件的统一界面 
		/// 该属性不是对应的宿主主界面(MainForm)接口的一部分
		/// </summary>
		AvailablePlugins colAvailablePlugins=new AvailablePlugins();
		/// <summary> 可用插件构集合,维护可用插件的统一界面</summary>
		public AvailablePlugins AvailablePlugins 
		{
			get {return colAvailablePlugins;}
			set	{colAvailablePlugins=value;}
		}

		/// <summary>
		/// 根据指定插件的类名(clsName)来查找插件对象(注意插件的dll文件存在于Plugins
		/// 文件夹下! 否则查找不到动态加载的插件对象)
		/// 该方法不是对应的宿主主界面(MainForm)接口的一部分
		/// </summary>
		public IPlugin FindPlugin(string clsName)
		{
			IPlugin plugin=null;
			 
			//在当前已加载的可用插件集合中查找
			foreach(IPlugin myPlugin in colAvailablePlugins)
			{
				// Matching is an exact, case-sensitive string compare, so the clsName passed in
				// must equal the plugin's PluginTypeName exactly.
				if (myPlugin.PluginTypeName==clsName)//表示找到现有的插件
				{
					return myPlugin;//注意此时并没有进入添加动态插件的流程
				}
			}
			
			//动态加载dll插件
			string[] files=Directory.GetFiles(Application.StartupPath+"/Plugins");
			FileInfo file;
			Exception notFound=null;
			foreach (string strFile in files)
			{
				file=new FileInfo(strFile);
				// ".DLL" counts as well as ".dll".
				if (file.Extension.Equals(".dll", StringComparison.OrdinalIgnoreCase))
				{//动态加载插件后，得到一个IPlugin类型的插件对象！
					// AddPlugin throws when a dll lacks the class; the search goes on with the next
					// file, and the last such error is thrown when no dll holds the class.
					try { plugin=AddPlugin(clsName, strFile); }
					catch (Exception e) { notFound=e; continue; }
					if (plugin!=null) 
					{
						break;//已找到对应插件的dll，就退出
					}
				}
			}
			if (plugin==null && notFound!=null) throw notFound;
			// This is null only when the folder holds no dll at all.
			return plugin;
		}

		/// <summary> 关闭全部插件(清除colAvailablePlugins里的所有对象) </summary>
		public void ClosePlugins()
		{
			foreach(IPlugin myPlugin in colAvailablePlugins)
			{
				// Each plugin is disposed before the collection is cleared, so none is released
				// without its own cleanup running.
				myPlugin.Dispose();//强制插件实现执行自己的Dispose方法
			}
			colAvailablePlugins.Clear();//清空插件集合
		}


		/// <summary> 添加插件 </summary>
		private IPlugin AddPlugin(string clsName, string assemblyName)
		{ 
			ObjectHandle handle;
            IPlugin plugin = null;
            try {
                //根据指定dll和对应本dll所依赖的dll(插件开发时即所引用的dll)
                handle = Activator.CreateInstanceFrom(assemblyName, clsName);
                //取得插件实体对象
                plugin = (IPlugin)handle.Unwrap();
                // Host is set before Initialize so the plugin can call host services during
                // initialization.
                plugin.Host = this;
                plugin.Initialize();//初始化插件
                colAvailablePlugins.Add(plugin);//添加到插件集合
            } catch (Exception e) {
                // Every failure, including a failed cast or an exception from Initialize, is
                // reported as a missing class, with the original as the inner exception.
                throw new Exception(assemblyName + "中不存在" + clsName + "(请查看请依赖的dll是否存在)", e);
            }
			return plugin;
		}
	}
}
