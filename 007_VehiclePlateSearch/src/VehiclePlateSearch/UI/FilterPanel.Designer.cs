namespace VehiclePlateSearch.UI
{
    partial class FilterPanel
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FilterPanel));
            this.filterGroupBox = new System.Windows.Forms.GroupBox();
            this.checkListVehicleColor = new VehiclePlateSearch.AdditionallyUI.CheckListFilter();
            this.checkListType = new VehiclePlateSearch.AdditionallyUI.CheckListFilter();
            this.checkListModel = new VehiclePlateSearch.AdditionallyUI.CheckListFilter();
            this.checkListBrand = new VehiclePlateSearch.AdditionallyUI.CheckListFilter();
            this.checkListCategory = new VehiclePlateSearch.AdditionallyUI.CheckListFilter();
            this.checkBoxComment = new System.Windows.Forms.CheckBox();
            this.checkListLPRDB = new VehiclePlateSearch.AdditionallyUI.CheckListFilter();
            this.plateColorPanelFilter = new VehiclePlateSearch.AdditionallyUI.PlateColorPanelFilter();
            this.checkListNumberRegionText = new VehiclePlateSearch.AdditionallyUI.CheckListFilter();
            this.checkListNumberRegion = new VehiclePlateSearch.AdditionallyUI.CheckListFilter();
            this.commentPanelFilter = new VehiclePlateSearch.AdditionallyUI.PlatePanelFilter();
            this.checkListCountries = new VehiclePlateSearch.AdditionallyUI.CheckListFilter();
            this.validityPanelFilter = new VehiclePlateSearch.UI.SpeedPanelFilter();
            this.platePanelFilter = new VehiclePlateSearch.AdditionallyUI.PlatePanelFilter();
            this.checkListCameras = new VehiclePlateSearch.AdditionallyUI.CheckListFilter();
            this.checkListDetector = new VehiclePlateSearch.AdditionallyUI.CheckListFilter();
            this.datePanelFilter = new VehiclePlateSearch.DatePanelFilter();
            this.speedPanelFilter = new VehiclePlateSearch.UI.SpeedPanelFilter();
            this.label1 = new System.Windows.Forms.Label();
            this.cmbBoxDirection = new System.Windows.Forms.ComboBox();
            this.filterGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // filterGroupBox
            // 
            this.filterGroupBox.Controls.Add(this.checkListVehicleColor);
            this.filterGroupBox.Controls.Add(this.checkListType);
            this.filterGroupBox.Controls.Add(this.checkListModel);
            this.filterGroupBox.Controls.Add(this.checkListBrand);
            this.filterGroupBox.Controls.Add(this.checkListCategory);
            this.filterGroupBox.Controls.Add(this.checkBoxComment);
            this.filterGroupBox.Controls.Add(this.checkListLPRDB);
            this.filterGroupBox.Controls.Add(this.plateColorPanelFilter);
            this.filterGroupBox.Controls.Add(this.checkListNumberRegionText);
            this.filterGroupBox.Controls.Add(this.checkListNumberRegion);
            this.filterGroupBox.Controls.Add(this.commentPanelFilter);
            this.filterGroupBox.Controls.Add(this.checkListCountries);
            this.filterGroupBox.Controls.Add(this.validityPanelFilter);
            this.filterGroupBox.Controls.Add(this.platePanelFilter);
            this.filterGroupBox.Controls.Add(this.checkListCameras);
            this.filterGroupBox.Controls.Add(this.checkListDetector);
            this.filterGroupBox.Controls.Add(this.datePanelFilter);
            this.filterGroupBox.Controls.Add(this.speedPanelFilter);
            this.filterGroupBox.Controls.Add(this.cmbBoxDirection);
            this.filterGroupBox.Controls.Add(this.label1);
            resources.ApplyResources(this.filterGroupBox, "filterGroupBox");
            this.filterGroupBox.Name = "filterGroupBox";
            this.filterGroupBox.TabStop = false;
            // 
            // checkListVehicleColor
            // 
            resources.ApplyResources(this.checkListVehicleColor, "checkListVehicleColor");
            this.checkListVehicleColor.DefaultCheckStatus = true;
            this.checkListVehicleColor.FilterName = "plate_numbers.vehicle_color";
            this.checkListVehicleColor.Name = "checkListVehicleColor";
            this.checkListVehicleColor.Sorted = true;
            this.checkListVehicleColor.Tag = "plate_numbers.vehicle_color";
            // 
            // checkListType
            //             
            resources.ApplyResources(this.checkListType, "checkListType");
            this.checkListType.DefaultCheckStatus = false;
            this.checkListType.FilterName = "plate_numbers.vehicle_type";
            this.checkListType.Name = "checkListType";
            this.checkListType.Sorted = false;
            this.checkListType.Tag = "plate_numbers.vehicle_type";
            // 
            // checkListModel
            // 
            resources.ApplyResources(this.checkListModel, "checkListModel");
            this.checkListModel.DefaultCheckStatus = false;
            this.checkListModel.FilterName = "plate_numbers.vehicle_model";            
            this.checkListModel.Name = "checkListModel";
            this.checkListModel.Sorted = false;
            this.checkListModel.Tag = "plate_numbers.vehicle_model";
            // 
            // checkListBrand
            // 
            resources.ApplyResources(this.checkListBrand, "checkListBrand");
            this.checkListBrand.DefaultCheckStatus = false;
            this.checkListBrand.FilterName = "plate_numbers.vehicle_brand";            
            this.checkListBrand.Name = "checkListBrand";
            this.checkListBrand.Sorted = false;
            this.checkListBrand.Tag = "plate_numbers.vehicle_brand";
            // 
            // checkListCategory
            // 
            resources.ApplyResources(this.checkListCategory, "checkListCategory");
            this.checkListCategory.DefaultCheckStatus = true;
            this.checkListCategory.FilterName = "numbers.number_type";
            this.checkListCategory.Name = "checkListCategory";
            this.checkListCategory.Sorted = true;
            this.checkListCategory.Tag = "numbers.number_type";
            // 
            // checkBoxComment
            // 
            resources.ApplyResources(this.checkBoxComment, "checkBoxComment");
            this.checkBoxComment.Name = "checkBoxComment";
            this.checkBoxComment.Tag = "comments.comment";
            this.checkBoxComment.UseVisualStyleBackColor = true;
            // 
            // checkListLPRDB
            // 
            resources.ApplyResources(this.checkListLPRDB, "checkListLPRDB");
            this.checkListLPRDB.DefaultCheckStatus = false;
            this.checkListLPRDB.FilterName = "ext_dbs.db_id";
            this.checkListLPRDB.Name = "checkListLPRDB";
            this.checkListLPRDB.Sorted = true;
            this.checkListLPRDB.Tag = "ext_dbs.db_id";
            //
            // plateColorPanelFilter
            //             
            resources.ApplyResources(this.plateColorPanelFilter, "plateColorPanelFilter");
            this.plateColorPanelFilter.DefaultCheckStatus = false;
            this.plateColorPanelFilter.FilterName = "plates.color_id";
            this.plateColorPanelFilter.Name = "plateColorPanelFilter";
            this.plateColorPanelFilter.Tag = "plates.color_id";     
            // 
            // checkListNumberRegionText
            // 
            resources.ApplyResources(this.checkListNumberRegionText, "checkListNumberRegionText");
            this.checkListNumberRegionText.DefaultCheckStatus = false;
            this.checkListNumberRegionText.FilterName = "numbers.region_text";
            this.checkListNumberRegionText.Name = "checkListNumberRegionText";
            this.checkListNumberRegionText.Sorted = false;
            this.checkListNumberRegionText.Tag = "numbers.region_text";
            // 
            // checkListNumberRegion
            // 
            resources.ApplyResources(this.checkListNumberRegion, "checkListNumberRegion");
            this.checkListNumberRegion.DefaultCheckStatus = false;
            this.checkListNumberRegion.FilterName = "numbers.region";
            this.checkListNumberRegion.Name = "checkListNumberRegion";
            this.checkListNumberRegion.Sorted = false;
            this.checkListNumberRegion.Tag = "numbers.region";
            // 
            // commentPanelFilter
            // 
            this.commentPanelFilter.AllowContactingReport = true;
            resources.ApplyResources(this.commentPanelFilter, "commentPanelFilter");
            this.commentPanelFilter.FilterName = "comments.comment";
            this.commentPanelFilter.FilterPatternCondition = null;
            this.commentPanelFilter.Name = "commentPanelFilter";
            this.commentPanelFilter.Plate = "";
            this.commentPanelFilter.Tag = "comments.comment";
            this.commentPanelFilter.TypeTextSearch = VehiclePlateSearch.Misc.TypeTextSearch.Like;
            // 
            // checkListCountries
            // 
            resources.ApplyResources(this.checkListCountries, "checkListCountries");
            this.checkListCountries.DefaultCheckStatus = false;
            this.checkListCountries.FilterName = "plates.country_id";
            this.checkListCountries.Name = "checkListCountries";
            this.checkListCountries.Sorted = true;
            this.checkListCountries.Tag = "plates.country_id";
            // 
            // validityPanelFilter
            // 
            resources.ApplyResources(this.validityPanelFilter, "validityPanelFilter");
            this.validityPanelFilter.FilterName = "plate_numbers.validity";
            this.validityPanelFilter.MaxAllowedValue = 300;
            this.validityPanelFilter.MinAllowedValue = 0;
            this.validityPanelFilter.Name = "validityPanelFilter";
            this.validityPanelFilter.Tag = "plate_numbers.validity";
            // 
            // platePanelFilter
            // 
            this.platePanelFilter.AllowContactingReport = true;
            resources.ApplyResources(this.platePanelFilter, "platePanelFilter");
            this.platePanelFilter.FilterName = "numbers.text";
            this.platePanelFilter.FilterPatternCondition = "%*%";
            this.platePanelFilter.Name = "platePanelFilter";
            this.platePanelFilter.Plate = "";
            this.platePanelFilter.Tag = "numbers.text";
            this.platePanelFilter.TypeTextSearch = VehiclePlateSearch.Misc.TypeTextSearch.Equals;
            // 
            // checkListCameras
            // 
            resources.ApplyResources(this.checkListCameras, "checkListCameras");
            this.checkListCameras.DefaultCheckStatus = false;
            this.checkListCameras.FilterName = "cameras.camera_id";
            this.checkListCameras.Name = "checkListCameras";
            this.checkListCameras.Sorted = true;
            this.checkListCameras.Tag = "cameras.camera_id";
            // 
            // checkListDetector
            // 
            resources.ApplyResources(this.checkListDetector, "checkListDetector");
            this.checkListDetector.DefaultCheckStatus = true;
            this.checkListDetector.FilterName = "detectors.detector_id";
            this.checkListDetector.Name = "checkListDetector";
            this.checkListDetector.Sorted = true;
            this.checkListDetector.Tag = "detectors.detector_id";            
            // 
            // datePanelFilter
            // 
            resources.ApplyResources(this.datePanelFilter, "datePanelFilter");
            this.datePanelFilter.DateTimeMax = new System.DateTime(2009, 7, 8, 10, 22, 9, 0);
            this.datePanelFilter.DateTimeMin = new System.DateTime(2009, 7, 8, 10, 22, 9, 0);
            this.datePanelFilter.FilterName = "frames.time";
            this.datePanelFilter.Name = "datePanelFilter";
            this.datePanelFilter.Tag = "frames.time";
            this.datePanelFilter.useMaximum = false;
            this.datePanelFilter.useMinimum = false;
            // 
            // speedPanelFilter
            // 
            resources.ApplyResources(this.speedPanelFilter, "speedPanelFilter");
            this.speedPanelFilter.FilterName = "plate_numbers.speed";
            this.speedPanelFilter.MaxAllowedValue = 300;
            this.speedPanelFilter.MinAllowedValue = 0;
            this.speedPanelFilter.Name = "speedPanelFilter";
            this.speedPanelFilter.Tag = "plate_numbers.speed";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.AutoEllipsis = true;
            this.label1.Name = "label1";
            // 
            // cmbBoxDirection
            // 
            resources.ApplyResources(this.cmbBoxDirection, "cmbBoxDirection");
            this.cmbBoxDirection.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbBoxDirection.FormattingEnabled = true;
            this.cmbBoxDirection.Items.AddRange(new object[] {
            resources.GetString("cmbBoxDirection.Items"),
            resources.GetString("cmbBoxDirection.Items1"),
            resources.GetString("cmbBoxDirection.Items2"),
            resources.GetString("cmbBoxDirection.Items3"),
            resources.GetString("cmbBoxDirection.Items4"),
            resources.GetString("cmbBoxDirection.Items5")});
            this.cmbBoxDirection.Name = "cmbBoxDirection";
            this.cmbBoxDirection.Tag = "plate_numbers.plate_direction"; 
            // 
            // FilterPanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.filterGroupBox);
            this.Name = "FilterPanel";
            this.filterGroupBox.ResumeLayout(false);
            this.filterGroupBox.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        private System.Windows.Forms.GroupBox filterGroupBox;
        private System.Windows.Forms.Label label1;        
        private System.Windows.Forms.ComboBox cmbBoxDirection;
        private SpeedPanelFilter speedPanelFilter;
        private AdditionallyUI.CheckListFilter checkListDetector;
        private SpeedPanelFilter validityPanelFilter;
        private AdditionallyUI.CheckListFilter checkListCountries;
        private AdditionallyUI.PlatePanelFilter commentPanelFilter;
        private AdditionallyUI.CheckListFilter checkListNumberRegion;
        public AdditionallyUI.PlatePanelFilter platePanelFilter;
        public VehiclePlateSearch.DatePanelFilter datePanelFilter;
        private AdditionallyUI.CheckListFilter checkListNumberRegionText;
        private VehiclePlateSearch.AdditionallyUI.PlateColorPanelFilter plateColorPanelFilter;
        private AdditionallyUI.CheckListFilter checkListCameras;
        private AdditionallyUI.CheckListFilter checkListLPRDB;
        private System.Windows.Forms.CheckBox checkBoxComment;
        private AdditionallyUI.CheckListFilter checkListBrand;
        private AdditionallyUI.CheckListFilter checkListVehicleColor;
        private AdditionallyUI.CheckListFilter checkListType;
        private AdditionallyUI.CheckListFilter checkListModel;
        private AdditionallyUI.CheckListFilter checkListCategory;
    }
}
