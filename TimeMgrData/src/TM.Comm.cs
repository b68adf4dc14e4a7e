/*
 * Loads four lookup tables (Catalog, Status, StatusColor, Project) from sys_cfg.xml into one
 * lazily created MasterCode instance, stored by topic name and read back through the string
 * indexer. Catalog and StatusColor values are parsed from HTML colour strings into Color objects,
 * while Status and Project values stay as strings. The test writes a sys_cfg.xml with those same
 * four section names, which is the file and layout that init reads.
 */
using System;
using System.Drawing;
using DORTATOR.Utility;
using NUnit.Framework;

namespace TimeMgr.Data
{
	public class MasterCode
	{
		/// <summary>
		/// Maps each topic name to its ParametersHelper; filled during construction through the
		/// indexer setter.
		/// </summary>
		private System.Collections.IDictionary _codeList;
		public const string CATALOG_URGENCY = "紧急";
		public const string CATALOG_IMPORTANT = "重要";

		public const string STATUS_NEW = "New";
		public const string STATUS_PLANED = "Planed";
		public const string STATUS_FINISHED = "Finished";
		public const string STATUS_OVERTIME = "OverTime";

		/// <summary>
		/// The table must exist before init runs, because init stores every helper through the
		/// indexer.
		/// </summary>
		private MasterCode()
		{
			_codeList = new System.Collections.Hashtable();
			init();
		}

		private static MasterCode _instance;

		/// <summary>
		/// The second null check inside the lock means that when two threads both pass the first
		/// check, only the first to enter builds the instance.
		/// </summary>
		public static MasterCode INSTANCE
		{
			get
			{
				if(_instance==null)
				{
					lock(typeof(MasterCode))
					{
						if(_instance==null)
							_instance=new MasterCode();
					}
				}
				return _instance;
			}
		}

		public ParametersHelper Projects
		{
			get
			{
				// Returns null if no Project section was stored, since the indexer getter yields
				// null for an unknown key.
				return this["Project"];
			}
		}


		protected virtual void init()
		{
			DefaultConfigTransform trans = new DefaultConfigTransform();
			ConfigFile cFile = trans.load("sys_cfg.xml", typeof(ConfigFile)) as ConfigFile;

			//Init Catalog
			ParametersHelper helper = new ParametersHelper();
			ConfigSection sect = cFile["Catalog"];
			foreach(ConfigItem item in sect.Items)
			{
				// FromHtml reads back what ColorTranslator.ToHtml wrote, such as a colour name or
				// "#RRGGBB".
				helper.addParameter(new Parameter(item.Key, ColorTranslator.FromHtml(item.Value)));
			}
			this["Catalog"] = helper;

			//Init Status
			helper = new ParametersHelper();
			sect = cFile["Status"];
			foreach(ConfigItem item in sect.Items)
			{
				helper.addParameter(new Parameter(item.Key, item.Value));
			}
			this["Status"] = helper;

			//Init StatusColor
			helper = new ParametersHelper();
			sect = cFile["StatusColor"];
			foreach(ConfigItem item in sect.Items)
			{
				helper.addParameter(new Parameter(item.Key, ColorTranslator.FromHtml(item.Value)));
			}
			this["StatusColor"] = helper;

			//Init Project
			helper = new ParametersHelper();
			sect = cFile["Project"];
			foreach(ConfigItem item in sect.Items)
			{
				helper.addParameter(new Parameter(item.Key, item.Value));
			}
			this["Project"] = helper;
		}

		public ParametersHelper this[string topic]
		{
			// Assigning an existing topic replaces its helper instead of throwing, as
			// Hashtable.Add would on a duplicate key.
			set
			{
				if (_codeList.Contains(topic))
					_codeList[topic] = value;
				else
					_codeList.Add(topic,value);
			}
			get { return _codeList[topic] as ParametersHelper; }
		}

		public override string ToString()
		{
			System.Text.StringBuilder str=new System.Text.StringBuilder();
			// Writes each topic as "key:" on one line, followed by the helper's own ToString
			// output.
			for(System.Collections.IDictionaryEnumerator enumerator=_codeList.GetEnumerator();enumerator.MoveNext();)
			{
				str.Append(enumerator.Key+":"+Environment.NewLine);
				str.Append(enumerator.Value+Environment.NewLine);
			}
			return str.ToString();
		}
	}

	[TestFixture]
	public partial class Tester
	{

		[Test]
		public void testConfig()
		{
			ConfigItem[] catalogItems = new ConfigItem[]{new ConfigItem("紧急", ColorTranslator.ToHtml(Color.Red)), new ConfigItem("重要", ColorTranslator.ToHtml(Color.Blue))};
			ConfigSection catalog = new ConfigSection("Catalog", catalogItems);

			ConfigItem[] statusItems = new ConfigItem[]{new ConfigItem("New", "新提出"), new ConfigItem("Planed", "已计划"), new ConfigItem("Finished", "已完成"), new ConfigItem("OverTime", "已过时")};
			ConfigSection status = new ConfigSection("Status", statusItems);

			ConfigItem[] statusColorItems = new ConfigItem[]{new ConfigItem("New", ColorTranslator.ToHtml(Color.Yellow)), new ConfigItem("Planed", ColorTranslator.ToHtml(Color.BlanchedAlmond)), new ConfigItem("Finished", ColorTranslator.ToHtml(Color.Green)), new ConfigItem("OverTime", ColorTranslator.ToHtml(Color.Violet))};
			ConfigSection statusColor = new ConfigSection("StatusColor", statusColorItems);

			ConfigItem[] projectItems = new ConfigItem[]{new ConfigItem("01", "个人"), new ConfigItem("02", "部门"), new ConfigItem("2005P1", "项目1"), new ConfigItem("2005P2", "项目2")};
			ConfigSection prj = new ConfigSection("Project", projectItems);

			ConfigFile cFile = new ConfigFile(new ConfigSection[]{catalog, status, statusColor, prj});
			DefaultConfigTransform trans = new DefaultConfigTransform();
			trans.save("sys_cfg.xml", cFile);
		}
	}
}
