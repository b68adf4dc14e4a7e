namespace TimeMgr.UIC
{
    partial class ucNodesPainter
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblTag;

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.lblTag = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblTag
            // 
            this.lblTag.Location = new System.Drawing.Point(96, 216);
            this.lblTag.Name = "lblTag";
            this.lblTag.TabIndex = 0;
            this.lblTag.Text = "===THE END===";
            // 
            // ucNodesPainter
            // 
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.Controls.Add(this.lblTag);
            this.Name = "ucNodesPainter";
            this.Size = new System.Drawing.Size(304, 248);
            this.SizeChanged += new System.EventHandler(this.NodeList_SizeChanged);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(NodesPainter_MouseUp);
            this.Paint += new System.Windows.Forms.PaintEventHandler(NodesPainter_Paint);

            this.ResumeLayout(false);

        }

        #endregion

    }
}
