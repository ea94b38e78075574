/*
 * Window that lays out a requested number of controls in a near-square grid, asking subscribers of
 * OnNeedControl for each control by index. SetItemCount picks the column and row counts, and
 * setupItems rebuilds the grid, filling cells row by row.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace VehicleTraceUI.Windows
{
    public partial class Crator : Window
    {
        public event CreateControlHandler OnNeedControl;

        public Crator()
        {
            InitializeComponent();
        }

        public void SetItemCount(int count)
        {
            // E.g. count 10 gives 4 columns and 3 rows; a count of 0 gives 0 columns, so
            // setupItems only clears the grid.
            int itemsW = (int) Math.Ceiling(Math.Sqrt(count));
            int itemsH = (int) Math.Ceiling((double)count / itemsW);

            setupItems(itemsW, itemsH, count);
        }

        // ------- private ----------

        private void setupItems(int itemsW, int itemsH, int count)
        {
            // updating layout
            MainGrid.Children.Clear();
            MainGrid.ColumnDefinitions.Clear();
            MainGrid.RowDefinitions.Clear();

            // Children and definitions are cleared first, so an empty or invalid layout leaves a
            // blank grid.
            if (itemsW < 1 || itemsH < 1 || count < 1)
                return;

            // add columns count
            GridLength gridLength = new GridLength(1.0 / itemsW, GridUnitType.Star);
            for (int i = 0; i < itemsW; ++i)
            {
                ColumnDefinition newColDef = new ColumnDefinition();
                newColDef.Width = gridLength;
                MainGrid.ColumnDefinitions.Add(newColDef);
            }

            // add rows count
            gridLength = new GridLength(1.0 / itemsH, GridUnitType.Star);
            for (int i = 0; i < itemsH; ++i)
            {
                RowDefinition newRowDef = new RowDefinition();
                newRowDef.Height = gridLength;
                MainGrid.RowDefinitions.Add(newRowDef);
            }

            // fill content
            for (int i = 0; i < count; ++i)
            {
                FrameworkElement newElem = createControl(i);
                if (newElem != null)
                {
                    // Row-major placement: with 4 columns, index 9 lands in row 2, column 1; a
                    // null control leaves its cell empty.
                    Grid.SetRow(newElem, i / itemsW);
                    Grid.SetColumn(newElem, i % itemsW);
                    MainGrid.Children.Add(newElem);
                }
            }
        }

        /// <summary>
        /// All subscribers share one args object, so the Control left there after the last handler
        /// is used; null without subscribers.
        /// </summary>
        private FrameworkElement createControl(int index)
        {
            if (OnNeedControl != null)
            {
                CreateControlEventArgs args = new CreateControlEventArgs(index);
                OnNeedControl(this, args);
                return args.Control;
            }
            return null;
        }

        // -------
        public delegate void CreateControlHandler(object sender, CreateControlEventArgs e);
        public class CreateControlEventArgs: EventArgs
        {
            public int ControlIndex;
            public FrameworkElement Control;

            public CreateControlEventArgs(int index)
            {
                ControlIndex = index;
            }
        }
    }
}
