namespace VehiclePlateSearch.Details
{
    partial class EventViewForm
    {
        /// <summary>
        /// Контейнер компонентов формы
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Освободить используемые ресурсы
        /// </summary>
        /// <param name="disposing">Освобождать управляемые ресурсы</param>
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EventViewForm));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.vehicleViewer1 = new VehicleTracerCommon.GUI.VehicleViewer();
            this.button1 = new System.Windows.Forms.Button();
            this.alertDetails1 = new VehicleTracerCommon.GUI.AlertDetails();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // alertDetails1
            // 
            resources.ApplyResources(this.alertDetails1, "alertDetails1");
            this.alertDetails1.Message = null;
            this.alertDetails1.Name = "alertDetails1";
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.Panel2.Controls.Add(this.button1);
            this.splitContainer1.Panel2.Controls.Add(this.alertDetails1);
            this.splitContainer1.Panel1.Controls.Add(this.vehicleViewer1);
            // 
            // vehicleViewer1
            // 
            this.vehicleViewer1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.vehicleViewer1, "vehicleViewer1");
            this.vehicleViewer1.Message = null;
            this.vehicleViewer1.Name = "vehicleViewer1";
            this.vehicleViewer1.RectanglePlate = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.vehicleViewer1.ShowRectangle = false;
            this.vehicleViewer1.OnChangeWidthImageViewer += new VehicleTracerCommon.GUI.VehicleViewer.OnChangeWidthImageViewerEvent(this.OnChangeWidthImageViewer);
            // 
            // button1
            // 
            resources.ApplyResources(this.button1, "button1");
            this.button1.Name = "button1";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // EventViewForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EventViewForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Load += new System.EventHandler(this.EventViewForm_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.EventViewForm_FormClosing);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.EventViewForm_KeyDown);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        public VehicleTracerCommon.GUI.VehicleViewer vehicleViewer1;
        public VehicleTracerCommon.GUI.AlertDetails alertDetails1;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.Button button1;
    }
}
