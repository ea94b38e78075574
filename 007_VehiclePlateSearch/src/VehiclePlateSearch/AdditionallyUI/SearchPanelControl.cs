/*
 * Shows paged search results from the connections the user has checked, in a grid that an error
 * grid can replace, and opens detail, image or camera views for the selected row. Run builds an
 * ElementResultQuery from the filters and the known connections, then asks the paging control for
 * the first page. Each page change runs onChangedPageProcess, which queries and merges results and
 * errors into a new DataSet. UpdateControls then rebuilds the grid columns through setDataSource.
 * _connections is shared state: check events update it, every new query copies it, and row actions
 * look up a row's connection in it by the row's Tags value. Printing builds a new query with the
 * current filter and sort, logs the action by query type and prints the rows it returns.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using VehiclePlateSearch.DBEngine;
using VehiclePlateSearch.Misc;
using VehiclePlateSearch.AdditionallyUI;
using System.Drawing;
using DBConnectionMngr;
using System.Data;
using VehiclePlateSearch.Interface;
using VehicleTracerCommon;
using VehicleTracerCommon.GUI;
using System.Threading.Tasks;
using DRAREREX.Misc.Database.Implementation;

namespace VehiclePlateSearch.AdditionallyUI
{
    public class SearchPanelControl : UserControl
    {
        /// <summary>
        /// Pairs a result table column with the grid column chosen for it. CreatedColumn starts
        /// null; a match in _customColumns fills it, and onCreateColumn fills it when it is still
        /// null. It is a field rather than a property so it can be passed as an out argument to
        /// TryGetValue.
        /// </summary>
        public class CreateColumnData
        {
            public DataColumn OriginalColumn { get; protected set; }
            public DataGridViewColumn CreatedColumn;
            public CreateColumnData(DataColumn column)
            {
                OriginalColumn = column;
            }
        }

        public SearchPanelControl()
        {
            InitializeComponent();
            DRAREREX.LocalizationForm.UILocalizer.Get().Localize(this);
            initializeGridView();
            // Created once and reused by videoAction for every camera request; Release closes it.
            _camMonitorForm = new CamMonitorForm();
            _camMonitorForm.Owner = this.ParentForm;
            // Every page change in the paging control runs a query through onChangedPage.
            pagingCtrl1.OnChangedPage += onChangedPage;
            searchHeader.HeaderText = Resource1.FormHeaderResource;
            // 25 rows per page. The pager stays disabled until a search ends, when onSearch(false)
            // enables it.
            pagingCtrl1.MaxItemPerPage = 25;
            pagingCtrl1.Enabled = false;
        }

        /// <summary>
        /// PrintPage asks for confirmation when the total row count is above this.
        /// </summary>
        public const int MAX_PRINT_RECORDS = 1000;           

        private DataGridView   _dataGrid;
        private DataGridView   _errorGrid;
        private Panel          panelDataGrid;
        private ElementResultQuery _query;
        private FldCollection  _fields;
        private CamMonitorForm _camMonitorForm;

        private const string RESULT_TABLE = "result";
        private const string ERROR_TABLE  = "errors";
        /// <summary>
        /// Holds only the errors table. createResultDataSet builds it once and clears it for each
        /// new search or field change, and each page merges it into that page's own error table.
        /// </summary>
        private DataSet _resultDataSet;

        private System.ComponentModel.IContainer components;
        private TableLayoutPanel tableLayoutPanel1;
        private SearchHeader searchHeader;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem DetailsToolStripMenuItem;
        private ToolStripMenuItem VideoArchToolStripMenuItem;
        private DRAREREX.Misc.PagingControl.PagingCtrl pagingCtrl1;
        private ToolStripMenuItem SearchToolStripMenuItem;

        /// <summary>
        /// Needs createResultDataSet to have run; before that _resultDataSet is null and this
        /// throws.
        /// </summary>
        private DataTable errorTable { get { return _resultDataSet.Tables[ERROR_TABLE]; } }

        public VehicleTracerCommon.TracerClientSettings.ControlMonitorType ControlMonitor { get; set; }

        public IExternalFind ExternalFind { get; set; }

        /// <summary>
        /// Maps a selected field name to a specialized grid column. setupCustomColumns rebuilds it,
        /// and setDataSource looks up each table column's name in it.
        /// </summary>
        Dictionary<string, DataGridViewColumn> _customColumns = new Dictionary<string, DataGridViewColumn>();
        /// <summary>
        /// Keyed by ConnectionHolder.Key. executeDetail and videoAction also look up a row's Tags
        /// value here to find the connection that row came from.
        /// </summary>
        Dictionary<string, ConnectionHolder>   _connections   = new Dictionary<string, ConnectionHolder>();
        string _userName;

        /// <summary>
        /// onCreateColumn creates text columns with these names hidden.
        /// </summary>
        string[] _HiddenColumns = new string[]{ "RowID", "TotalRows" };


        private async void onChangedPage(object sender, DRAREREX.Misc.PagingControl.ChangedCurrentPageEventArgs args)
        {
            // Kept so that a click on the time column header can run the same page again with the
            // other sort order.
            _lastArgs = args;
            onChangedPageProcess();
        }

        DRAREREX.Misc.PagingControl.ChangedCurrentPageEventArgs _lastArgs;
        /// <summary>
        /// Flips on each left click on the frames.time header and is passed to every page query.
        /// </summary>
        bool _isDesc;

        /// <summary>
        /// Runs the query for the stored page. An exception leaves total at 0, and the header text,
        /// InfoText and onSearch(false) still run, so the control is enabled again even after a
        /// failure. InfoText shows the error text when no data came back or the result has error
        /// rows; otherwise it shows the formatted total.
        /// </summary>
        private async void onChangedPageProcess()
        {

            // A negative page, or no query yet because Run has not been called, means there is
            // nothing to fetch.
            if (_lastArgs.Page >= 0 && _query != null)
            {
                // Runs before the await, so the control and the pager are disabled while the query
                // is in flight.
                onSearch(true);

                ResultQueryData resultData = null;
                int total = 0;

                try
                {
                    resultData = await _query.Query(_lastArgs.Page, _lastArgs.MaxPage, false, _isDesc);
                    total = resultData.TotalCount;
                    // Each page gets a new DataSet, and the grid is bound to its result table.
                    DataSet ds = new DataSet();
                    
                    // MissingSchemaAction.Add copies the query's columns into the empty table, so
                    // the grid sees exactly the query's schema.
                    ds.Tables.Add(RESULT_TABLE).Merge(resultData.Result, true, MissingSchemaAction.Add);
                    var errorTable = ds.Tables.Add(ERROR_TABLE);
                    // this.errorTable is the shared errors table, not the local variable with the
                    // same name. Errors collected earlier come first, then this page's errors.
                    errorTable.Merge(this.errorTable, true, MissingSchemaAction.Add);
                    errorTable.Merge(resultData.Error, true, MissingSchemaAction.Add);


                    UpdateControls(ds, resultData.QueryType);
                }
                catch (Exception)
                {
                    total = 0;
                }

                // Must be set before onSearch(false), which reports ItemsCount through OnComplete.
                pagingCtrl1.ItemsCount = total;
                HeaderText = Resource1.ServerSearchComplete;
                InfoText = (resultData == null || (resultData.Error != null && resultData.Error.Rows.Count > 0)) ? Resource1.Error : string.Format(Resource1.FormSearchResult, total);
                onSearch(false);

                // Each page load writes a log entry with an empty action name, after the display
                // has been updated.
                await _query.InsertLog(_userName, "");
            }
        }

        private void setupGridView(DataGridView ctrl)
        {
            try
            {
                // DoubleBuffered is not public on DataGridView, so it is set by reflection. If
                // that fails, the grid simply draws without double buffering.
                ctrl.GetType().InvokeMember("DoubleBuffered", System.Reflection.BindingFlags.SetProperty | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic, null, ctrl, new object[]{true});
            }
            catch { }
            
            ctrl.AllowUserToAddRows = false;
            ctrl.AllowUserToDeleteRows = false;
            ctrl.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
            ctrl.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            ctrl.MultiSelect = false;
            ctrl.ReadOnly = true;
            ctrl.RowHeadersVisible = false;
            // A starting height only; AllCells auto-sizing then fits each row to its content.
            ctrl.RowTemplate.Height = 200;
            ctrl.Dock = DockStyle.Fill;

            // Both grids fill the same panel, and isShowError decides which one is visible.
            panelDataGrid.Controls.Add(ctrl);
        }

        /// <summary>
        /// Must run after InitializeComponent, which creates tableLayoutPanel1, contextMenuStrip1
        /// and the menu items wired here.
        /// </summary>
        private void initializeGridView()
        {
            // Grids come from DataGridViewHolder rather than being created here, and
            // releaseGridView hands _dataGrid back to it.
            _dataGrid  = DataGridViewHolder.GetView();
            _errorGrid = DataGridViewHolder.GetView();
            
            panelDataGrid = new Panel();

            panelDataGrid.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._dataGrid)).BeginInit();
            

            // Row 1 of the layout, between the header in row 0 and the pager in row 2.
            tableLayoutPanel1.Controls.Add(this.panelDataGrid, 0, 1);
            
            this.DetailsToolStripMenuItem.Click += new System.EventHandler(this.Details_Click);
            this.VideoArchToolStripMenuItem.Click += new System.EventHandler(this.VideoArch_Click);
            this.SearchToolStripMenuItem.Click += new System.EventHandler(this.SearchToolStripMenuItem_Click);
            // 
            // _dataGridView
            // 
            this._dataGrid.AutoGenerateColumns = false;
            this._dataGrid.Dock = DockStyle.Fill;
            this._dataGrid.ContextMenuStrip = this.contextMenuStrip1;
            this.panelDataGrid.Dock = DockStyle.Fill;
            this._dataGrid.DefaultCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SearchPanelControl));
            this._dataGrid.DefaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            this._dataGrid.DefaultCellStyle.BackColor = System.Drawing.SystemColors.Window;
            this._dataGrid.DefaultCellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this._dataGrid.DefaultCellStyle.ForeColor = System.Drawing.SystemColors.ControlText;
            this._dataGrid.DefaultCellStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            this._dataGrid.DefaultCellStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            this._dataGrid.DefaultCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
           
            
            // Designer resources are applied under the key "_dataGridView", not under the field
            // name.
            resources.ApplyResources(this._dataGrid, "_dataGridView");
            // Each handler subscribed here is removed again in releaseGridView; adding one here
            // means removing it there too.
            this._dataGrid.CellMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this._dataGridView_CellMouseClick);
            this._dataGrid.ColumnHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this._dataGridView_ColumnHeaderMouseClick);
            this._dataGrid.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this._dataGridView_CellFormatting);
            this._dataGrid.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this._dataGridView_CellMouseDown);
            this._dataGrid.CellMouseDoubleClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this._dataGridView_CellMouseDoubleClick);
            this._dataGrid.KeyDown += new System.Windows.Forms.KeyEventHandler(this._dataGridView_KeyDown);
            
            setupGridView(this._dataGrid);
            setupGridView(this._errorGrid);

            // Hidden until setErrorSource finds error rows.
            this._errorGrid.Visible = false;

            resources.ApplyResources(this.panelDataGrid, "panelDataGrid");
            this.panelDataGrid.Name = "panelDataGrid";

            ((System.ComponentModel.ISupportInitialize)(this._dataGrid)).EndInit();

            panelDataGrid.ResumeLayout(false);
        }

        /// <summary>
        /// Records the connection even when there is no query yet, because Run copies _connections
        /// into the next query. While a query exists, the connection is also added to it.
        /// </summary>
        private async void addServer(ConnectionHolder ch)
        {
            if (ch != null)
            {
                // Assigning through the indexer replaces an entry with the same Key instead of
                // throwing on a duplicate.
                _connections[ch.Key] = ch;
                if (_query != null)
                {
                    await _query.AddConnection(ch);
                }
            }
        }

        /// <summary>
        /// Drops the connection from the map and, if a query exists, from the query as well.
        /// </summary>
        private async Task removeServer(ConnectionHolder ch)
        {
            if (ch != null)
            {
                _connections.Remove(ch.Key);
                if (_query != null)
                {
                    await _query.RemoveConnection(ch.Key);
                }
            }
        }

        /// <summary>
        /// Only subscribes to the check event, so a holder that is already checked is added only
        /// when its Checked state next changes.
        /// </summary>
        public void Attach(ConnectionHolder connectionHolder)
        {
            if (connectionHolder == null)
                return;

            connectionHolder.OnChecked +=new EventHandler(connectionHolder_OnChecked);
        }

        /// <summary>
        /// Checking a holder adds its server and unchecking removes it; senders that are not
        /// ConnectionHolder are ignored.
        /// </summary>
        private async void connectionHolder_OnChecked(object sender, EventArgs e)
        {
            ConnectionHolder ch = sender as ConnectionHolder;
            if (ch != null)
            {
                if (ch.Checked)
                {
                    addServer(ch);
                }
                else
                {
                    await removeServer(ch);
                }
            }
        }

        /// <summary>
        /// Leaves _dataGrid null, so this must come after the last use of the grid; Run,
        /// setDataSource and isShowError all use it.
        /// </summary>
        private void releaseGridView()
        {
            DataGridViewHolder.Release(_dataGrid);
            // Removing with a new delegate works because delegates compare equal by target and
            // method.
            this._dataGrid.CellMouseClick -= new System.Windows.Forms.DataGridViewCellMouseEventHandler(this._dataGridView_CellMouseClick);
            this._dataGrid.ColumnHeaderMouseClick -= new System.Windows.Forms.DataGridViewCellMouseEventHandler(this._dataGridView_ColumnHeaderMouseClick);
            this._dataGrid.CellFormatting -= new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this._dataGridView_CellFormatting);
            this._dataGrid.CellMouseDown -= new System.Windows.Forms.DataGridViewCellMouseEventHandler(this._dataGridView_CellMouseDown);
            this._dataGrid.CellMouseDoubleClick -= new System.Windows.Forms.DataGridViewCellMouseEventHandler(this._dataGridView_CellMouseDoubleClick);
            this._dataGrid.KeyDown -= new System.Windows.Forms.KeyEventHandler(this._dataGridView_KeyDown);
            _dataGrid = null;
        }

        /// <summary>
        /// Carries the paging control's item count as a long.
        /// </summary>
        [Browsable(false)]
        public event DRAREREX.Misc.ContainingEventHandler<long> OnComplete;

        [Browsable(true)]
        public event EventHandler OnQuery;

        /// <summary>
        /// True at the start of a query disables the control and the pager, shows progress, clears
        /// the error look and raises OnQuery. False reverses this and raises OnComplete with
        /// pagingCtrl1.ItemsCount, so callers set ItemsCount first.
        /// </summary>
        private void onSearch (bool isSearch)
        {
            EnabledControl = !isSearch;
            IsProgressed = isSearch;
            pagingCtrl1.Enabled = !isSearch;
            if(isSearch)
            {
                searchHeader.IsError = false;                
                DRAREREX.Misc.CSU.Call(this, OnQuery);
            }
            else
            {
                DRAREREX.Misc.CSU.Call(this, OnComplete, Convert.ToInt64(pagingCtrl1.ItemsCount));
            }
        }

        /// <summary>
        /// Reads the selection from SelectFieldManager.Instance. Six field names get a specialized
        /// column; every other field falls back to the type-based choice in onCreateColumn.
        /// </summary>
        private void setupCustomColumns(FldCollection fields)
        {
            // Cleared first so that columns from an earlier field selection do not stay in the
            // map.
            _customColumns.Clear();
            foreach (Fld f in SelectFieldManager.Instance.SelectedFields)
            {
                if (f != null)
                {
                    if (f.Name == "event_types.event_type_id")
                    {
                        _customColumns[f.Name] = new AlarmTypeColumn();
                    }
                    else if (f.Name == "plate_numbers.plate_direction")
                    {
                        _customColumns[f.Name] = new DirectionColumn();
                    }
                    else if (f.Name == "countries.alpha_3_code")
                    {
                        _customColumns[f.Name] = new CountryColumn();
                    }
                    else if (f.Name == "numbers.region")
                    {
                        _customColumns[f.Name] = new RegionColumn();
                    }
                    else if (f.Name == "numbers.number_type")
                    {
                        _customColumns[f.Name] = new PlateCategoryColumn();
                    }
                    else if (f.Name == "detection_events.db_info")
                    {
                        _customColumns[f.Name] = new ExtDbCommentColumn();
                    }
                }
            }
        }

        /// <summary>
        /// Starts a new search. Columns and the errors table are reset, the query is built with
        /// every known connection, the control enters search state and the grid is emptied. Only
        /// then is the first page requested, which fires onChangedPage. Exceptions are traced, not
        /// shown.
        /// </summary>
        public async void Run(QueryType queryType, FldCollection fields, ROOT currentFilter, ContactFilter contactFilter, string userName, bool isNotAlarm)
        {
            try
            {
                // Contacts results have no row actions, so they get no context menu.
                _dataGrid.ContextMenuStrip = queryType == QueryType.CONTACTS ? null : contextMenuStrip1;
                setupCustomColumns(fields);
                createResultDataSet();
                _fields = fields;
                _userName = userName;
                _query = new ElementResultQuery(this, queryType, currentFilter, contactFilter, isNotAlarm);
                await _query.AddConnections(_connections.Values);
                onSearch(true);
                // Empties the grid and clears its columns before the first page arrives.
                setDataSource(null, QueryType.UNKNOWN);

                if(_query != null)
                {
                    searchHeader.HeaderText = _query.QueryType == QueryType.EVENTS ? Resource1.ServerSearchRunEvent : Resource1.ServerSearchRunTransfer;
                }
                else
                {
                    searchHeader.HeaderText = Resource1.FormHeaderResource;
                }
                
                searchHeader.InfoText = Resource1.Searching;
                // Fires OnChangedPage, which runs the actual query for page one.
                pagingCtrl1.QueryFirstPage();
            }
            catch (Exception e)
            {
                DRAREREX.Misc.ExceptionHelper.Trace(e);
            }
        }

        /// <summary>
        /// Builds the DataSet with its errors table on first use only, then clears the errors and
        /// shows the data grid.
        /// </summary>
        private void createResultDataSet()
        {
            if (_resultDataSet == null)
            {
                _resultDataSet = new DataSet();
                _resultDataSet.Tables.Add(ERROR_TABLE);
            }

            errorTable.Clear();
            isShowError = false;
        }

        /// <summary>
        /// Does the same lookup that setDataSource does inline. On a miss, TryGetValue sets
        /// CreatedColumn to null, overwriting any earlier value.
        /// </summary>
        private void findControlEx_OnCreateColumn(object sender, DRAREREX.Misc.ContainingEventArgs<CreateColumnData> e)
        {
            if (e.Data.OriginalColumn != null)
            {
                _customColumns.TryGetValue(e.Data.OriginalColumn.ColumnName, out e.Data.CreatedColumn);
            }
        }

        /// <summary>
        /// Write-only shorthand for enabling or disabling the whole control.
        /// </summary>
        bool EnabledControl
        {
            set
            {
                Enabled = value;
            }
        }

        /// <summary>
        /// Binding errors are traced, not rethrown, so onChangedPageProcess still finishes and
        /// enables the control again.
        /// </summary>
        public void UpdateControls(DataSet ds, QueryType queryType)
        {
            try
            {
                setDataSource(ds.Tables[RESULT_TABLE], queryType);
                setErrorSource(ds.Tables[ERROR_TABLE]);
                
                foreach (DataGridViewColumn col in _dataGrid.Columns)
                {
                    DataGridViewImageColumn imgCol = col as DataGridViewImageColumn;
                    if (imgCol != null)
                    {
                        // Zoom scales each image to fit its cell while keeping its proportions.
                        imgCol.ImageLayout = DataGridViewImageCellLayout.Zoom;
                    }
                }
            }
            catch (Exception e)
            {
                error(e);
            }
        }        

        /// <summary>
        /// A null or empty table clears the error look and shows the data grid. Any rows show the
        /// error grid and switch the header to its error look.
        /// </summary>
        private void setErrorSource(DataTable table)
        {
            searchHeader.IsError = table != null && table.Rows.Count > 0;
            _errorGrid.DataSource = searchHeader.IsError ? table : null;

            isShowError = _errorGrid.DataSource != null;

            if (_errorGrid.DataSource != null)
            {
                foreach (DataGridViewColumn col in _errorGrid.Columns)
                {
                    // Error columns share the grid width.
                    col.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                }                
            }
        }

        /// <summary>
        /// Only the first row of a detail result is used. The detail query's errors then replace
        /// the error grid's source. For example, 0 result rows with 1 error row skips the action
        /// and shows the error grid, while no errors shows the data grid again.
        /// </summary>
        private void resultAction(ResultQueryData result, Action<DataRow> action)
        {
            try
            {
                if (result.Result != null && result.Result.Rows.Count > 0)
                {
                    action(result.Result.Rows[0]);
                }
                
                setErrorSource(result.Error);
            }
            catch (Exception e)
            {
                error(e);
            }
        }

        private void detailAction(DataRow row)
        {
            // One adapter feeds both the vehicle view and the alert details view of the modal
            // dialog.
            TracerGuiRecordAdapter message = new TracerGuiRecordAdapter(new Details.DBMessage(row),  null);
            Details.EventViewForm eventViewer = new Details.EventViewForm{ vehicleViewer1 = { Message = message }, alertDetails1 = { Message = message }};
            eventViewer.ShowDialog(this);
        }

        private void detailsFinished(object sender, DRAREREX.Misc.ContainingEventArgs<ResultQueryData> e)
        {
            resultAction(e.Data, detailAction);
        }

        private void signAction(DataRow row)
        {
            Details.ImageViewForm form = new Details.ImageViewForm{ SignMessage = new Details.ImgSignMessage(row) };
            form.ShowDialog();
        }

        private void getSignFinished(object sender, DRAREREX.Misc.ContainingEventArgs<ResultQueryData> e)
        {
            resultAction(e.Data, signAction);
        }
        
        /// <summary>
        /// Finds the row's connection by its Tags value and calls spGetCamera with the detector id
        /// and this machine's name. It then reads camera_id, camera_ip and an back. A nonempty "an"
        /// value goes to the archive path; otherwise the camera monitor form gets the message with
        /// the camera id and IP. When no connection matches Tags, nothing happens.
        /// </summary>
        private void videoAction(DataRow row)
        {
            Details.DBMessage message = new Details.DBMessage(row);
            ConnectionHolder cn;
            if (_connections.TryGetValue(message.Tags, out cn))
            {
                ICommand cmd = (ICommand)cn.Connection.GetSP("spGetCamera", DatabaseSettings.Instance.Timeout);
                Trace.Write(string.Format("VehiclePlateSearch: spGetCamera Detector ID:{0} DST: {1} ",message.DetectorId,Environment.MachineName));
                // Each input uses its own length as its size; the outputs reserve 50, 50 and 5000
                // characters.
                cmd.SetParam("detector_id", message.DetectorId, message.DetectorId.Length, true);                
                cmd.SetParam("dst", Environment.MachineName, Environment.MachineName.Length, true);
                cmd.SetParam("camera_id", string.Empty, 50, false);
                cmd.SetParam("camera_ip", string.Empty, 50, false);
                cmd.SetParam("an", string.Empty, 5000, false);

                cmd.Execute();

                // The as operator gives null for an output that is not a string, such as DBNull.
                string camId = cmd.GetOutputParam("camera_id") as string;
                string ip = cmd.GetOutputParam("camera_ip") as string;
                string archAn = cmd.GetOutputParam("an") as string;

                Trace.Write(string.Format("VehiclePlateSearch: spGetCamera Detector ID:{0} DST: {1} Camera id {2} Camera ip: {3} ", 
                    message.DetectorId,Environment.MachineName,camId,ip));

                if (!string.IsNullOrEmpty(archAn))
                {
                    archAn = getSafeAccessPoint(archAn);
                    showArchAn(archAn, message.ReceivedTime);
                }
                else 
                {                    
                    _camMonitorForm.SetMessage(message,  camId, ip);
                }
                
            }
        }

        /// <summary>
        /// Parses the value as JSON and returns its AccessPoint member; for example
        /// {"AccessPoint":"x"} gives "x". Invalid JSON, a non-object, a missing key or a non-string
        /// value all throw inside the try and give an empty string.
        /// </summary>
        private static string getSafeAccessPoint(string value)
        {
            string ap = string.Empty;
            try
            {
                System.Web.Script.Serialization.JavaScriptSerializer sr = new System.Web.Script.Serialization.JavaScriptSerializer();
                dynamic dr = sr.DeserializeObject(value);

                ap = dr["AccessPoint"];
            }
            catch { }
            
            return ap;

            
        }

        private void showArchAn(string accessPoint, DateTime timestamp)
        {
        }

        private void videoArchFinished(object sender, DRAREREX.Misc.ContainingEventArgs<ResultQueryData> e)
        {
            resultAction(e.Data, videoAction);
        }

        /// <summary>
        /// Runs the detail query, then calls the handler. In a UI event the await resumes on the UI
        /// thread, so the handler can open dialogs. A null worker or handler does nothing.
        /// </summary>
        private async void execForCurrentRow(AbstractResultQuery worker, DRAREREX.Misc.ContainingEventHandler<ResultQueryData> handler)
        {
            if (worker != null && handler != null)
            {
                ResultQueryData result = await worker.Query(false, false, false);
                handler(this,  new DRAREREX.Misc.ContainingEventArgs<ResultQueryData>(result));
                
            }
        }

        private void _dataGridView_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (_query != null && _query.QueryType == QueryType.CONTACTS)
                return;

            // ModifierKeys must be exactly Control or exactly Shift; Ctrl+Shift, like no modifier,
            // opens details.
            switch (ModifierKeys)
            {
                case Keys.Control:
                    Sign_Click(sender, e);
                    break;
                case Keys.Shift:
                    VideoArch_Click(sender, e);
                    break;
                default:
                    Details_Click(sender, e);
                    break;
            }         
        }

        private void _dataGridView_KeyDown(object sender, KeyEventArgs e)
        {
            // e.Control is also true when other modifiers are held, so Ctrl+Shift+S still opens
            // the image view.
            if (e.Control)
            {
                switch (e.KeyCode)
                {
                    case Keys.S: Sign_Click(sender, e); break;
                    case Keys.M: VideoArch_Click(sender, e); break;
                    case Keys.D: Details_Click(sender, e); break;
                }                
            }
        }

        /// <summary>
        /// -1 when there is no grid or no current row.
        /// </summary>
        int currentRowIndex
        {
            get 
            {
                return (_dataGrid == null || _dataGrid.CurrentRow == null) ? -1 : _dataGrid.CurrentRow.Index; 
            }            
        }

        /// <summary>
        /// Indexes DefaultView, the view the grid displays, so a grid row index maps to the row the
        /// user sees. A missing table or index -1 throws; the exception is traced and the result is
        /// null.
        /// </summary>
        DataRow currentRow
        {
            get
            {                
                DataTable table = _dataGrid.DataSource as DataTable;
                try
                {
                    return table.DefaultView[currentRowIndex].Row;
                }
                catch (Exception e)
                {
                    error(e);
                }
                return null;
            }
        }

        private void error(Exception e)
        {
            DRAREREX.Misc.ExceptionHelper.Trace(e);             
        }

        private void setDataSource(DataTable table, QueryType queryType)
        {
            _dataGrid.SuspendLayout();            
            var scrollType =_dataGrid.ScrollBars;
            _dataGrid.ScrollBars = ScrollBars.None;
            // Only contacts results let the grid generate columns; other results rely on the
            // columns added below.
            _dataGrid.AutoGenerateColumns = queryType == QueryType.CONTACTS;
            // Mono paints from the first shown column of a scrolled grid, which it keeps after the
            // columns are gone: the grid is scrolled back to its start, as Mono's scroll bar does it.
            if (_dataGrid.HorizontalScrollingOffset != 0)
                foreach (HScrollBar bar in _dataGrid.Controls.OfType<HScrollBar>())
                {
                    bar.Value = 0;
                    typeof(DataGridView).GetMethod("OnHScrollBarScroll", BindingFlags.Instance | BindingFlags.NonPublic)?.Invoke(_dataGrid, new object[] { bar, new ScrollEventArgs(ScrollEventType.First, 0) });
                }
            _dataGrid.Columns.Clear();
            _dataGrid.DataSource = table;

            if (table != null)
            {
                if (queryType == QueryType.CONTACTS)
                {
                    // A name's position here is both its insert index and its DisplayIndex; for
                    // example plate_image goes to position 1. Columns not in the list are hidden.
                    List<string> visible = new List<string> { "frame_image", "plate_image", "numbers_text", "count" };
                    // Mono generates no column for byte[] data: each image column is added in its place.
                    foreach (DataColumn col in table.Columns)
                        if (col.DataType == typeof(byte[]) && !_dataGrid.Columns.Contains(col.ColumnName))
                            _dataGrid.Columns.Insert(visible.IndexOf(col.ColumnName), new DataGridViewImageColumn { Name = col.ColumnName, DataPropertyName = col.ColumnName });

                    foreach (DataGridViewColumn col in _dataGrid.Columns)
                    {
                        int index = visible.IndexOf(col.Name);
                        col.Visible = index != -1;
                        if (index != -1)
                        {
                            col.DisplayIndex = index;                            
                            if (!(col is DataGridViewImageColumn) && queryType == QueryType.CONTACTS)
                            {
                                col.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                            }
                        }
                    }
                }
                else
                {
                    
                    foreach (DataColumn col in table.Columns)
                    {                        
                        // The custom column lookup runs first, and onCreateColumn only fills in
                        // when it found nothing.
                        CreateColumnData create = new CreateColumnData(col);
                        
                        if (create.OriginalColumn != null)
                        {
                            _customColumns.TryGetValue(create.OriginalColumn.ColumnName, out create.CreatedColumn);
                        }                        
                        
                        onCreateColumn(create);
                        if (create.CreatedColumn != null)
                        {
                            create.CreatedColumn.Name = col.ColumnName;
                            // Cells bind by the table's column name, which is also the grid column
                            // Name matched against _fields below; set before the column is added,
                            // which Mono needs to bind its cells.
                            create.CreatedColumn.DataPropertyName = col.ColumnName;
                            // Frozen columns, which onCreateColumn gives to byte[] data, go to the
                            // front in reverse order. Table columns A (text), B (image) and C
                            // (image) end up as C, B, A.
                            if (create.CreatedColumn.Frozen)
                            {
                                _dataGrid.Columns.Insert(0, create.CreatedColumn);
                            }
                            else
                            {
                                _dataGrid.Columns.Add(create.CreatedColumn);
                            }
                        }
                    }                    
                }
            }


            // This also runs for contacts, so a contacts column not named in _fields ends up
            // hidden even if the visible list above showed it. It also overrides any hiding that
            // onCreateColumn did.
            if (_fields != null)
            {
                foreach (DataGridViewColumn col in _dataGrid.Columns)
                {
                    // The grid column's Name is the table column's name, and it is matched against
                    // Fld.Name.
                    Fld f = _fields.Find(o => o.Name == col.Name);
                    if (f != null)
                    {
                        col.HeaderText = f.Alias;
                    }
                    col.Visible = f != null;
                }
            }

            _dataGrid.ScrollBars = scrollType;
            _dataGrid.ResumeLayout();
        }
                
        /// <summary>
        /// One style object, shared by every DateTime column in every instance of this control.
        /// </summary>
        static DataGridViewCellStyle dateTimeStyle = new DataGridViewCellStyle
            {
                Format = VehicleTracerCommon.Formatted.DateTimeFormatted.Format,
                NullValue = null
            };
        
        /// <summary>
        /// Used only when no custom column matched. byte[] gives a frozen image column, bool gives
        /// a check box, and everything else gives a text column. Text columns are hidden for Guid
        /// data or for names in _HiddenColumns, and DateTime columns take the shared date format.
        /// For example, an int column named TotalRows is created hidden.
        /// </summary>
        private void onCreateColumn(CreateColumnData data)
        {            
            if (data.CreatedColumn == null)
            {                
                Type t = data.OriginalColumn.DataType;
                if (t == typeof(byte[]))
                {
                    data.CreatedColumn = new DataGridViewImageColumn();
                    data.CreatedColumn.Frozen = true;
                }
                else if (t == typeof(bool))
                {
                    data.CreatedColumn = new DataGridViewCheckBoxColumn();
                }
                else
                {
                    data.CreatedColumn = new DataGridViewTextBoxColumn();

                    bool hide = t == typeof(Guid) || Array.IndexOf(this._HiddenColumns, data.OriginalColumn.ColumnName) != -1;
                    data.CreatedColumn.Visible = !hide;

                    if (t == typeof(DateTime))
                    {
                        data.CreatedColumn.DefaultCellStyle = dateTimeStyle;
                    }
                }
            }
        }

        [Browsable(true)]
        public string HeaderText
        {
            get 
            {  
                return searchHeader.HeaderText; 
            }
            set 
            { 
                searchHeader.HeaderText = value;
            }
        }

        [Browsable(true)]
        public string InfoText
        {
            get 
            {  
                return searchHeader.InfoText; 
            }
            set 
            { 
                searchHeader.InfoText = value;
            }
        }

        /// <summary>
        /// Private: only onSearch switches the progress display.
        /// </summary>
        bool IsProgressed
        {
            get 
            { 
                return searchHeader.IsProgressed;
            }

            set 
            { 
                searchHeader.IsProgressed = value;
            }
        }

        [Browsable(true)]
        public Image CompleteBackGround
        {
            get 
            { 
                return searchHeader.CompleteBackGround; 
            }
            set 
            { 
                searchHeader.CompleteBackGround = value; 
            }
        }

        [Browsable(true)]
        public Image ErrorBackGround 
        {
            get 
            { 
                return searchHeader.ErrorBackGround; 
            }
            set 
            { 
                searchHeader.ErrorBackGround = value; 
            }
        }

        [Browsable(true)]
        public Image HeaderIcon 
        {
            get 
            { 
                return searchHeader.HeaderIcon; 
            }
            set 
            { 
                searchHeader.HeaderIcon = value; 
            }
        }

        private void _dataGridView_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (_query != null && _query.QueryType == QueryType.CONTACTS)
                return;

            // A right click on a body cell shows the menu at the cursor, but only while the
            // control is idle and not showing errors.
            if (e.Button == MouseButtons.Right && isCellOk(e) && Enabled && !searchHeader.IsError)
            { 
                contextMenuStrip1.Show(_dataGrid, _dataGrid.PointToClient(Cursor.Position)); 
            }
        }

        private void _dataGridView_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (_query != null && _query.QueryType == QueryType.CONTACTS)
                return;

            // Only a left click on the frames.time header, while the control is idle and has no
            // errors, reverses the sort and runs the last page again. It relies on _lastArgs from
            // an earlier page change.
            if (e.Button == MouseButtons.Left && isColumnFrameTimeOk(sender,e) && Enabled && !searchHeader.IsError)
            {                
                _isDesc = !_isDesc;
                onChangedPageProcess();
            }
        }

        private void _dataGridView_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // An image cell that holds no image (DBNull) shows none: Mono fails painting it
            // otherwise.
            if (e.Value == DBNull.Value && _dataGrid.Columns[e.ColumnIndex] is DataGridViewImageColumn)
            {
                // FormattingApplied keeps the grid from formatting the value again.
                e.Value = null;
                e.FormattingApplied = true;
            }
        }

        /// <summary>
        /// Mouse down comes before the click, so this makes the clicked row current before the
        /// context menu or double-click action reads currentRow.
        /// </summary>
        private void _dataGridView_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (_query != null && _query.QueryType == QueryType.CONTACTS)
                return;

            if (isCellOk(e))
            {
                _dataGrid.CurrentCell = _dataGrid.Rows[e.RowIndex].Cells[e.ColumnIndex];                
            }
        }

        private bool isCellOk(DataGridViewCellMouseEventArgs e)
        {            
            return e.RowIndex >= 0 && e.ColumnIndex >= 0;
        }

        private bool isColumnFrameTimeOk(object sender, DataGridViewCellMouseEventArgs e)
        {
            // RowIndex -1 is the header row.
            if (e.RowIndex < 0 && e.ColumnIndex >= 0)
            {
                DataGridView d = sender as DataGridView;
                return ColumnIsTime(d.Columns[e.ColumnIndex]);
            }
            return false;
        }

        private bool ColumnIsTime(DataGridViewColumn column)
        {
            return column.Name == "frames.time";
        }


        /// <summary>
        /// Hands the grid back to DataGridViewHolder and closes the camera form; no search or print
        /// may follow.
        /// </summary>
        public void Release()
        {
            releaseGridView();
            if (_camMonitorForm != null)
            {
                _camMonitorForm.DoClose();
                _camMonitorForm = null;
            }
        }

        private async Task addConnection(AbstractResultQuery q)
        {
            await q.AddConnections(_connections.Values);
        }

        /// <summary>
        /// The total comes from the pager. Above 1000 rows the user must answer Yes, and any other
        /// answer returns without a message. The new query uses the current selected fields, the
        /// current query's filter, sort and contact filter, and every known connection. Zero rows
        /// or no query reports NothingToPrintException, and any exception is shown in a message box
        /// rather than thrown.
        /// </summary>
        public async Task PrintPage(string searchNumber)
        {
                                   

            try
            {
                int total = pagingCtrl1.ItemsCount;

                if (total > SearchPanelControl.MAX_PRINT_RECORDS)
                {
                    DialogResult mr = MessageBox.Show(this,
                        string.Format(Resource1.TooMuchToPrint, total),
                        Resource1.TooMuchToPrintCaption, MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question);

                    if (mr != DialogResult.Yes)
                    {
                        return;
                    }
                }

                if (total > 0 && _query != null)
                {
                    ROOT r = new ROOT();
                    var select = QuerySchema.GetSelectedFields();
                    
                    // When the preview frame is selected, frames.frame is added as well, aliased
                    // to its own name.
                    if (select.FldCollection.Exists(x => x.Name == "frames.preview_frame"))
                    {
                        select.Add(new Fld { Name = "frames.frame", Alias = "frames.frame" });
                    }

                    r.SelectCollection.Add(select);
                    
                    r.FilterCollection = _query.Configure.FilterCollection;
                    r.SortCollection = _query.Configure.SortCollection;

                    ElementResultQuery q = new ElementResultQuery(this, _query.QueryType, r, this._query.ContactFilter, false);
                    await addConnection(q);

                    ResultQueryData data = await q.Query(false, false, false);

                    // Query types other than events and contacts are logged as plate prints.
                    string actionType = "PRINT_PLATES";

                    switch (_query.QueryType)
                    {
                        case QueryType.EVENTS: actionType = "PRINT_EVENTS"; break;
                        case QueryType.CONTACTS: actionType = "PRINT_CONTACTS"; break;
                    }

                    await q.InsertLog(_userName, actionType);
                    if (_query.QueryType == QueryType.CONTACTS)
                    {
                        // Contacts print straight from the result table with the search number and
                        // do not go through pw_OnPrint.
                        ContactRow[] rows = EntitySerializer.ToContactRows(data.Result);
                        new TracerPrinter().Print(rows, searchNumber);
                    }
                    else
                    {
                        List<TracerGuiRecordAdapter> container = new List<TracerGuiRecordAdapter>();
                        
                        foreach (DataRow row in data.Result.Rows)
                        {
                            container.Add(new TracerGuiRecordAdapter(new Details.DBMessage(row), null));
                        }

                        pw_OnPrint(new PrintWorkerResult(container));
                    }
                }
                else
                {
                    pw_OnPrint(new PrintWorkerResult(new NothingToPrintException()));
                }
            }
            catch (Exception e)
            {
                pw_OnPrint(new PrintWorkerResult(e));
            }
        }

        /// <summary>
        /// Errors become a message box; a successful result goes to the printer.
        /// </summary>
        private void pw_OnPrint(PrintWorkerResult res)
        {
            if (res.IsError)
            {
                noPrint(res.ErrorException.Message);
            }
            else
            {
                new TracerPrinter().Print( res.Result );
            }
        }

        private void noPrint(string reason)
        {
            MessageBox.Show(this, reason, Resource1.PrintImpossible, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        /// <summary>
        /// Exactly one of the two grids is visible at any time.
        /// </summary>
        private bool isShowError
        {
            get
            {
                return _errorGrid.Visible;
            }
            set
            {
                _errorGrid.Visible = value;
                _dataGrid.Visible = !_errorGrid.Visible;
            }
        }

        /// <summary>
        /// In error state, double-clicking the header switches between the errors and the data.
        /// </summary>
        private void searchHeader_DoubleClick(object sender, EventArgs e)
        {
            if (searchHeader.IsError)
            {
                isShowError = !isShowError;
            }
        }


        /// <summary>
        /// Builds a message from the current row and runs a DetailResultQuery on the connection
        /// whose Key equals the row's Tags. execForCurrentRow is not awaited, so the REQUEST_DETAIL
        /// log is written while the detail query may still be running.
        /// </summary>
        private async  void executeDetail(DRAREREX.Misc.ContainingEventHandler<ResultQueryData> handler)
        {           
            Details.DBMessage message = new Details.DBMessage(currentRow);
            ConnectionHolder cn;
            if (_connections.TryGetValue(message.Tags, out cn))
            {
                DetailResultQuery result = new DetailResultQuery(this, message, cn);
                await result.AddConnection(cn);
                execForCurrentRow(result, handler);
                await _query.InsertLog(_userName, "REQUEST_DETAIL");
            }            
        }

        private void Sign_Click(object sender, EventArgs e)
        {
            executeDetail(getSignFinished);
        }

        private void Details_Click(object sender, EventArgs e)
        {
            executeDetail(detailsFinished);
        } 
        
        private void VideoArch_Click(object sender, EventArgs e)
        {
            executeDetail(videoArchFinished);
        }

        /// <summary>
        /// Starts an external search for the current row's plate, turning each CRLF into "__"; for
        /// example "AB\r\n123" becomes "AB__123". It needs a current row, an ExternalFind and
        /// numbers.text among _fields, and any exception is traced.
        /// </summary>
        private void SearchToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
            if (currentRowIndex != -1 && ExternalFind != null)
            {
                Fld f = _fields.Find(o => o.Name == "numbers.text");
                if (f != null)
                {
                    Details.DBMessage message = new Details.DBMessage((_dataGrid.Rows[currentRowIndex].DataBoundItem as DataRowView).Row);
                    string searchValue = message.Plate;
                    searchValue = searchValue.Replace("\r\n", "__");
                    ExternalFind.FindNow(searchValue);
                }
            }
            }
            catch (Exception ex) 
            {
                DRAREREX.Misc.ExceptionHelper.Trace(ex);
            }
        }

        private void contextMenuStrip1_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {            
            // With no current row, the menu is cancelled. The search item shows only when
            // numbers.text is a selected field.
            e.Cancel = currentRowIndex == -1;
            if(_fields != null)
                SearchToolStripMenuItem.Visible = _fields.Find(o => o.Name == "numbers.text") != null;
        }

        /// <summary>
        /// Does the same reset as Run but keeps the query, so the first page is fetched again with
        /// the new columns. Errors collected so far are cleared.
        /// </summary>
        public void UpdateFields(FldCollection fields)
        {
            setupCustomColumns(fields);
            createResultDataSet();
            _fields = fields;
            if (_query != null)
            {
                pagingCtrl1.QueryFirstPage();
            }
            
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: the header sits in row 0 and the pager in row 2. The constructor
        /// replaces the pager's page size of 10.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SearchPanelControl));
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.DetailsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.VideoArchToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.SearchToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.searchHeader = new SearchHeader();
            this.pagingCtrl1 = new DRAREREX.Misc.PagingControl.PagingCtrl();
            this.tableLayoutPanel1.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.searchHeader, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.pagingCtrl1, 0, 2);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.DetailsToolStripMenuItem,
            this.VideoArchToolStripMenuItem,
            this.SearchToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            resources.ApplyResources(this.contextMenuStrip1, "contextMenuStrip1");
            this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip1_Opening);
            // 
            // DetailsToolStripMenuItem
            // 
            this.DetailsToolStripMenuItem.Name = "DetailsToolStripMenuItem";
            resources.ApplyResources(this.DetailsToolStripMenuItem, "DetailsToolStripMenuItem");
            // 
            // VideoArchToolStripMenuItem
            // 
            this.VideoArchToolStripMenuItem.Name = "VideoArchToolStripMenuItem";
            resources.ApplyResources(this.VideoArchToolStripMenuItem, "VideoArchToolStripMenuItem");
            // 
            // SearchToolStripMenuItem
            // 
            this.SearchToolStripMenuItem.Name = "SearchToolStripMenuItem";
            resources.ApplyResources(this.SearchToolStripMenuItem, "SearchToolStripMenuItem");
            // 
            // searchHeader
            // 
            this.searchHeader.BackgroundImage = Properties.Resources.backgroundGradient;
            resources.ApplyResources(this.searchHeader, "searchHeader");
            this.searchHeader.CompleteBackGround = Properties.Resources.backgroundGradient;
            this.searchHeader.ErrorBackGround = Properties.Resources.backgroundGradientAllert;
            this.searchHeader.HeaderIcon = Properties.Resources.SearchICO;
            this.searchHeader.HeaderText = null;
            this.searchHeader.InfoText = null;
            this.searchHeader.IsProgressed = false;
            this.searchHeader.Name = "searchHeader";
            this.searchHeader.DoubleClick += new System.EventHandler(this.searchHeader_DoubleClick);
            // 
            // pagingCtrl1
            // 
            this.pagingCtrl1.BackColor = System.Drawing.SystemColors.Control;
            this.pagingCtrl1.CurrentPageIndex = 0;
            resources.ApplyResources(this.pagingCtrl1, "pagingCtrl1");
            this.pagingCtrl1.ItemsCount = 10;
            this.pagingCtrl1.MaxItemPerPage = 10;
            this.pagingCtrl1.Name = "pagingCtrl1";
            this.pagingCtrl1.OfText = "from";
            // 
            // SearchPanelControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "SearchPanelControl";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        
    }
}
