using tv_module.CustomControls;

namespace tv_module
{
    partial class IncidentPanel
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IncidentPanel));
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.listViewIncidents = new tv_module.CustomControls.ListViewCustom();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.pictureBoxIncident = new System.Windows.Forms.PictureBox();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.CleanIncidents = new tv_module.CustomControls.ButtonCustom();
            this.buttonPrintIncidents = new tv_module.CustomControls.ButtonCustom();
            this.labelInfoCam = new System.Windows.Forms.Label();
            this.labelInfoIncident = new System.Windows.Forms.Label();
            this.labelInfoDateTime = new System.Windows.Forms.Label();
            this.columnObject = new System.Windows.Forms.ColumnHeader();
            this.columnIncident = new System.Windows.Forms.ColumnHeader();
            this.tableLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxIncident)).BeginInit();
            this.tableLayoutPanel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.listViewIncidents, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 1, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // listViewIncidents
            // 
            this.listViewIncidents.Activation = System.Windows.Forms.ItemActivation.OneClick;
            this.listViewIncidents.BackColor = System.Drawing.Color.FromArgb(48, 48, 51);
            this.listViewIncidents.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.listViewIncidents, "listViewIncidents");
            this.listViewIncidents.FullRowSelect = true;
            this.listViewIncidents.HideSelection = false;
            this.listViewIncidents.MultiSelect = false;
            this.listViewIncidents.Name = "listViewIncidents";
            this.listViewIncidents.OwnerDraw = true;
            this.listViewIncidents.UseCompatibleStateImageBehavior = false;
            this.listViewIncidents.View = System.Windows.Forms.View.Details;
            this.listViewIncidents.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.listViewIncidents_ItemSelectionChanged);
            this.listViewIncidents.SelectedIndexChanged += new System.EventHandler(this.listViewIncidents_SelectedIndexChanged);
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.pictureBoxIncident, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.labelInfoCam, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.tableLayoutPanel3, 0, 5);
            this.tableLayoutPanel2.Controls.Add(this.labelInfoIncident, 0, 2);
            this.tableLayoutPanel2.Controls.Add(this.labelInfoDateTime, 0, 3);
            this.tableLayoutPanel2.Cursor = System.Windows.Forms.Cursors.Default;
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // pictureBoxIncident
            // 
            this.pictureBoxIncident.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.pictureBoxIncident, "pictureBoxIncident");
            this.pictureBoxIncident.Name = "pictureBoxIncident";
            this.pictureBoxIncident.TabStop = false;
            // 
            // tableLayoutPanel3
            // 
            resources.ApplyResources(this.tableLayoutPanel3, "tableLayoutPanel3");
            this.tableLayoutPanel3.Controls.Add(this.CleanIncidents, 1, 0);
            this.tableLayoutPanel3.Controls.Add(this.buttonPrintIncidents, 2, 0);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            // 
            // CleanIncidents
            // 
            resources.ApplyResources(this.CleanIncidents, "CleanIncidents");
            this.CleanIncidents.Name = "CleanIncidents";
            this.CleanIncidents.UseVisualStyleBackColor = true;
            this.CleanIncidents.Click += new System.EventHandler(this.CleanIncidents_Click);
            // 
            // buttonPrintIncidents
            // 
            resources.ApplyResources(this.buttonPrintIncidents, "buttonPrintIncidents");
            this.buttonPrintIncidents.Name = "buttonPrintIncidents";
            this.buttonPrintIncidents.UseVisualStyleBackColor = true;
            this.buttonPrintIncidents.Click += new System.EventHandler(this.buttonPrintIncidents_Click);
            // 
            // labelInfoCam
            // 
            resources.ApplyResources(this.labelInfoCam, "labelInfoCam");
            this.labelInfoCam.Name = "labelInfoCam";
            this.labelInfoCam.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.labelInfoCam.ForeColor = Colors.Select;
            // 
            // labelInfoIncident
            // 
            resources.ApplyResources(this.labelInfoIncident, "labelInfoIncident");
            this.labelInfoIncident.Name = "labelInfoIncident";
            this.labelInfoIncident.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.labelInfoIncident.ForeColor = Colors.Font;
            // 
            // labelInfoDateTime
            // 
            resources.ApplyResources(this.labelInfoDateTime, "labelInfoDateTime");
            this.labelInfoDateTime.Name = "labelInfoDateTime";
            this.labelInfoDateTime.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.labelInfoDateTime.ForeColor = Colors.Font;
            // 
            // columnObject
            // 
            resources.ApplyResources(this.columnObject, "columnObject");
            // 
            // columnIncident
            // 
            resources.ApplyResources(this.columnIncident, "columnIncident");
            // 
            // IncidentPanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "IncidentPanel";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxIncident)).EndInit();
            this.tableLayoutPanel3.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private tv_module.CustomControls.ListViewCustom listViewIncidents;
        private System.Windows.Forms.ColumnHeader columnObject;
        private System.Windows.Forms.ColumnHeader columnIncident;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.PictureBox pictureBoxIncident;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private tv_module.CustomControls.ButtonCustom CleanIncidents;
        private tv_module.CustomControls.ButtonCustom buttonPrintIncidents;
        private System.Windows.Forms.Label labelInfoCam;
        private System.Windows.Forms.Label labelInfoIncident;
        private System.Windows.Forms.Label labelInfoDateTime;
    }
}
