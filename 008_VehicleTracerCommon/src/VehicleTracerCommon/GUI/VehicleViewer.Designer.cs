namespace VehicleTracerCommon.GUI
{
  partial class VehicleViewer
  {
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.DataGridView dataGridView1;
    private System.Windows.Forms.DataGridViewTextBoxColumn Param;
    private System.Windows.Forms.DataGridViewTextBoxColumn Value;
    private VehicleImageViewer vehicleImageViewer;
    private System.Windows.Forms.SplitContainer splitContainer1;

    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VehicleViewer));
      System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
      this.splitContainer1 = new System.Windows.Forms.SplitContainer();
      this.vehicleImageViewer = new VehicleImageViewer();
      this.dataGridView1 = new System.Windows.Forms.DataGridView();
      this.Param = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.Value = new System.Windows.Forms.DataGridViewTextBoxColumn();
      ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
      this.splitContainer1.Panel1.SuspendLayout();
      this.splitContainer1.Panel2.SuspendLayout();
      this.splitContainer1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
      this.SuspendLayout();
      // 
      // splitContainer1
      // 
      resources.ApplyResources(this.splitContainer1, "splitContainer1");
      this.splitContainer1.Name = "splitContainer1";
      // 
      // splitContainer1.Panel1
      // 
      resources.ApplyResources(this.splitContainer1.Panel1, "splitContainer1.Panel1");
      this.splitContainer1.Panel1.Controls.Add(this.vehicleImageViewer);
      // 
      // splitContainer1.Panel2
      // 
      resources.ApplyResources(this.splitContainer1.Panel2, "splitContainer1.Panel2");
      this.splitContainer1.Panel2.Controls.Add(this.dataGridView1);
      // 
      // vehicleImageViewer
      // 
      resources.ApplyResources(this.vehicleImageViewer, "vehicleImageViewer");
      this.vehicleImageViewer.AlfaBlendAlarm = false;
      this.vehicleImageViewer.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.vehicleImageViewer.Description = "";
      this.vehicleImageViewer.HeaderText = "";
      this.vehicleImageViewer.Message = null;
      this.vehicleImageViewer.MessageSource = null;
      this.vehicleImageViewer.Name = "vehicleImageViewer";
      this.vehicleImageViewer.RectanglePlate = new System.Drawing.Rectangle(0, 0, 0, 0);
      this.vehicleImageViewer.ShowRectangle = false;
      this.vehicleImageViewer.SpeedInDescription = false;
      this.vehicleImageViewer.OnChangeSize += new VehicleImageViewer.OnChangeSizeEvent(this.OnChangeSize);
      // 
      // dataGridView1
      // 
      resources.ApplyResources(this.dataGridView1, "dataGridView1");
      this.dataGridView1.AllowUserToAddRows = false;
      this.dataGridView1.AllowUserToDeleteRows = false;
      this.dataGridView1.AllowUserToResizeColumns = false;
      this.dataGridView1.AllowUserToResizeRows = false;
      this.dataGridView1.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
      this.dataGridView1.BackgroundColor = System.Drawing.SystemColors.Window;
      this.dataGridView1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
      this.dataGridView1.ColumnHeadersVisible = false;
      this.dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Param,
            this.Value});
      dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
      dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Window;
      dataGridViewCellStyle1.Font = new System.Drawing.Font("Times New Roman", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
      dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
      dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
      dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
      dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
      this.dataGridView1.DefaultCellStyle = dataGridViewCellStyle1;
      this.dataGridView1.EnableHeadersVisualStyles = false;
      this.dataGridView1.MultiSelect = false;
      this.dataGridView1.Name = "dataGridView1";
      this.dataGridView1.ReadOnly = true;
      this.dataGridView1.RowHeadersVisible = false;
      this.dataGridView1.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
      this.dataGridView1.RowTemplate.DefaultCellStyle.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
      this.dataGridView1.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
      this.dataGridView1.DoubleClick += new System.EventHandler(this.VehicleViewer_DoubleClick);
      // 
      // Param
      // 
      resources.ApplyResources(this.Param, "Param");
      this.Param.Name = "Param";
      this.Param.ReadOnly = true;
      this.Param.Resizable = System.Windows.Forms.DataGridViewTriState.False;
      this.Param.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
      // 
      // Value
      // 
      resources.ApplyResources(this.Value, "Value");
      this.Value.Name = "Value";
      this.Value.ReadOnly = true;
      this.Value.Resizable = System.Windows.Forms.DataGridViewTriState.False;
      this.Value.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
      // 
      // VehicleViewer
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.Controls.Add(this.splitContainer1);
      this.Name = "VehicleViewer";
      this.splitContainer1.Panel1.ResumeLayout(false);
      this.splitContainer1.Panel2.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
      this.splitContainer1.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
      this.ResumeLayout(false);
    }
  }
}
