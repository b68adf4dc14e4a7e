/*
 * Main form of a Windows Forms host that serves the plug-in framework as its IMainForm. It loads
 * the to-do cards plug-in by type name into its client area and closes the plug-ins when the form
 * closes. Every user gets Full privilege for every command, and a repeated cookie name overwrites
 * the earlier value.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using DORTATOR.UIP;

namespace PluginHost
{
	/// <summary>
	/// README example: the host's main form, which shows the TimeMgr cards plug-in.
	/// </summary>
	public class frmHost : Form, IMainForm
	{
		private PluginService _plugins = new PluginService();
		private StatusBar _status = new StatusBar();
		private Hashtable _cookies = new Hashtable();

		public frmHost()
		{
			Text = "Plugin Host";
			ClientSize = new Size(640, 480);
			Controls.Add(_status);
			// This is set before FindPlugin because the plug-in's Initialize reports its status
			// through the host, and a privilege lookup fails while no main form is set.
			_plugins.MainForm = this;
			IPlugin plugin = _plugins.FindPlugin("TimeMgr.Plugin.ToDoCardsPlugin");
			Controls.Add(plugin.MainInterface);
			// Bringing the Fill-docked interface to the front docks it last, so it takes only the
			// space the status bar leaves.
			plugin.MainInterface.BringToFront();
			Closed += delegate { _plugins.ClosePlugins(); };
		}

		public void showNotify(string title, string msg) { MessageBox.Show(msg, title); }
		public void showStatus(string msg) { _status.Text = msg; }
		public void showHelp(string help) { _status.Text = help; }
		public string CurUserID { get { return Environment.UserName; } }
		public Privilege getPrivilegeByUser(string uid, string cmdName) { return Privilege.Full; }
		public void addCookie(string name, object obj) { _cookies[name] = obj; }
		public object getCookie(string name) { return _cookies[name]; }

		[STAThread]
		static void Main()
		{
			Application.Run(new frmHost());
		}
	}
}
