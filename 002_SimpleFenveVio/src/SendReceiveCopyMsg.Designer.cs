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
            this.keepOffScreen = new System.Windows.Forms.Timer(this.components);
            this.hideAfterLoad = new System.Windows.Forms.Timer(this.components);
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // keepOffScreen
            // 
            this.keepOffScreen.Enabled = true;
            this.keepOffScreen.Interval = 900000;
            this.keepOffScreen.Tick += new System.EventHandler(this.KeepOffScreen_Tick);
            // 
            // hideAfterLoad
            // 
            this.hideAfterLoad.Interval = 500;
            this.hideAfterLoad.Tick += new System.EventHandler(this.HideAfterLoad_Tick);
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

        private System.Windows.Forms.Timer keepOffScreen;
        private System.Windows.Forms.Timer hideAfterLoad;
        private System.Windows.Forms.Timer timer1;
    }
}
