namespace VehicleTracer.GUI
{
  internal partial class FiltersForm
  {
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.filterControlStr1 = new FilterControlStr { FieldName = "Plate", Title = "Plate", Location = new System.Drawing.Point(8, 8), Size = new System.Drawing.Size(300, 52) };
      this.filterControlStr2 = new FilterControlStr { FieldName = "Country", Title = "Country", Location = new System.Drawing.Point(8, 64), Size = new System.Drawing.Size(300, 52) };
      this.filterControlInt1 = new FilterControlInt { FieldName = "Speed", Title = "Speed", Location = new System.Drawing.Point(8, 120), Size = new System.Drawing.Size(300, 52) };
      this.filterControlInt2 = new FilterControlInt { FieldName = "SpeedExceeding", Title = "Speed exceeding", Location = new System.Drawing.Point(8, 176), Size = new System.Drawing.Size(300, 52) };
      this.filterControlEnum1 = new FilterControlEnum { Title = "Alarm", Location = new System.Drawing.Point(316, 8), Size = new System.Drawing.Size(300, 52) };
      this.filterControlEnum2 = new FilterControlEnum { Title = "Direction", Location = new System.Drawing.Point(316, 64), Size = new System.Drawing.Size(300, 52) };
      this.filterControlCheck1 = new FilterControlCheck { Location = new System.Drawing.Point(316, 120), Size = new System.Drawing.Size(300, 108) };
      this.filterControlInt1.AvailableFilters = this.filterControlInt2.AvailableFilters = new[] {
        VehicleTracerCommon.Interfaces.FilterOperation.BETWEEN, VehicleTracerCommon.Interfaces.FilterOperation.EQUAL,
        VehicleTracerCommon.Interfaces.FilterOperation.LESS, VehicleTracerCommon.Interfaces.FilterOperation.MORE };
      this.filterControlStr1.AvailableFilters = this.filterControlStr2.AvailableFilters = new[] {
        VehicleTracerCommon.Interfaces.FilterOperation.CONTAINS, VehicleTracerCommon.Interfaces.FilterOperation.EQUAL,
        VehicleTracerCommon.Interfaces.FilterOperation.ENDSWITH };
      this.button1 = new System.Windows.Forms.Button { Text = "OK", Location = new System.Drawing.Point(460, 236) };
      this.btnReset = new System.Windows.Forms.Button { Text = "Reset", Location = new System.Drawing.Point(540, 236) };
      this.button1.Click += new System.EventHandler(this.button1_Click);
      this.btnReset.Click += new System.EventHandler(this.btnReset_Click);
      this.SuspendLayout();
      this.Controls.AddRange(new System.Windows.Forms.Control[] {
        this.filterControlStr1, this.filterControlStr2, this.filterControlInt1, this.filterControlInt2,
        this.filterControlEnum1, this.filterControlEnum2, this.filterControlCheck1, this.button1, this.btnReset });
      this.ClientSize = new System.Drawing.Size(624, 268);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.KeyPreview = true;
      this.Name = "FiltersForm";
      this.Text = "Filters";
      this.Load += new System.EventHandler(this.FiltersForm_Load);
      this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FiltersForm_KeyDown);
      this.ResumeLayout(false);
    }
  }
}
