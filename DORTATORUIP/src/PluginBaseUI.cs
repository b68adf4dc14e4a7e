using System.Windows.Forms;

namespace DORTATOR.UIP
{
	/// <summary>
	/// 插件的用户界面(IPlugin.MainInterface),宿主把它显示在主界面的容器里
	/// </summary>
	public class PluginBaseUI : UserControl
	{
	}
}
