/*
 * Edit panel that shows the Code and Remark fields of one DataRowView in two text boxes.
 * setDataSource swaps the row by removing the old bindings before binding the new one, and a null
 * row leaves the boxes unbound. The boxes and OK button are enabled only outside Browse status,
 * and OK raises Notify with ActionName Edited.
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
	/// Summary description for ucInputDemo.
	/// </summary>
	public class ucInputDemo : System.Windows.Forms.UserControl,IPart
	{
		
		private DataRowView _drv;
        private TextBox txtCode;
        private Button btnOK;
        private TextBox txtRemark;
        public event execute Notify;
	    
		private System.ComponentModel.Container components = null;

		public ucInputDemo()
		{
			InitializeComponent();
			this.Dock=DockStyle.Fill;
            // Starts in Browse status, so the boxes and button stay disabled until the host calls
            // enableButtons with another status.
            enableButtons(DataSourceStatus.Browse);
		}

		public void bind()
		{
            Comm.bindText(txtCode, _drv,"Code");
            Comm.bindText(txtRemark, _drv,"Remark");
		}

		public void unbind()
		{
            // Under Mono a Binding taken out of DataBindings still writes its box into its old row on
            // Validating, so the old bindings stop writing before they are cleared.
            foreach (Control tb in new Control[] { txtCode, txtRemark })
                foreach (Binding b in tb.DataBindings)
                    b.DataSourceUpdateMode = DataSourceUpdateMode.Never;
            if (txtCode.DataBindings.Count > 0)
                txtCode.DataBindings.Clear();
            if (txtRemark.DataBindings.Count > 0)
                txtRemark.DataBindings.Clear();
			
		}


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
            this.txtCode = new System.Windows.Forms.TextBox();
            this.txtRemark = new System.Windows.Forms.TextBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // txtCode
            // 
            this.txtCode.Location = new System.Drawing.Point(16, 56);
            this.txtCode.Name = "txtCode";
            this.txtCode.TabIndex = 0;
            this.txtCode.Text = "";
            // 
            // txtRemark
            // 
            this.txtRemark.Location = new System.Drawing.Point(16, 120);
            this.txtRemark.Name = "txtRemark";
            this.txtRemark.TabIndex = 1;
            this.txtRemark.Text = "textBox1";
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(104, 208);
            this.btnOK.Name = "btnOK";
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // ucInputDemo
            // 
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.txtRemark);
            this.Controls.Add(this.txtCode);
            this.Name = "ucInputDemo";
            this.Size = new System.Drawing.Size(208, 256);
            this.ResumeLayout(false);

        }
		#endregion

        #region IPart 成员

        public void setDataSource(DataView aDataSource)
        {
            
        }

        public void setDataSource(DataRowView aDataSource)
        {
            // Old bindings are removed even when the new row is null, so the previous row no
            // longer receives edits.
            unbind();
            _drv=aDataSource;
            if (_drv != null)
                bind();
        }

        public void enableButtons(DataSourceStatus status)
        {
            // Any status other than Browse counts as editing.
            bool editStatus = status != DataSourceStatus.Browse;
            txtCode.Enabled =editStatus;
            txtRemark.Enabled = editStatus;
            btnOK.Enabled = editStatus;
        }
        #endregion

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Nothing is sent when no handler is attached; the event carries only the action name,
            // not the row.
            if(Notify != null)
            {
                ParametersHelper paras = new ParametersHelper();
                paras.addParameter(new Parameter("ActionName", "Edited"));
                Notify(paras);	
            }
        }

	}
}
