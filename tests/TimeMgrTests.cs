/*
 * Tests the TimeMgr to-do application against data.xml in the output folder, which is copied
 * before the fixture and restored after because several tests write to it. ServiceFacade's reads,
 * saves and deletes are checked by reloading the file. The cards control is checked by clicks and
 * pixels on off-screen bitmaps, and the pie drawing and value scaling by their numbers. The
 * plug-in framework is checked by a separate run of this program through Main, which runs the
 * socket check instead when given an argument.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DORTATOR.UIP;
using DORTATOR.Utility;
using NUnit.Framework;
using TimeMgr.Data;
using TimeMgr.Services;
using TimeMgr.UIC;

namespace DORTATOR.Tests
{
    /// <summary>
    /// TimeMgr data and services on data.xml, the cards control, Painter, and the plug-in framework
    /// with the TimeMgr cards plug-in from Plugins/.
    /// </summary>
    [TestFixture]
    public class TimeMgrTests
    {
        [OneTimeSetUp]
        public void KeepData()
        {
            // The copy overwrites, so a copy left from an earlier run does not stop the fixture.
            File.Copy("data.xml", "data.xml.orig", true);
        }

        [OneTimeTearDown]
        public void RestoreData()
        {
            File.Copy("data.xml.orig", "data.xml", true);
        }

        private static DataRow addRow(DataTable t, string remark, string project, string status, DateTime overTime)
        {
            DataRow row = t.NewRow();
            // Values follow the table's column order; the ID starts at 0, and the save test shows
            // saveData gives such rows a positive id.
            row.ItemArray = new object[] { 0, remark, project, MasterCode.CATALOG_IMPORTANT, status, overTime, (byte)1 };
            t.Rows.Add(row);
            return row;
        }

        private static ToDoList reload()
        {
            return (ToDoList)new DefaultConfigTransform().load("data.xml", typeof(ToDoList));
        }

        [Test]
        public void SaveDataWritesAddedModifiedAndDeletedRows()
        {
            ServiceFacade facade = new ServiceFacade();
            DataTable t = facade.getAllData();
            int count = t.Rows.Count;
            addRow(t, "new task", "项目2", MasterCode.STATUS_NEW, new DateTime(2031, 1, 1));
            DataRow blank = addRow(t, "no id or hours", "项目2", MasterCode.STATUS_NEW, new DateTime(2031, 1, 1));
            blank["ID"] = DBNull.Value;
            blank["SpendHours"] = DBNull.Value;
            int changedId = (int)t.Rows[0]["ID"];
            t.Rows[0]["Remark"] = "changed";
            int deletedId = (int)t.Rows[1]["ID"];
            t.Rows[1].Delete();
            facade.saveData(t);

            ToDoList saved = reload();
            // Two rows added and one deleted leave one more item than before.
            Assert.AreEqual(count + 1, saved.Count);
            Assert.AreEqual("changed", saved[changedId].Remark);
            Assert.IsNull(saved[deletedId]);
            Assert.IsTrue(Array.Exists(saved.Items, item => item.Remark == "new task" && item.Id > 0));
            // A row with a null ID and null hours is still saved, with a positive id and 0 hours.
            Assert.IsTrue(Array.Exists(saved.Items, item => item.Remark == "no id or hours" && item.Id > 0 && item.SpendHours == 0));
        }

        [Test]
        public void GetDataByProjectAndByDate()
        {
            ServiceFacade facade = new ServiceFacade();
            DataTable t = facade.getAllData();
            addRow(t, "planned that day", "测试", MasterCode.STATUS_PLANED, new DateTime(2031, 5, 6, 9, 0, 0));
            addRow(t, "new that day", "测试", MasterCode.STATUS_NEW, new DateTime(2031, 5, 6, 10, 0, 0));
            addRow(t, "planned next day", "其他", MasterCode.STATUS_PLANED, new DateTime(2031, 5, 7, 9, 0, 0));
            facade.saveData(t);

            Assert.AreEqual(2, facade.getDataByProject("测试").Rows.Count);
            DataTable day = facade.getDataByDate(2031, 5, 6);
            // The date filter returns only the planned row of that day; the New row of the same
            // day and the planned row of the next day are left out.
            Assert.AreEqual(1, day.Rows.Count);
            Assert.AreEqual("planned that day", day.Rows[0]["Remark"]);
        }

        [Test]
        public void DeleteDataRemovesOnlyAKnownId()
        {
            ServiceFacade facade = new ServiceFacade();
            int count = facade.getAllData().Rows.Count;
            // An id that is not in the data, such as -5, changes nothing.
            facade.deleteData(-5);
            Assert.AreEqual(count, facade.getAllData().Rows.Count);

            facade.deleteData((int)facade.getAllData().Rows[0]["ID"]);
            Assert.AreEqual(count - 1, facade.getAllData().Rows.Count);
        }

        [Test]
        public void PastOverTimeSetsTheOverTimeStatus()
        {
            ToDoItem item = new ToDoItem("late");
            item.OverTime = DateTime.Now.AddDays(3);
            Assert.AreEqual(MasterCode.STATUS_NEW, item.Status);
            // A past OverTime switches the status from New to OverTime, while a time three days
            // ahead leaves it New.
            item.OverTime = new DateTime(2005, 1, 1);
            Assert.AreEqual(MasterCode.STATUS_OVERTIME, item.Status);
        }

        private class TestCards : ucNodesPainter
        {
            /// <summary>
            /// ClickAt and PaintOn call the protected handlers directly, so these steps need no
            /// window.
            /// </summary>
            public void ClickAt(int x, int y) { OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, x, y, 0)); }
            public void PaintOn(Graphics g) { OnPaint(new PaintEventArgs(g, ClientRectangle)); }
        }

        [Test]
        public void CardsAreLaidOutPerRowAndAClickSelectsOne()
        {
            ToDoItem[] items = new ToDoItem[5];
            for (int i = 0; i < items.Length; i++)
                items[i] = new ToDoItem("task " + i);
            DataView view = new ToDoList().getData(items).DefaultView;
            TestCards cards = new TestCards();
            cards.NodeWidth = 100;
            cards.NodeHeight = 60;
            cards.init();
            // A width of 304 pixels fits three 100-pixel cards per row, so the five cards take two
            // rows.
            cards.Size = new Size(304, 200);
            cards.setDataSource(view);
            cards.makeRectangleMap();

            Assert.AreEqual(3, cards.HorizontalNum);
            Assert.AreEqual(view[0].Row, cards.CurRowView.Row);
            // The point (150, 70) lies in the second column of the second row, which is the card
            // of index 3 + 1 = 4.
            cards.ClickAt(150, 70);
            Assert.AreEqual(view[4].Row, cards.CurRowView.Row);
            // The point (250, 70) would be index 5, past the last card, so the selection stays at
            // 4.
            cards.ClickAt(250, 70);
            Assert.AreEqual(view[4].Row, cards.CurRowView.Row);

            // A New card's text area fades to the New status colour of sys_cfg.xml.
            using (Bitmap bmp = new Bitmap(304, 200))
            {
                cards.PaintOn(Graphics.FromImage(bmp));
                Color c = bmp.GetPixel(50, 53);
                // The check accepts a range of colours rather than one value, because the area is
                // a gradient.
                Assert.IsTrue(c.R > 200 && c.G > 200 && c.B < 120, c.ToString());
            }

            // A new view gets its cards without a resize, and a click on a scrolled panel hits the
            // card drawn under it.
            DataView two = new ToDoList().getData(new ToDoItem[] { new ToDoItem("a"), new ToDoItem("b") }).DefaultView;
            cards.setDataSource(two);
            // With two cards, the point (150, 10) is the second card of the first row.
            cards.ClickAt(150, 10);
            Assert.AreEqual(two[1].Row, cards.CurRowView.Row);
            cards.setDataSource(view);
            using (Form form = new Form())
            {
                form.ClientSize = new Size(304, 100);
                form.Controls.Add(cards);
                form.Show();
                cards.AutoScrollPosition = new Point(0, 70);
                // AutoScrollPosition reads back negated, as Windows Forms reports it.
                Assert.AreEqual(-70, cards.AutoScrollPosition.Y);
                // Scrolled by 70, the point (50, 10) sits at 80 in the content: first column,
                // second row, index 3.
                cards.ClickAt(50, 10);
                Assert.AreEqual(view[3].Row, cards.CurRowView.Row);
                using (Bitmap bmp = new Bitmap(304, 100))
                {
                    // The second row, drawn at the top, has no third card.
                    cards.PaintOn(Graphics.FromImage(bmp));
                    // A new Bitmap starts with every pixel 0, so a zero here means nothing was
                    // painted.
                    Assert.AreEqual(0, bmp.GetPixel(250, 53).ToArgb());
                }
            }
        }

        [Test]
        public void DrawPiesFillsOneSlicePerValue()
        {
            using (Bitmap bmp = new Bitmap(200, 200))
            {
                // The values 1 and 3 make slices of a quarter and three quarters, coloured in
                // order from Const.Colors; each of the two pixels lies inside one slice.
                new Painter().DrawPies(Graphics.FromImage(bmp), new Rectangle(0, 0, 200, 200), new float[] { 1, 3 }, new string[] { "a", "b" });
                Assert.AreEqual(Const.Colors[0].ToArgb(), bmp.GetPixel(150, 45).ToArgb());
                Assert.AreEqual(Const.Colors[1].ToArgb(), bmp.GetPixel(60, 170).ToArgb());
            }
        }

        [Test]
        public void ValuesHandleScalesAValueIntoEitherRange()
        {
            ValuesHandle vh = new ValuesHandle(new float[] { 0, 10 });
            // 5 lies halfway between 0 and 10, so it maps to 50 whether the target range runs up
            // or down.
            Assert.AreEqual(50, vh.getCoordinate(5, 100, 0));
            Assert.AreEqual(50, vh.getCoordinate(5, 0, 100));
            // When the values have no spread, the result is the range's first bound, 20.
            Assert.AreEqual(20, new ValuesHandle(new float[] { 3, 3 }).getCoordinate(3, 20, 80));
        }

        private class RecordingForm : IMainForm
        {
            /// <summary>
            /// Every callback appends a tagged entry to Calls, so one string shows the order of the
            /// host calls.
            /// </summary>
            public string Calls = "";
            public System.Collections.Hashtable Cookies = new System.Collections.Hashtable();
            public void showNotify(string title, string msg) { Calls += "notify:" + title + msg + ";"; }
            public void showStatus(string msg) { Calls += "status:" + msg + ";"; }
            public void showHelp(string help) { Calls += "help:" + help + ";"; }
            public string CurUserID { get { return "u1"; } }
            public Privilege getPrivilegeByUser(string uid, string cmdName) { Calls += "privilege:" + uid + cmdName + ";"; return Privilege.Print; }
            public void addCookie(string name, object obj) { Cookies[name] = obj; }
            public object getCookie(string name) { return Cookies[name]; }
        }

        /// <summary>
        /// FindPlugin looks in Application.StartupPath, which is the test host's folder here, so
        /// the plug-in checks run in Tests.exe started from the output folder, like a host program.
        /// </summary>
        [Test]
        public void PluginServiceLoadsHostsAndClosesPlugins()
        {
            // The ready text is printed only after every check in Main has passed, so a failed
            // assertion there makes this constructor's wait, and the test, fail.
            using (RunningProgram host = new RunningProgram("Tests.exe", "", "plug-in checks passed"))
            {
            }
        }

        [STAThread]
        public static int Main(string[] args)
        {
            // Any argument runs the socket check and no argument runs the plug-in checks; both end
            // with the line the waiting test looks for.
            if (args.Length > 0)
                UtilityTests.closeSocketServerWithAClient();
            else
                checkPluginService();
            Console.WriteLine((args.Length > 0 ? "socket" : "plug-in") + " checks passed");
            return 0;
        }

        private static void checkPluginService()
        {
            // Dlls without the class, which the search passes over in whatever order they are listed.
            string[] others = { "Other1.dll", "Other2.dll", "Other3.dll", "Other4.dll" };
            // Each copy of DORTATORUIP.dll lands in Plugins/, so the search must read past dlls
            // that lack the class.
            foreach (string other in others)
                File.Copy(Path.Combine(Application.StartupPath, "DORTATORUIP.dll"), Path.Combine(Application.StartupPath, "Plugins", other), true);
            try
            {
                checkPluginServiceAmongOtherDlls();
            }
            finally
            {
                // The copies are deleted in finally, so a failed check leaves no extra dlls in
                // Plugins/.
                foreach (string other in others)
                    File.Delete(Path.Combine(Application.StartupPath, "Plugins", other));
            }
        }

        private static void checkPluginServiceAmongOtherDlls()
        {
            PluginService service = new PluginService();
            // Before MainForm is set, asking for a privilege throws NullReferenceException.
            Assert.Throws<NullReferenceException>(() => service.CurUserPrivilege("cmd"));
            RecordingForm form = new RecordingForm();
            service.MainForm = form;

            IPlugin plugin = service.FindPlugin("TimeMgr.Plugin.ToDoCardsPlugin");
            Assert.AreSame(service, plugin.Host);
            Assert.IsInstanceOf<PluginBaseUI>(plugin.MainInterface);
            // A second FindPlugin returns the same instance, and the list also finds it by its
            // RequimentNo.
            Assert.AreSame(plugin, service.FindPlugin("TimeMgr.Plugin.ToDoCardsPlugin"));
            Assert.AreSame(plugin, service.AvailablePlugins.FindByRequimentNo("TM-001"));
            Assert.IsNull(service.AvailablePlugins.Find("No.Such.Plugin"));
            // For an unknown type name, Find returns null while FindPlugin throws.
            Assert.Throws<Exception>(() => service.FindPlugin("No.Such.Plugin"));

            Assert.AreEqual("u1", service.CurUserID);
            Assert.AreEqual(Privilege.Print, service.CurUserPrivilege("cmd"));
            service.addCookie("k", 5);
            Assert.AreEqual(5, service.getCookie("k"));
            service.showNotify("t", "m");
            service.showHelp("h");
            // The status entry comes from the plug-in's Initialize, the privilege entry joins
            // CurUserID u1 with the command name, and the cookies add no entry.
            Assert.AreEqual("status:To-do cards loaded;privilege:u1cmd;notify:tm;help:h;", form.Calls);

            service.ClosePlugins();
            // ClosePlugins empties the list, and the plug-in's interface ends up disposed, as its
            // Dispose does.
            Assert.AreEqual(0, service.AvailablePlugins.Count);
            Assert.IsTrue(plugin.MainInterface.IsDisposed);
        }
    }
}
