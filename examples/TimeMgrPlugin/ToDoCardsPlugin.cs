using System.Windows.Forms;
using DORTATOR.UIP;
using TimeMgr.Services;
using TimeMgr.UIC;

namespace TimeMgr.Plugin
{
	/// <summary>
	/// README example: a plug-in whose user interface shows ServiceFacade.getAllData() as cards.
	/// </summary>
	public class ToDoCardsPlugin : IPlugin
	{
		private IPluginHost _host;
		private PluginBaseUI _ui;

		public IPluginHost Host
		{
			get { return _host; }
			set { _host = value; }
		}
		public string RequimentNo { get { return "TM-001"; } }
		public string PluginTypeName { get { return GetType().FullName; } }
		public string Description { get { return "To-do cards"; } }
		public string Author { get { return "DORTATOR"; } }
		public PluginBaseUI MainInterface { get { return _ui; } }

		public void Initialize()
		{
			ucNodesPainter cards = new ucNodesPainter();
			// The node size must be set before init, which divides by it.
			cards.NodeWidth = 200;
			cards.NodeHeight = 90;
			cards.init();
			cards.setDataSource(new ServiceFacade().getAllData().DefaultView);
			_ui = new PluginBaseUI();
			_ui.Dock = DockStyle.Fill;
			_ui.Controls.Add(cards);
			_host.showStatus(Description + " loaded");
		}

		public void Dispose()
		{
			_ui.Dispose();
		}
	}
}
