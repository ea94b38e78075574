/*
 * Shows each row of one named DataSet table as its own read-only two-column grid of column caption
 * and value. The grids are stacked vertically in a panel, each under a numbered header label.
 * Setting DataSource or DataSourceName rebuilds the view. Grids and labels live in parallel lists
 * that are reused across rebuilds and grown only when a table has more rows than before.
 * IndentSize and GridHeight are read at rebuild time.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DRAREREX.LocalizationForm;

namespace DRAREREX.Misc.UI
{
	public class SingleRowsView : UserControl
	{
		private delegate void dSetCaption(string value);

		private string dataSourceName;

		/// <summary>
		/// Column names of the transposed tables; the grid columns bind to them through
		/// DataPropertyName.
		/// </summary>
		private readonly string fieldColumn = "field";

		private readonly string valueColumn = "value";

		private readonly Font _defaultFont = new Font("Tahoma", 10f);

		private object dataSource;

		private List<DataGridView> m_grids = new List<DataGridView>();

		private List<Label> m_labels = new List<Label>();

		private int indentSize = 5;

		/// <summary>
		/// Default header texts; the constructor's localization can replace them from resource
		/// entries such as "$this.FieldColumnName".
		/// </summary>
		private string fieldColumnName = "Ïîëå";

		private string valueColumnName = "Çíà÷åíèå";

		private string gridHeaderName = "Çàïèñü";

		public int gridHeight = 50;

		private IContainer components;

		private Label captionText;

		private Panel panelDataGrid;

		[Browsable(true)]
		public int IndentSize
		{
			get
			{
				return indentSize;
			}
			set
			{
				indentSize = value;
			}
		}

		[Browsable(true)]
		[Localizable(true)]
		public string FieldColumnName
		{
			get
			{
				return fieldColumnName;
			}
			set
			{
				fieldColumnName = value;
			}
		}

		[Browsable(true)]
		[Localizable(true)]
		public string ValueColumnName
		{
			get
			{
				return valueColumnName;
			}
			set
			{
				valueColumnName = value;
			}
		}

		[Browsable(true)]
		[Localizable(true)]
		public string GridHeaderName
		{
			get
			{
				return gridHeaderName;
			}
			set
			{
				gridHeaderName = value;
			}
		}

		[Browsable(true)]
		public string DataSourceName
		{
			get
			{
				return dataSourceName;
			}
			set
			{
				dataSourceName = value;
				// Rebuilds even when DataSource is unset, in which case the rebuild only removes
				// the existing grids.
				ReinicializeGrid();
			}
		}

		[Browsable(true)]
		public int GridHeight
		{
			get
			{
				return gridHeight;
			}
			set
			{
				gridHeight = value;
			}
		}

		public SingleRowsView()
		{
			InitializeComponent();
			// UILocalizer.Get is called from this assembly, so the satellite searched is this
			// library's own resource DLL.
			UILocalizer.Get().Localize(this);
		}

		[Browsable(true)]
		public object DataSource
		{
			get
			{
				return dataSource;
			}
			set
			{
				// Only a DataSet or null is accepted; anything else throws NotSupportedException
				// before the stored source changes.
				if (value == null || (value is DataSet))
				{
					dataSource = value;
					ReinicializeGrid();
					return;
				}
				throw new NotSupportedException();
			}
		}

		protected void SetCaption(string value)
		{
			captionText.Text = ((value != null) ? value : string.Empty);
		}

		[Browsable(true)]
		public string CaptionText
		{
			get
			{
				return captionText.Text;
			}
			set
			{
				// From a non-UI thread the caption is set through a blocking Invoke on the label's
				// thread.
				dSetCaption dSetCaption = SetCaption;
				if (captionText.InvokeRequired)
				{
					captionText.Invoke(dSetCaption, value);
				}
				else
				{
					dSetCaption(value);
				}
			}
		}

		protected void ReinicializeGrid()
		{
			// Old grids and labels leave the panel but stay in the lists for reuse by the next
			// rebuild.
			foreach (DataGridView m_grid in m_grids)
			{
				if (panelDataGrid.Controls.Contains(m_grid))
				{
					panelDataGrid.Controls.Remove(m_grid);
				}
			}
			foreach (Label m_label in m_labels)
			{
				if (panelDataGrid.Controls.Contains(m_label))
				{
					panelDataGrid.Controls.Remove(m_label);
				}
			}
			// Nothing is shown until both a DataSet and a table name are set and the named table
			// exists.
			if (DataSource == null || string.IsNullOrEmpty(DataSourceName))
			{
				return;
			}
			DataSet dataSet = (DataSet)DataSource;
			if (!dataSet.Tables.Contains(DataSourceName))
			{
				return;
			}
			DataTable dataTable = dataSet.Tables[DataSourceName];
			for (int i = 0; i < dataTable.Rows.Count; i++)
			{
				CreateDataGrid(i);
				panelDataGrid.Controls.Add(m_labels[i]);
				// Each grid is bound to a fresh transposed table built from row i.
				m_grids[i].DataSource = CreateDataTable(dataTable, i);
				m_grids[i].Visible = true;
				panelDataGrid.Controls.Add(m_grids[i]);
			}
		}

		protected DataTable CreateDataTable(DataTable table, int row)
		{
			// Only an index past the end is checked here; a negative index fails inside the Rows
			// indexer.
			if (row >= table.Rows.Count)
			{
				throw new ArgumentOutOfRangeException("row");
			}
			DataTable dataTable = new DataTable();
			dataTable.Columns.AddRange(new DataColumn[2]
			{
				new DataColumn(fieldColumn, typeof(string)),
				new DataColumn(valueColumn, typeof(string))
			});
			// Transposes one row, so columns Id and Name with row (7, "Bus") give rows ("Id", "7")
			// and ("Name", "Bus").
			foreach (DataColumn column in table.Columns)
			{
				DataRow dataRow = dataTable.NewRow();
				dataRow[0] = column.Caption;
				dataRow[1] = table.Rows[row][column];
				dataTable.Rows.Add(dataRow);
			}
			return dataTable;
		}

		protected void CreateDataGrid(int row)
		{
			// Both lists grow together, so index row exists in each.
			while (m_grids.Count <= row)
			{
				m_grids.Add(new DataGridView());
				m_labels.Add(new Label());
			}
			Label label = m_labels[row];
			label.Left = 0;
			// With IndentSize 5, label height 20 and GridHeight 50, row 0's label sits at 5 and
			// its grid at 25, and row 1's label sits at 80 and its grid at 100; this relies on
			// rows being laid out in order.
			label.Top = ((row > 0) ? (m_grids[row - 1].Bottom + IndentSize) : IndentSize);
			label.Width = panelDataGrid.ClientSize.Width;
			label.Height = 20;
			label.Font = _defaultFont;
			// The header is the header text followed by a 1-based row number.
			label.Text = $"  {gridHeaderName} {row + 1}";
			label.TextAlign = ContentAlignment.MiddleLeft;
			label.ForeColor = captionText.ForeColor;
			label.BackColor = captionText.BackColor;
			label.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
			DataGridView dataGridView = m_grids[row];
			dataGridView.Left = 0;
			dataGridView.Top = label.Bottom;
			dataGridView.Width = panelDataGrid.ClientSize.Width;
			dataGridView.Height = GridHeight;
			dataGridView.ReadOnly = true;
			dataGridView.AllowUserToAddRows = false;
			dataGridView.AllowUserToDeleteRows = false;
			dataGridView.AllowUserToOrderColumns = false;
			dataGridView.AllowUserToResizeColumns = false;
			dataGridView.AllowUserToResizeRows = false;
			dataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
			dataGridView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
			dataGridView.RowHeadersVisible = false;
			dataGridView.ClipboardCopyMode = DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
			dataGridView.BackgroundColor = SystemColors.Window;
			dataGridView.DefaultCellStyle.BackColor = SystemColors.Window;
			dataGridView.DefaultCellStyle.Font = _defaultFont;
			dataGridView.Font = _defaultFont;
			// Columns are added only on a grid's first use, so later changes to FieldColumnName or
			// ValueColumnName do not rename headers on reused grids.
			if (dataGridView.Columns.Count == 0)
			{
				dataGridView.Columns.Add("field", FieldColumnName);
				dataGridView.Columns.Add("value", ValueColumnName);
				foreach (DataGridViewColumn column in dataGridView.Columns)
				{
					// The column names "field" and "value" match fieldColumn and valueColumn,
					// which binds them to CreateDataTable's output.
					column.DataPropertyName = column.Name;
				}
			}
			dataGridView.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
			panelDataGrid.Controls.Add(label);
			panelDataGrid.Controls.Add(dataGridView);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Text, position and size of the caption and panel come from this control's own resources
		/// through ApplyResources.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SingleRowsView));
			this.captionText = new System.Windows.Forms.Label();
			this.panelDataGrid = new System.Windows.Forms.Panel();
			this.SuspendLayout();
			// captionText
			this.captionText.AccessibleDescription = null;
			this.captionText.AccessibleName = null;
			resources.ApplyResources(this.captionText, "captionText");
			this.captionText.AutoEllipsis = true;
			this.captionText.BackColor = System.Drawing.SystemColors.ActiveCaption;
			this.captionText.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.captionText.Name = "captionText";
			// panelDataGrid
			this.panelDataGrid.AccessibleDescription = null;
			this.panelDataGrid.AccessibleName = null;
			resources.ApplyResources(this.panelDataGrid, "panelDataGrid");
			this.panelDataGrid.BackgroundImage = null;
			this.panelDataGrid.Font = null;
			this.panelDataGrid.Name = "panelDataGrid";
			// SingleRowsView
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackgroundImage = null;
			this.Controls.Add(this.panelDataGrid);
			this.Controls.Add(this.captionText);
			this.Font = null;
			this.Name = "SingleRowsView";
			this.ResumeLayout(false);
		}
	}
}
