/*
 * Read-only grid that shows a DataView and reports row changes. setDataSource attaches the view to
 * the grid and subscribes to the CurrentChanged event of its CurrencyManager. Each change raises
 * Notify with ActionName ChangeRowView and the current DataRowView as DataSource, which an edit
 * panel can take as its row.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using DORTATOR.Utility;

namespace TimeMgr.UIC
{
	/// <summary>
	/// Summary description for ucOutputDemo.
	/// 浏览部分
	/// </summary>
	public class ucOutputDemo : System.Windows.Forms.UserControl,IPart
	{
		#region 成员变量
        private DataGrid dataGrid1;
        public event execute Notify;
		private System.ComponentModel.Container components = null;
		#endregion

		#region 构造函数
		public ucOutputDemo()
		{
			InitializeComponent();
			this.Dock=DockStyle.Fill;
		}

		#endregion

		#region Component Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.dataGrid1 = new System.Windows.Forms.DataGrid();
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).BeginInit();
            this.SuspendLayout();
            // 
            // dataGrid1
            // 
            this.dataGrid1.DataMember = "";
            this.dataGrid1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGrid1.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.dataGrid1.Location = new System.Drawing.Point(0, 0);
            this.dataGrid1.Name = "dataGrid1";
            this.dataGrid1.ReadOnly = true;
            this.dataGrid1.Size = new System.Drawing.Size(552, 192);
            this.dataGrid1.TabIndex = 0;
            // 
            // ucOutputDemo
            // 
            this.Controls.Add(this.dataGrid1);
            this.Name = "ucOutputDemo";
            this.Size = new System.Drawing.Size(552, 192);
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).EndInit();
            this.ResumeLayout(false);

        }
		#endregion

        #region IPart 成员

        public CurrencyManager ViewMgr
        {
            get
            {
                // The manager is looked up through this control's BindingContext for the view now
                // in the grid, so it changes whenever the grid's source changes.
                return (CurrencyManager)BindingContext[Source];
            }
        }

        public DataView Source
        {
            get
            {
                // Null when the grid has no source or a source that is not a DataView.
                return dataGrid1.DataSource as DataView;
            }
        }

        public void setDataSource(DataView aDataSource)
        {
            // The handler is removed from the old view's manager before the grid switches views,
            // so a replaced view no longer raises events here.
            if(dataGrid1.DataSource!=null)
                ViewMgr.CurrentChanged -= new EventHandler(ViewMgr_CurrentChanged);
            dataGrid1.DataSource = aDataSource;
            // Subscribing after the switch reaches the manager of the new view.
            ViewMgr.CurrentChanged += new EventHandler(ViewMgr_CurrentChanged);
        }

        public void setDataSource(DataRowView aDataSource)
        {
           
        }

        public void enableButtons(DataSourceStatus status)
        {
            
        }
        #endregion

        private void ViewMgr_CurrentChanged(object sender, EventArgs e)
        {
            // The current row is sent as DataSource; it is null when the view has no current row.
            DataRowView drv=ViewMgr.Position < 0 ? null : ViewMgr.Current as DataRowView;
            if (Notify != null)
            {
                ParametersHelper paras = new ParametersHelper();
                paras.addParameter(new Parameter("ActionName", "ChangeRowView"));
                paras.addParameter(new Parameter("DataSource", drv));
                Notify(paras);
            }
        }

    }
}
