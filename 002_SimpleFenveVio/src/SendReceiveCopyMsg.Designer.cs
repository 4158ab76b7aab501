namespace SimpleFenveVio
{
    partial class SendReceiveCopyMsg
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.updatecloudToken = new System.Windows.Forms.Timer(this.components);
            this.thihide = new System.Windows.Forms.Timer(this.components);
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // updatecloudToken
            // 
            this.updatecloudToken.Enabled = true;
            this.updatecloudToken.Interval = 900000;
            this.updatecloudToken.Tick += new System.EventHandler(this.UpdatecloudToken_Tick);
            // 
            // thihide
            // 
            this.thihide.Interval = 500;
            this.thihide.Tick += new System.EventHandler(this.Thihide_Tick);
            // 
            // SendReceiveCopyMsg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(269, 190);
            this.Name = "SendReceiveCopyMsg";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "SimpleBoardSendReceiveCopyMsg";
            this.Load += new System.EventHandler(this.SendReceiveCopyMsg_Load);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Timer updatecloudToken;
        private System.Windows.Forms.Timer thihide;
        private System.Windows.Forms.Timer timer1;
    }
}
