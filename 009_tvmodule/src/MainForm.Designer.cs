namespace tv_module
{
    partial class MainForm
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.TimerCleanStatistic = new System.Windows.Forms.Timer(this.components);
            this.tableLayoutPanelForm = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.StaisticBtn = new tv_module.CustomControls.ButtonCustom();
            this.IncidentsBtn = new tv_module.CustomControls.ButtonCustom();
            this.labelTitle = new System.Windows.Forms.Label();
            this.tableLayoutPanelForm.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanelForm
            // 
            resources.ApplyResources(this.tableLayoutPanelForm, "tableLayoutPanelForm");
            this.tableLayoutPanelForm.Controls.Add(this.tableLayoutPanel2, 0, 1);
            this.tableLayoutPanelForm.Controls.Add(this.labelTitle, 0, 0);
            this.tableLayoutPanelForm.Name = "tableLayoutPanelForm";
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.StaisticBtn, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.IncidentsBtn, 1, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // StaisticBtn
            // 
            resources.ApplyResources(this.StaisticBtn, "StaisticBtn");
            this.StaisticBtn.Name = "StaisticBtn";
            this.StaisticBtn.UseVisualStyleBackColor = true;
            this.StaisticBtn.Click += new System.EventHandler(this.StaisticBtn_Click);
            // 
            // IncidentsBtn
            // 
            resources.ApplyResources(this.IncidentsBtn, "IncidentsBtn");
            this.IncidentsBtn.Name = "IncidentsBtn";
            this.IncidentsBtn.UseVisualStyleBackColor = true;
            this.IncidentsBtn.Click += new System.EventHandler(this.IncidentsBtn_Click);
            // 
            // labelTitle
            // 
            resources.ApplyResources(this.labelTitle, "labelTitle");
            this.labelTitle.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.labelTitle.ForeColor = Colors.Font;
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.MouseDown += new System.Windows.Forms.MouseEventHandler(this.MoveForm);
            // 
            // MainForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.tableLayoutPanelForm);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MainForm";
            this.ShowIcon = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.MainForm_Paint);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.MoveForm);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MainForm_FormClosed);
            this.tableLayoutPanelForm.ResumeLayout(false);
            this.tableLayoutPanelForm.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Timer TimerCleanStatistic;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelForm;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private tv_module.CustomControls.ButtonCustom StaisticBtn;
        private tv_module.CustomControls.ButtonCustom IncidentsBtn;
        private System.Windows.Forms.Label labelTitle;
    }
}
