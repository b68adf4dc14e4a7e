/*
 * NUnit tests that round-trip data. A ParametersHelper is serialized to XML, written to t.xml and
 * read back. A two-section ConfigFile is saved to cfg.xml and reloaded, and its stored color is
 * decoded again.
 */
namespace DORTATOR.Demo
{
	using System;
	using System.Drawing;
	using NUnit.Framework;
	using DORTATOR.Utility;

	/// <summary>
	/// 自动化单元测试
	/// </summary>
	[TestFixture]
	public partial class Tester
	{
		#region NUnit Delegates
		/// <summary>
		/// 初始化
		/// </summary>
		[SetUp] 
		public void Init()
		{
			
		}

		/// <summary>
		/// 清理
		/// </summary>
		[TearDown]
		public void Finish()
		{
			
		}
		#endregion

		/// <summary>
		/// 参数对象解析测试
		/// </summary>
		[Test] 
		public void testParametersHelper()
		{
			ParametersHelper ph = new ParametersHelper();
			ph.addParameter(new Parameter("p1","this is string"));
			ph.addParameter(new Parameter("p2",1000));
			ph.addParameter(new Parameter("p3",DateTime.Now));
			Console.WriteLine(ph["p3"]);
			Console.WriteLine(ph.ToString());
			// Three parameters with distinct names were added, so Count must be 3.
			Assert.AreEqual(3,ph.Count);
			DefaultDataTransform ddt = new DefaultDataTransform();
			Console.WriteLine(ddt.toXml(ph));
			Tool.saveFile("t.xml", ddt.toXml(ph),false);
			// Deserializes a fresh XML string into a second ParametersHelper, which is printed for
			// inspection rather than asserted.
			ParametersHelper ph2 = (ParametersHelper)ddt.toObject(ddt.toXml(ph),typeof (ParametersHelper));
			Console.WriteLine(ph2.ToString());
		}


		/// <summary>
		/// 配置文件测试
		/// </summary>
		[Test] 
		public void testConfig()
		{
			Color cl = Color.Black;
            ConfigItem[] si ={ new ConfigItem("k1", 12)
                              , new ConfigItem("k2", "calue2")
                              , new ConfigItem("k3", 
				ColorTranslator.ToHtml(cl))}; // 颜色类型存储，先转换成HTML颜色代码进行存储，这样计算机可读性更好一些
			ConfigSection cs1 = new ConfigSection("s1",si);
			ConfigSection cs2 = new ConfigSection("s2",si);
			// Both sections share the same item array si, so they hold identical items.
			ConfigSection[] ss ={ cs1, cs2 };
			ConfigFile acf = new ConfigFile(ss);
			DefaultConfigTransform dct = new DefaultConfigTransform();
			dct.save("cfg.xml", acf);

			acf = (ConfigFile)dct.load("cfg.xml", typeof(ConfigFile));
			// Asserts that both sections survived the save and load round trip.
			Assert.AreEqual(2,acf.Sections.Length);
			// Items[2] is k3 in section s1, which holds the HTML form of Black; FromHtml turns it
			// back into a Color.
			cl = ColorTranslator.FromHtml(acf.Sections[0].Items[2].Value);
			Assert.AreEqual(Color.Black,cl);
		}
	}
}
