/*
 * Drives the MVC demo form by clicking the buttons on its navigation and input panels, and checks
 * the bound data through the output's CurrencyManager. The tests cover moving between rows,
 * filtering with Find, and the mode switch. In that switch, Add New or Edit hides navigation
 * buttons and unlocks input boxes until OK is clicked.
 */
using System.Windows.Forms;
using MVCDemo;
using NUnit.Framework;

namespace DORTATOR.Tests
{
    /// <summary>
    /// frmMain with its FormMgr, driven through the panels' own buttons.
    /// </summary>
    [TestFixture]
    public class MVCDemoTests
    {
        private frmMain _frm;

        [SetUp]
        public void Open()
        {
            _frm = new frmMain();
            _frm.Show();
            // DoEvents lets the shown form handle its pending messages before the test reads its
            // state; click does the same after each button.
            Application.DoEvents();
        }

        [TearDown]
        public void Close()
        {
            _frm.Close();
        }

        private void click(Control panel, string button)
        {
            ((Button)panel.Controls[button]).PerformClick();
            Application.DoEvents();
        }

        /// <summary>
        /// The output's binding manager gives the row count and the current position that the input
        /// panel's boxes follow.
        /// </summary>
        private CurrencyManager view
        {
            get { return (CurrencyManager)_frm.output.BindingContext[_frm.output.Source]; }
        }

        [Test]
        public void NavigationMovesTheRowShownInTheInputPanel()
        {
            Assert.AreEqual(20, view.Count);
            click(_frm.navidation, "btnGoNext");
            click(_frm.navidation, "btnGoNext");
            Assert.AreEqual(2, view.Position);
            Assert.AreEqual("002", _frm.input.Controls["txtCode"].Text);
            Assert.AreEqual("Remark(2)", _frm.input.Controls["txtRemark"].Text);

            click(_frm.navidation, "btnGoLast");
            Assert.AreEqual("019", _frm.input.Controls["txtCode"].Text);
            // Next on the last row keeps position 19, and Previous on the first row keeps position
            // 0.
            click(_frm.navidation, "btnGoNext");
            Assert.AreEqual(19, view.Position);
            click(_frm.navidation, "btnGoFirst");
            click(_frm.navidation, "btnGoPrv");
            Assert.AreEqual(0, view.Position);
        }

        [Test]
        public void FindFiltersWithTheCondition()
        {
            click(_frm.navidation, "btnFind");
            // Find keeps 10 of the 20 rows, and the first of them has code 010.
            Assert.AreEqual(10, view.Count);
            Assert.AreEqual("010", _frm.output.Source[0]["Code"]);
        }

        [Test]
        public void AddNewAndEditSwitchThePanelsUntilOK()
        {
            // Edit row 003 as a user does: the Remark box loses the focus to OK before the click.
            for (int i = 0; i < 3; i++)
                click(_frm.navidation, "btnGoNext");
            click(_frm.navidation, "btnEdit");
            Control remark = _frm.input.Controls["txtRemark"];
            remark.Focus();
            remark.Text = "Changed";
            // Moving the focus away lets the Remark box write its text into the row before OK is
            // handled, as when a user tabs away.
            _frm.input.Controls["btnOK"].Focus();
            click(_frm.input, "btnOK");
            click(_frm.navidation, "btnGoNext");
            Assert.AreEqual("Changed", _frm.output.Source[3]["Remark"]);
            // Rows 0 to 2 keep their remarks, so the edit changed only row 3.
            for (int i = 0; i < 3; i++)
                Assert.AreEqual("Remark(" + i + ")", _frm.output.Source[i]["Remark"]);

            // Add New appends a 21st row with code ??? and puts the panels into edit mode.
            click(_frm.navidation, "btnAddNew");
            Assert.AreEqual(21, view.Count);
            Assert.AreEqual("???", _frm.input.Controls["txtCode"].Text);
            Assert.IsTrue(_frm.input.Controls["btnOK"].Enabled);
            Assert.IsFalse(_frm.navidation.Controls["btnGoNext"].Visible);

            click(_frm.input, "btnOK");
            Assert.IsFalse(_frm.input.Controls["txtCode"].Enabled);
            Assert.IsTrue(_frm.navidation.Controls["btnGoNext"].Visible);

            click(_frm.navidation, "btnEdit");
            Assert.IsTrue(_frm.input.Controls["txtRemark"].Enabled);
            Assert.IsFalse(_frm.navidation.Controls["btnFind"].Visible);
        }
    }
}
