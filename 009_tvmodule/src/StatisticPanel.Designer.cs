using tv_module.CustomControls;

namespace tv_module
{
    partial class StatisticPanel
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StatisticPanel));
            this.tabControlStatistic = new System.Windows.Forms.TabControl();
            this.tabPageOnline = new System.Windows.Forms.TabPage();
            this.listViewOnline = new tv_module.CustomControls.ListViewCustom();
            this.tabPageArchive = new System.Windows.Forms.TabPage();
            this.listViewArchive = new tv_module.CustomControls.ListViewCustom();
            this.panelInterval = new System.Windows.Forms.Panel();
            this.labelFrom = new System.Windows.Forms.Label();
            this.dateTimePickerFrom = new System.Windows.Forms.DateTimePicker();
            this.labelTo = new System.Windows.Forms.Label();
            this.dateTimePickerTo = new System.Windows.Forms.DateTimePicker();
            this.buttonRequest = new tv_module.CustomControls.ButtonCustom();
            this.panelButtons = new System.Windows.Forms.Panel();
            this.buttonFilter = new tv_module.CustomControls.ButtonCustom();
            this.buttonPrint = new tv_module.CustomControls.ButtonCustom();
            this.tabControlStatistic.SuspendLayout();
            this.tabPageOnline.SuspendLayout();
            this.tabPageArchive.SuspendLayout();
            this.panelInterval.SuspendLayout();
            this.panelButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControlStatistic
            // 
            this.tabControlStatistic.Controls.Add(this.tabPageOnline);
            this.tabControlStatistic.Controls.Add(this.tabPageArchive);
            resources.ApplyResources(this.tabControlStatistic, "tabControlStatistic");
            this.tabControlStatistic.Name = "tabControlStatistic";
            // 
            // tabPageOnline
            // 
            this.tabPageOnline.Controls.Add(this.listViewOnline);
            resources.ApplyResources(this.tabPageOnline, "tabPageOnline");
            this.tabPageOnline.BackColor = Colors.Ctrl;
            this.tabPageOnline.Name = "tabPageOnline";
            // 
            // listViewOnline
            // 
            this.listViewOnline.BackColor = System.Drawing.Color.FromArgb(48, 48, 51);
            this.listViewOnline.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.listViewOnline, "listViewOnline");
            this.listViewOnline.FullRowSelect = true;
            this.listViewOnline.MultiSelect = false;
            this.listViewOnline.Name = "listViewOnline";
            this.listViewOnline.OwnerDraw = true;
            this.listViewOnline.UseCompatibleStateImageBehavior = false;
            this.listViewOnline.View = System.Windows.Forms.View.Details;
            this.listViewOnline.Click += new System.EventHandler(this.listView_Click);
            // 
            // tabPageArchive
            // 
            this.tabPageArchive.Controls.Add(this.listViewArchive);
            this.tabPageArchive.Controls.Add(this.panelInterval);
            resources.ApplyResources(this.tabPageArchive, "tabPageArchive");
            this.tabPageArchive.BackColor = Colors.Ctrl;
            this.tabPageArchive.Name = "tabPageArchive";
            // 
            // listViewArchive
            // 
            this.listViewArchive.BackColor = System.Drawing.Color.FromArgb(48, 48, 51);
            this.listViewArchive.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.listViewArchive, "listViewArchive");
            this.listViewArchive.FullRowSelect = true;
            this.listViewArchive.MultiSelect = false;
            this.listViewArchive.Name = "listViewArchive";
            this.listViewArchive.OwnerDraw = true;
            this.listViewArchive.UseCompatibleStateImageBehavior = false;
            this.listViewArchive.View = System.Windows.Forms.View.Details;
            this.listViewArchive.Click += new System.EventHandler(this.listView_Click);
            // 
            // panelInterval
            // 
            this.panelInterval.Controls.Add(this.labelFrom);
            this.panelInterval.Controls.Add(this.dateTimePickerFrom);
            this.panelInterval.Controls.Add(this.labelTo);
            this.panelInterval.Controls.Add(this.dateTimePickerTo);
            this.panelInterval.Controls.Add(this.buttonRequest);
            resources.ApplyResources(this.panelInterval, "panelInterval");
            this.panelInterval.Name = "panelInterval";
            // 
            // labelFrom
            // 
            resources.ApplyResources(this.labelFrom, "labelFrom");
            this.labelFrom.ForeColor = Colors.Font;
            this.labelFrom.Name = "labelFrom";
            // 
            // dateTimePickerFrom
            // 
            this.dateTimePickerFrom.CustomFormat = "dd.MM.yyyy HH:mm";
            this.dateTimePickerFrom.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            resources.ApplyResources(this.dateTimePickerFrom, "dateTimePickerFrom");
            this.dateTimePickerFrom.Name = "dateTimePickerFrom";
            // 
            // labelTo
            // 
            resources.ApplyResources(this.labelTo, "labelTo");
            this.labelTo.ForeColor = Colors.Font;
            this.labelTo.Name = "labelTo";
            // 
            // dateTimePickerTo
            // 
            this.dateTimePickerTo.CustomFormat = "dd.MM.yyyy HH:mm";
            this.dateTimePickerTo.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            resources.ApplyResources(this.dateTimePickerTo, "dateTimePickerTo");
            this.dateTimePickerTo.Name = "dateTimePickerTo";
            // 
            // buttonRequest
            // 
            resources.ApplyResources(this.buttonRequest, "buttonRequest");
            this.buttonRequest.Name = "buttonRequest";
            this.buttonRequest.Click += new System.EventHandler(this.buttonRequest_Click);
            // 
            // panelButtons
            // 
            this.panelButtons.Controls.Add(this.buttonFilter);
            this.panelButtons.Controls.Add(this.buttonPrint);
            resources.ApplyResources(this.panelButtons, "panelButtons");
            this.panelButtons.Name = "panelButtons";
            // 
            // buttonFilter
            // 
            resources.ApplyResources(this.buttonFilter, "buttonFilter");
            this.buttonFilter.Name = "buttonFilter";
            this.buttonFilter.Click += new System.EventHandler(this.buttonFilter_Click);
            // 
            // buttonPrint
            // 
            resources.ApplyResources(this.buttonPrint, "buttonPrint");
            this.buttonPrint.Name = "buttonPrint";
            this.buttonPrint.Click += new System.EventHandler(this.buttonPrint_Click);
            // 
            // StatisticPanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControlStatistic);
            this.Controls.Add(this.panelButtons);
            this.Name = "StatisticPanel";
            this.tabControlStatistic.ResumeLayout(false);
            this.tabPageOnline.ResumeLayout(false);
            this.tabPageArchive.ResumeLayout(false);
            this.panelInterval.ResumeLayout(false);
            this.panelButtons.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TabControl tabControlStatistic;
        private System.Windows.Forms.TabPage tabPageOnline;
        private tv_module.CustomControls.ListViewCustom listViewOnline;
        private System.Windows.Forms.TabPage tabPageArchive;
        private tv_module.CustomControls.ListViewCustom listViewArchive;
        private System.Windows.Forms.Panel panelInterval;
        private System.Windows.Forms.Label labelFrom;
        private System.Windows.Forms.DateTimePicker dateTimePickerFrom;
        private System.Windows.Forms.Label labelTo;
        private System.Windows.Forms.DateTimePicker dateTimePickerTo;
        private tv_module.CustomControls.ButtonCustom buttonRequest;
        private System.Windows.Forms.Panel panelButtons;
        private tv_module.CustomControls.ButtonCustom buttonFilter;
        private tv_module.CustomControls.ButtonCustom buttonPrint;
    }
}
