using System;
using NUnit.Framework;
using DORTATOR.Utility;
namespace TimeMgr.Data
{
	[TestFixture]
	public partial class Tester
	{
		[SetUp]
		public void Init()
		{
		}
		[TearDown]
		public void Finish()
		{
		}
		[Test]
		public void testSaveDataToXml()
		{
			ToDoList tl=new ToDoList();
			tl.add(new ToDoItem("写总结"));
			tl.add(new ToDoItem("约会",new DateTime(2005,10,23)));
			ToDoItem ti=new ToDoItem("设计构架");
			ti.Project="时间管理项目";
			ti.Status=MasterCode.INSTANCE["Status"].getParameter("Planed").Name;
			tl.add(ti);
			// Items are keyed by Id, so the count of three depends on each constructor taking a
			// fresh Id from MaxID.
			Assert.AreEqual(3,tl.Count);
			DefaultConfigTransform trans=new DefaultConfigTransform();
			trans.save("test.xml",tl);
			ToDoList tl2=(ToDoList)trans.load("test.xml",typeof(ToDoList));
			// Reloading goes through the Items setter, which calls add for each element; Ids that
			// collide would collapse the count.
			Assert.AreEqual(3,tl2.Count);
		}
	}
}
