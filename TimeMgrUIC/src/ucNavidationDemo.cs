/*
 * Navigation bar that turns button clicks into Notify events carrying a ParametersHelper with an
 * ActionName, for a host to act on. The four move buttons share Move_Click, which derives the
 * action from the button's Name; Add New, Edit and Find send AddNew, Update and Find, and Find
 * adds the text box contents as Condition. enableButtons shows these buttons only in Browse
 * status, and the data source methods do nothing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using DORTATOR.Utility;

/*
 * Notify action:
 * GoFirst,GoLast,GoNext,GoPrv,AddNew,Update,Find
 * 
 * Argument:
 * Condition (Find)
 */
namespace TimeMgr.UIC
{
	/// <summary>
	/// Summary description for ucNavidationDemo.
	/// </summary>
	public class ucNavidationDemo : System.Windows.Forms.UserControl,IPart
	{
		#region 成员变量
        private Button btnGoFirst;
        private Button btnGoLast;
        private Button btnAddNew;
        private Button btnEdit;
        private TextBox textBox1;
        private Button btnFind;
        public event execute Notify;
        private Button btnGoPrv;
        private Button btnGoNext;
		private System.ComponentModel.Container components = null;
		#endregion

		#region 构造函数
		public ucNavidationDemo()
		{
			InitializeComponent();
			this.Dock=DockStyle.Fill;
		}

        public void enableButtons(DataSourceStatus status)
        {
            // Outside Browse all seven buttons are hidden, leaving only the condition box visible.
            bool enableNav = status == DataSourceStatus.Browse;
            this.btnGoFirst.Visible = enableNav;
            this.btnGoPrv.Visible = enableNav;
            this.btnGoNext.Visible = enableNav;
            this.btnGoLast.Visible = enableNav;
            this.btnAddNew.Visible = enableNav;
            this.btnEdit.Visible = enableNav;
            this.btnFind.Visible = enableNav;            
        }
		#endregion

        #region Component Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion


        #region 

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnGoFirst = new System.Windows.Forms.Button();
            this.btnGoLast = new System.Windows.Forms.Button();
            this.btnAddNew = new System.Windows.Forms.Button();
            this.btnEdit = new System.Windows.Forms.Button();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.btnFind = new System.Windows.Forms.Button();
            this.btnGoPrv = new System.Windows.Forms.Button();
            this.btnGoNext = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // btnGoFirst
            // 
            this.btnGoFirst.Location = new System.Drawing.Point(8, 40);
            this.btnGoFirst.Name = "btnGoFirst";
            this.btnGoFirst.Size = new System.Drawing.Size(32, 23);
            this.btnGoFirst.TabIndex = 0;
            this.btnGoFirst.Text = "|<";
            this.btnGoFirst.Click += new System.EventHandler(this.Move_Click);
            // 
            // btnGoLast
            // 
            this.btnGoLast.Location = new System.Drawing.Point(128, 40);
            this.btnGoLast.Name = "btnGoLast";
            this.btnGoLast.Size = new System.Drawing.Size(32, 23);
            this.btnGoLast.TabIndex = 1;
            this.btnGoLast.Text = ">|";
            this.btnGoLast.Click += new System.EventHandler(this.Move_Click);
            // 
            // btnAddNew
            // 
            this.btnAddNew.Location = new System.Drawing.Point(224, 40);
            this.btnAddNew.Name = "btnAddNew";
            this.btnAddNew.Size = new System.Drawing.Size(64, 23);
            this.btnAddNew.TabIndex = 2;
            this.btnAddNew.Text = "Add New";
            this.btnAddNew.Click += new System.EventHandler(this.btnAddNew_Click);
            // 
            // btnEdit
            // 
            this.btnEdit.Location = new System.Drawing.Point(304, 40);
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.Size = new System.Drawing.Size(64, 23);
            this.btnEdit.TabIndex = 5;
            this.btnEdit.Text = "Edit";
            this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
            // 
            // textBox1
            // 
            this.textBox1.Location = new System.Drawing.Point(8, 8);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(280, 21);
            this.textBox1.TabIndex = 6;
            this.textBox1.Text = "Code LIKE \'01*\'";
            // 
            // btnFind
            // 
            this.btnFind.Location = new System.Drawing.Point(304, 8);
            this.btnFind.Name = "btnFind";
            this.btnFind.Size = new System.Drawing.Size(64, 23);
            this.btnFind.TabIndex = 7;
            this.btnFind.Text = "Find";
            this.btnFind.Click += new System.EventHandler(this.btnFind_Click);
            // 
            // btnGoPrv
            // 
            this.btnGoPrv.Location = new System.Drawing.Point(40, 40);
            this.btnGoPrv.Name = "btnGoPrv";
            this.btnGoPrv.Size = new System.Drawing.Size(32, 23);
            this.btnGoPrv.TabIndex = 8;
            this.btnGoPrv.Text = "<<";
            this.btnGoPrv.Click += new System.EventHandler(this.Move_Click);
            // 
            // btnGoNext
            // 
            this.btnGoNext.Location = new System.Drawing.Point(96, 40);
            this.btnGoNext.Name = "btnGoNext";
            this.btnGoNext.Size = new System.Drawing.Size(32, 23);
            this.btnGoNext.TabIndex = 9;
            this.btnGoNext.Text = ">>";
            this.btnGoNext.Click += new System.EventHandler(this.Move_Click);
            // 
            // ucNavidationDemo
            // 
            this.Controls.Add(this.btnGoNext);
            this.Controls.Add(this.btnGoPrv);
            this.Controls.Add(this.btnFind);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.btnEdit);
            this.Controls.Add(this.btnAddNew);
            this.Controls.Add(this.btnGoLast);
            this.Controls.Add(this.btnGoFirst);
            this.Name = "ucNavidationDemo";
            this.Size = new System.Drawing.Size(400, 72);
            this.ResumeLayout(false);

        }
		#endregion

        private void btnEdit_Click(object sender, EventArgs e)
        {
            if(null!=Notify)
            {
                ParametersHelper paras = new ParametersHelper();
                // The Edit button is reported as Update.
                paras.addParameter(new Parameter("ActionName","Update"));
                Notify(paras);
            }
        }

        private void Move_Click(object sender, EventArgs e)
        {
            if (null != Notify)
            {
                ParametersHelper paras = new ParametersHelper();
                // sender is the clicked button, since only the four move buttons are wired to this
                // handler.
                string btnName = (sender as Control).Name;
                // Drops the three-letter btn prefix: btnGoFirst gives GoFirst, btnGoPrv gives
                // GoPrv, so renaming a move button changes the action it sends, and every button
                // wired here needs a name of at least three characters.
                paras.addParameter(new Parameter("ActionName", btnName.Substring(3,btnName.Length-3)));
                Notify(paras);	
            }
        }

        private void btnAddNew_Click(object sender, EventArgs e)
        {
            if(null!=Notify)
            {
                ParametersHelper paras = new ParametersHelper();
                paras.addParameter(new Parameter("ActionName","AddNew"));
                Notify(paras);
            }
        }

        private void btnFind_Click(object sender, EventArgs e)
        {
            if (null != Notify)
            {
                ParametersHelper paras = new ParametersHelper();
                paras.addParameter(new Parameter("ActionName", "Find"));
                // The condition is passed as typed, with no check, so an empty box sends an empty
                // Condition.
                paras.addParameter(new Parameter("Condition", this.textBox1.Text));
                Notify(paras);
            }
        }

        #region IPart 成员

        /// <summary>
        /// Both overloads are empty: this bar ignores the data it is given.
        /// </summary>
        public void setDataSource(DataView aDataSource)
        {
            
        }

        public void setDataSource(DataRowView aDataSource)
        {
            
        }

        #endregion
    }
}
