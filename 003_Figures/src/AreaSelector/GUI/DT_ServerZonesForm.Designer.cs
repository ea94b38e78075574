using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Figures.GUI;

namespace AreaSelector.GUI
{
    partial class DT_ServerZonesForm
    {
        private IContainer components;
        private ComponentResourceManager resources;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(DT_ServerZonesForm));
            this.btnStart = new Button();
            this.btnOk = new Button();
            this.btnCancel = new Button();
            this.tabControl1 = new TabControl();
            this.tabPage1 = new TabPage();
            this.tableLayoutPanel6 = new TableLayoutPanel();
            this.tableLayoutPanel7 = new TableLayoutPanel();
            this.areaVideoControl = new AreaVideoControl();
            this.tableLayoutPanel8 = new TableLayoutPanel();
            this.tableLayoutPanel9 = new TableLayoutPanel();
            this.firstZone = new FigureCell();
            this.secondZone = new FigureCell();
            this.thirdZone = new FigureCell();
            this.fourthZone = new FigureCell();
            this.tabPageRuler = new TabPage();
            this.tableLayoutPanel2 = new TableLayoutPanel();
            this.tableLayoutPanel3 = new TableLayoutPanel();
            this.areaVideoControlRuler = new AreaVideoControl();
            this.tableLayoutPanel4 = new TableLayoutPanel();
            this.btnStartRuler = new Button();
            this.tableLayoutPanel5 = new TableLayoutPanel();
            this.firstZoneRuler = new FigureCell();
            this.secondZoneRuler = new FigureCell();
            this.thirdZoneRuler = new FigureCell();
            this.fourthZoneRuler = new FigureCell();
            this.tabPageSettings = new TabPage();
            this.dataGridView1 = new DataGridView();
            this.ColumnZone = new DataGridViewComboBoxColumn();
            this.ColumnDirection = new DataGridViewComboBoxColumn();
            this.ColumnRuler = new DataGridViewComboBoxColumn();
            this.ColumnWidth = new DataGridViewTextBoxColumn();
            this.ColumnHeight = new DataGridViewTextBoxColumn();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.panel1 = new Panel();
            this.tableLayoutPanelMain = new TableLayoutPanel();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tableLayoutPanel6.SuspendLayout();
            this.tableLayoutPanel7.SuspendLayout();
            this.tableLayoutPanel8.SuspendLayout();
            this.tableLayoutPanel9.SuspendLayout();
            this.tabPageRuler.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.tableLayoutPanel4.SuspendLayout();
            this.tableLayoutPanel5.SuspendLayout();
            this.tabPageSettings.SuspendLayout();
            ((ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.tableLayoutPanelMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnStart
            // 
            resources.ApplyResources(this.btnStart, "btnStart");
            this.btnStart.Name = "btnStart";
            this.btnStart.UseVisualStyleBackColor = true;
            this.btnStart.Click += new System.EventHandler(this.btnStart_Click);
            // 
            // btnOk
            // 
            this.btnOk.DialogResult = DialogResult.OK;
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.Name = "btnOk";
            this.btnOk.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPageRuler);
            this.tabControl1.Controls.Add(this.tabPageSettings);
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.tableLayoutPanel6);
            resources.ApplyResources(this.tabPage1, "tabPage1");
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // tableLayoutPanel6
            // 
            resources.ApplyResources(this.tableLayoutPanel6, "tableLayoutPanel6");
            this.tableLayoutPanel6.Controls.Add(this.tableLayoutPanel7, 0, 0);
            this.tableLayoutPanel6.Controls.Add(this.tableLayoutPanel9, 1, 0);
            this.tableLayoutPanel6.Name = "tableLayoutPanel6";
            // 
            // tableLayoutPanel7
            // 
            resources.ApplyResources(this.tableLayoutPanel7, "tableLayoutPanel7");
            this.tableLayoutPanel7.Controls.Add(this.areaVideoControl, 0, 0);
            this.tableLayoutPanel7.Controls.Add(this.tableLayoutPanel8, 0, 1);
            this.tableLayoutPanel7.Name = "tableLayoutPanel7";
            // 
            // areaVideoControl
            // 
            this.areaVideoControl.CurrentImage = null;
            resources.ApplyResources(this.areaVideoControl, "areaVideoControl");
            this.areaVideoControl.Name = "areaVideoControl";
            // 
            // tableLayoutPanel8
            // 
            resources.ApplyResources(this.tableLayoutPanel8, "tableLayoutPanel8");
            this.tableLayoutPanel8.Controls.Add(this.btnStart, 0, 0);
            this.tableLayoutPanel8.Name = "tableLayoutPanel8";
            // 
            // tableLayoutPanel9
            // 
            resources.ApplyResources(this.tableLayoutPanel9, "tableLayoutPanel9");
            this.tableLayoutPanel9.Controls.Add(this.firstZone, 0, 0);
            this.tableLayoutPanel9.Controls.Add(this.secondZone, 0, 1);
            this.tableLayoutPanel9.Controls.Add(this.thirdZone, 0, 2);
            this.tableLayoutPanel9.Controls.Add(this.fourthZone, 0, 3);
            this.tableLayoutPanel9.Name = "tableLayoutPanel9";
            // 
            // firstZone
            // 
            resources.ApplyResources(this.firstZone, "firstZone");
            this.firstZone.Name = "firstZone";
            // 
            // secondZone
            // 
            resources.ApplyResources(this.secondZone, "secondZone");
            this.secondZone.Name = "secondZone";
            // 
            // thirdZone
            // 
            resources.ApplyResources(this.thirdZone, "thirdZone");
            this.thirdZone.Name = "thirdZone";
            // 
            // fourthZone
            // 
            resources.ApplyResources(this.fourthZone, "fourthZone");
            this.fourthZone.Name = "fourthZone";
            // 
            // tabPageRuler
            // 
            this.tabPageRuler.Controls.Add(this.tableLayoutPanel2);
            resources.ApplyResources(this.tabPageRuler, "tabPageRuler");
            this.tabPageRuler.Name = "tabPageRuler";
            this.tabPageRuler.UseVisualStyleBackColor = true;
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.tableLayoutPanel3, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.tableLayoutPanel5, 1, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // tableLayoutPanel3
            // 
            resources.ApplyResources(this.tableLayoutPanel3, "tableLayoutPanel3");
            this.tableLayoutPanel3.Controls.Add(this.areaVideoControlRuler, 0, 0);
            this.tableLayoutPanel3.Controls.Add(this.tableLayoutPanel4, 0, 1);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            // 
            // areaVideoControlRuler
            // 
            this.areaVideoControlRuler.CurrentImage = null;
            resources.ApplyResources(this.areaVideoControlRuler, "areaVideoControlRuler");
            this.areaVideoControlRuler.Name = "areaVideoControlRuler";
            // 
            // tableLayoutPanel4
            // 
            resources.ApplyResources(this.tableLayoutPanel4, "tableLayoutPanel4");
            this.tableLayoutPanel4.Controls.Add(this.btnStartRuler, 0, 0);
            this.tableLayoutPanel4.Name = "tableLayoutPanel4";
            // 
            // btnStartRuler
            // 
            resources.ApplyResources(this.btnStartRuler, "btnStartRuler");
            this.btnStartRuler.Name = "btnStartRuler";
            this.btnStartRuler.UseVisualStyleBackColor = true;
            this.btnStartRuler.Click += new System.EventHandler(this.btnStartRuler_Click);
            // 
            // tableLayoutPanel5
            // 
            resources.ApplyResources(this.tableLayoutPanel5, "tableLayoutPanel5");
            this.tableLayoutPanel5.Controls.Add(this.firstZoneRuler, 0, 0);
            this.tableLayoutPanel5.Controls.Add(this.secondZoneRuler, 0, 1);
            this.tableLayoutPanel5.Controls.Add(this.thirdZoneRuler, 0, 2);
            this.tableLayoutPanel5.Controls.Add(this.fourthZoneRuler, 0, 3);
            this.tableLayoutPanel5.Name = "tableLayoutPanel5";
            // 
            // firstZoneRuler
            // 
            resources.ApplyResources(this.firstZoneRuler, "firstZoneRuler");
            this.firstZoneRuler.Name = "firstZoneRuler";
            // 
            // secondZoneRuler
            // 
            resources.ApplyResources(this.secondZoneRuler, "secondZoneRuler");
            this.secondZoneRuler.Name = "secondZoneRuler";
            // 
            // thirdZoneRuler
            // 
            resources.ApplyResources(this.thirdZoneRuler, "thirdZoneRuler");
            this.thirdZoneRuler.Name = "thirdZoneRuler";
            // 
            // fourthZoneRuler
            // 
            resources.ApplyResources(this.fourthZoneRuler, "fourthZoneRuler");
            this.fourthZoneRuler.Name = "fourthZoneRuler";
            // 
            // tabPageSettings
            // 
            this.tabPageSettings.Controls.Add(this.dataGridView1);
            resources.ApplyResources(this.tabPageSettings, "tabPageSettings");
            this.tabPageSettings.Name = "tabPageSettings";
            this.tabPageSettings.UseVisualStyleBackColor = true;
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Columns.AddRange(new DataGridViewColumn[] {
            this.ColumnZone,
            this.ColumnDirection,
            this.ColumnRuler,
            this.ColumnWidth,
            this.ColumnHeight});
            resources.ApplyResources(this.dataGridView1, "dataGridView1");
            this.dataGridView1.Name = "dataGridView1";
            // 
            // ColumnZone
            // 
            resources.ApplyResources(this.ColumnZone, "ColumnZone");
            this.ColumnZone.Name = "ColumnZone";
            this.ColumnZone.ReadOnly = true;
            this.ColumnZone.Width = 120;
            // 
            // ColumnDirection
            // 
            resources.ApplyResources(this.ColumnDirection, "ColumnDirection");
            this.ColumnDirection.Name = "ColumnDirection";
            this.ColumnDirection.Width = 120;
            // 
            // ColumnRuler
            // 
            resources.ApplyResources(this.ColumnRuler, "ColumnRuler");
            this.ColumnRuler.Name = "ColumnRuler";
            this.ColumnRuler.Width = 120;
            // 
            // ColumnWidth
            // 
            resources.ApplyResources(this.ColumnWidth, "ColumnWidth");
            this.ColumnWidth.Name = "ColumnWidth";
            this.ColumnWidth.Width = 90;
            // 
            // ColumnHeight
            // 
            resources.ApplyResources(this.ColumnHeight, "ColumnHeight");
            this.ColumnHeight.Name = "ColumnHeight";
            this.ColumnHeight.Width = 90;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.btnOk, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.btnCancel, 2, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // tableLayoutPanelMain
            // 
            resources.ApplyResources(this.tableLayoutPanelMain, "tableLayoutPanelMain");
            this.tableLayoutPanelMain.Controls.Add(this.tabControl1, 0, 0);
            this.tableLayoutPanelMain.Controls.Add(this.tableLayoutPanel1, 0, 1);
            this.tableLayoutPanelMain.Name = "tableLayoutPanelMain";
            // 
            // DT_ServerZonesForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.FromArgb(206, 206, 255);
            this.Controls.Add(this.tableLayoutPanelMain);
            this.Controls.Add(this.panel1);
            this.KeyPreview = true;
            this.MinimizeBox = false;
            this.Name = "DT_ServerZonesForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.TopMost = true;
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tableLayoutPanel6.ResumeLayout(false);
            this.tableLayoutPanel7.ResumeLayout(false);
            this.tableLayoutPanel8.ResumeLayout(false);
            this.tableLayoutPanel9.ResumeLayout(false);
            this.tabPageRuler.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel4.ResumeLayout(false);
            this.tableLayoutPanel5.ResumeLayout(false);
            this.tabPageSettings.ResumeLayout(false);
            ((ISupportInitialize)(this.dataGridView1)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanelMain.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private TabPage tabPageSettings;
        private FigureCell firstZone;
        private FigureCell fourthZone;
        private FigureCell thirdZone;
        private FigureCell secondZone;
        private DataGridView dataGridView1;
        private DataGridViewComboBoxColumn ColumnZone;
        private DataGridViewComboBoxColumn ColumnDirection;
        private DataGridViewComboBoxColumn ColumnRuler;
        private DataGridViewTextBoxColumn ColumnWidth;
        private DataGridViewTextBoxColumn ColumnHeight;
        private AreaVideoControl areaVideoControlRuler;
        protected Button btnStartRuler;
        private FigureCell firstZoneRuler;
        private FigureCell fourthZoneRuler;
        private FigureCell thirdZoneRuler;
        private FigureCell secondZoneRuler;
        private Button btnStart;
        private Button btnOk;
        protected Button btnCancel;
        private TabControl tabControl1;
        private TabPage tabPage1;
        private AreaVideoControl areaVideoControl;
        private TableLayoutPanel tableLayoutPanel1;
        private Panel panel1;
        private TableLayoutPanel tableLayoutPanelMain;
        private TableLayoutPanel tableLayoutPanel2;
        private TableLayoutPanel tableLayoutPanel3;
        private TableLayoutPanel tableLayoutPanel4;
        private TableLayoutPanel tableLayoutPanel5;
        private TabPage tabPageRuler;
        private TableLayoutPanel tableLayoutPanel6;
        private TableLayoutPanel tableLayoutPanel7;
        private TableLayoutPanel tableLayoutPanel8;
        private TableLayoutPanel tableLayoutPanel9;
    }
}
