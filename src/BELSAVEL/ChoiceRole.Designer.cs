namespace BELSAVEL
{
    partial class ChoiceRole
    {
        private System.ComponentModel.IContainer components;
        private CCWin.SkinControl.SkinButton BtnLive;
        private CCWin.SkinControl.SkinButton BtnSeller;

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChoiceRole));
            this.BtnLive = new CCWin.SkinControl.SkinButton();
            this.BtnSeller = new CCWin.SkinControl.SkinButton();
            this.SuspendLayout();
            // 
            // BtnLive
            // 
            this.BtnLive.BackColor = System.Drawing.Color.Transparent;
            this.BtnLive.ControlState = CCWin.SkinClass.ControlState.Normal;
            this.BtnLive.DownBack = null;
            this.BtnLive.Location = new System.Drawing.Point(129, 136);
            this.BtnLive.MouseBack = null;
            this.BtnLive.Name = "BtnLive";
            this.BtnLive.NormlBack = null;
            this.BtnLive.Size = new System.Drawing.Size(171, 38);
            this.BtnLive.TabIndex = 0;
            this.BtnLive.UseVisualStyleBackColor = false;
            this.BtnLive.Click += new System.EventHandler(this.BtnLive_Click);
            // 
            // BtnSeller
            // 
            this.BtnSeller.BackColor = System.Drawing.Color.Transparent;
            this.BtnSeller.ControlState = CCWin.SkinClass.ControlState.Normal;
            this.BtnSeller.DownBack = null;
            this.BtnSeller.Location = new System.Drawing.Point(129, 194);
            this.BtnSeller.MouseBack = null;
            this.BtnSeller.Name = "BtnSeller";
            this.BtnSeller.NormlBack = null;
            this.BtnSeller.Size = new System.Drawing.Size(171, 38);
            this.BtnSeller.TabIndex = 0;
            this.BtnSeller.UseVisualStyleBackColor = false;
            this.BtnSeller.Visible = false;
            this.BtnSeller.Click += new System.EventHandler(this.BtnSeller_Click);
            // 
            // ChoiceRole
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.CaptionBackColorBottom = System.Drawing.Color.Transparent;
            this.CaptionBackColorTop = System.Drawing.Color.Transparent;
            this.ClientSize = new System.Drawing.Size(430, 330);
            this.CloseBoxSize = new System.Drawing.Size(12, 12);
            this.ControlBoxOffset = new System.Drawing.Point(14, 12);
            this.ControlBoxSpace = 20;
            this.Controls.Add(this.BtnSeller);
            this.Controls.Add(this.BtnLive);
            this.DropBack = false;
            this.EffectCaption = CCWin.TitleType.None;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MaxSize = new System.Drawing.Size(12, 12);
            this.MiniSize = new System.Drawing.Size(12, 12);
            this.Name = "ChoiceRole";
            this.Shadow = false;
            this.ShowDrawIcon = false;
            this.ShowIcon = false;
            this.Text = "万商堂直播助手";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
