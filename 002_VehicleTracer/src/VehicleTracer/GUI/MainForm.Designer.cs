namespace VehicleTracer.GUI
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
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
      this.SuspendLayout();
      // 
      // notifyIcon
      // 
      resources.ApplyResources(this.notifyIcon, "notifyIcon");
      // 
      // MainForm
      // 
      resources.ApplyResources(this, "$this");
      this.Name = "MainForm";
      this.ResumeLayout(false);
      this.PerformLayout();
    }
  }
}
