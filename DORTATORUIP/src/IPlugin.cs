namespace DORTATOR.UIP 
{
	/// <summary>
	/// 插件的框架接口(所有插件都要实现该接口)。接口的属性多为共享插件的信息的(例如:需求编号、类名、作者、描述等等)。
	/// </summary>
	public interface IPlugin
	{
		/// <summary>
        /// 宿主主界面(MainForm)的实现对象
		/// </summary>
		IPluginHost Host 
		{
			// The host assigns this before it calls Initialize.
			get;
			set;
		}

        /// <summary> 需求编号(插件的唯一标识) </summary>
        string RequimentNo { get; }

		/// <summary> 插件的类名(应唯一,否则可能与现有插件冲突) </summary>
		string PluginTypeName 
		{
			get;
		}

        /// <summary> 描述该插件实现的是什么功能 </summary>
        string Description
		{
			get;
		}

        /// <summary> 作者 </summary>
        string Author
		{
			get;
		}

		/// <summary>
		/// 插件的显示界面，由插件开发人员重新实现，SDK框架只使用此属性。
		/// 而SDK框架中可以使用的活动窗体就是这里定制的插件界面！SDK框架只使用这个
		/// 属性获取对应插件的用户界面，而不来关心具体的十几、二十几款插件的接口。
		/// </summary>
        PluginBaseUI MainInterface
		{
			// The framework reads the plugin's UI only through this property.
			get;
		}
		
		/// <summary>
		/// 插件初始化(进入插件时的初始化事件,比如初始工具条上的按钮为禁用等等)
		/// </summary>
		void Initialize();

		/// <summary>
		/// 销毁(一旦退出插件系统即执行,表示关闭插件)
		/// </summary>
		void Dispose();
	}
}
