namespace VehiclePlateSearch.Details
{
  partial class ImageViewForm
  {
    private System.ComponentModel.IContainer components = null;

    protected override void Dispose( bool disposing )
    {
      if( disposing && ( components != null ) )
      {
        components.Dispose();
      }
      base.Dispose( disposing );
    }

    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( ImageViewForm ) );
      this.splitContainer1 = new System.Windows.Forms.SplitContainer();
      this.vehicleViewer1 = new VehicleTracerCommon.GUI.VehicleViewer();
      this.btnSave = new System.Windows.Forms.Button();
      this.ImgInfoPG = new System.Windows.Forms.PropertyGrid();
      this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
      this.splitContainer1.Panel1.SuspendLayout();
      this.splitContainer1.Panel2.SuspendLayout();
      this.splitContainer1.SuspendLayout();
      this.SuspendLayout();
      // 
      // splitContainer1
      // 
      resources.ApplyResources( this.splitContainer1, "splitContainer1" );
      this.splitContainer1.Name = "splitContainer1";
      // 
      // splitContainer1.Panel1
      // 
      this.splitContainer1.Panel1.Controls.Add( this.vehicleViewer1 );
      // 
      // splitContainer1.Panel2
      // 
      this.splitContainer1.Panel2.Controls.Add( this.btnSave );
      this.splitContainer1.Panel2.Controls.Add( this.ImgInfoPG );
      // 
      // vehicleViewer1
      // 
      this.vehicleViewer1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      resources.ApplyResources( this.vehicleViewer1, "vehicleViewer1" );
      this.vehicleViewer1.Message = null;
      this.vehicleViewer1.Name = "vehicleViewer1";
      this.vehicleViewer1.RectanglePlate = new System.Drawing.Rectangle( 0, 0, 0, 0 );
      this.vehicleViewer1.ShowRectangle = false;
      // 
      // btnSave
      // 
      resources.ApplyResources( this.btnSave, "btnSave" );
      this.btnSave.Name = "btnSave";
      this.btnSave.UseVisualStyleBackColor = true;
      this.btnSave.Click += new System.EventHandler( this.btnSave_Click );
      // 
      // ImgInfoPG
      // 
      resources.ApplyResources( this.ImgInfoPG, "ImgInfoPG" );
      this.ImgInfoPG.Name = "ImgInfoPG";
      this.ImgInfoPG.PropertySort = System.Windows.Forms.PropertySort.NoSort;
      // 
      // saveFileDialog
      // 
      resources.ApplyResources( this.saveFileDialog, "saveFileDialog" );
      // 
      // ImageViewForm
      // 
      resources.ApplyResources( this, "$this" );
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add( this.splitContainer1 );
      this.KeyPreview = true;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "ImageViewForm";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.KeyDown += new System.Windows.Forms.KeyEventHandler( this.ImageViewForm_KeyDown );
      this.splitContainer1.Panel1.ResumeLayout( false );
      this.splitContainer1.Panel2.ResumeLayout( false );
      this.splitContainer1.ResumeLayout( false );
      this.ResumeLayout( false );
    }

    public VehicleTracerCommon.GUI.VehicleViewer vehicleViewer1;
    private System.Windows.Forms.SplitContainer splitContainer1;
    public System.Windows.Forms.PropertyGrid ImgInfoPG;
    private System.Windows.Forms.Button btnSave;
    private System.Windows.Forms.SaveFileDialog saveFileDialog;
  }
}
