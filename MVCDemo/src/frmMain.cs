/*
 * Main form with a top group box and left and right panels divided by a splitter. At startup it
 * puts navigation, list and input controls into those containers and then hands itself to FormMgr,
 * which connects the three controls. Main runs the form on an STA thread.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using TimeMgr.UIC;
using DORTATOR.Utility;

namespace MVCDemo
{
	/// <summary>
	/// Form1 的摘要说明。
	/// </summary>
	public class frmMain : System.Windows.Forms.Form
	{
		public ucNavidationDemo navidation;
		private System.Windows.Forms.GroupBox p1;
		private System.Windows.Forms.Panel p2;
		private System.Windows.Forms.Splitter splitter1;
		private System.Windows.Forms.Panel p3;
        public ucOutputDemo output;
        public ucInputDemo input;

        private FormMgr _mgr;

		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;

		public frmMain()
		{
			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();

			navidation = new ucNavidationDemo();
            p1.Controls.Add(navidation);
            output = new ucOutputDemo();
            p2.Controls.Add(output);
            input = new ucInputDemo();
            p3.Controls.Add(input);

            // FormMgr reads navidation, output and input in its constructor, so it must be created
            // after all three controls exist.
            _mgr = new FormMgr(this);
		}

		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows 窗体设计器生成的代码
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
            this.p1 = new System.Windows.Forms.GroupBox();
            this.p2 = new System.Windows.Forms.Panel();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.p3 = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // p1
            // 
            this.p1.Dock = System.Windows.Forms.DockStyle.Top;
            this.p1.Location = new System.Drawing.Point(0, 0);
            this.p1.Name = "p1";
            this.p1.Size = new System.Drawing.Size(608, 104);
            this.p1.TabIndex = 0;
            this.p1.TabStop = false;
            // 
            // p2
            // 
            this.p2.Dock = System.Windows.Forms.DockStyle.Left;
            this.p2.Location = new System.Drawing.Point(0, 104);
            this.p2.Name = "p2";
            this.p2.Size = new System.Drawing.Size(376, 341);
            this.p2.TabIndex = 1;
            // 
            // splitter1
            // 
            this.splitter1.Location = new System.Drawing.Point(376, 104);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(3, 341);
            this.splitter1.TabIndex = 2;
            this.splitter1.TabStop = false;
            // 
            // p3
            // 
            this.p3.Dock = System.Windows.Forms.DockStyle.Right;
            this.p3.Location = new System.Drawing.Point(379, 104);
            this.p3.Name = "p3";
            this.p3.Size = new System.Drawing.Size(229, 341);
            this.p3.TabIndex = 3;
            // 
            // frmMain
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.ClientSize = new System.Drawing.Size(608, 445);
            this.Controls.Add(this.p3);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.p2);
            this.Controls.Add(this.p1);
            this.Name = "Form1";
            this.Text = "Form1";
            this.ResumeLayout(false);

        }
		#endregion

		/// <summary>
		/// 应用程序的主入口点。
		/// </summary>
		[STAThread]
		static void Main() 
		{
			Application.Run(new frmMain());
		}
    }
}
