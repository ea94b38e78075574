/*
 * A control with two tickable numeric bounds in a captioned group box, which it turns into a range
 * filter through the filter creator it is given. An unticked bound reads as null, so the range can
 * be open on either side. Both spinners share the same allowed limits.
 */
using System.ComponentModel;
using System.Windows.Forms;
using DRAREREX.Misc.Database.Implementation;
using VehiclePlateSearch.Misc;
using VehicleTracerCommon.Interfaces;

namespace VehiclePlateSearch.UI
{
    /// <summary>
    /// A range of a number between MinAllowedValue and MaxAllowedValue: each bound is used when it is
    /// ticked, and the filter takes the values between them, bounds included.
    /// </summary>
    public class SpeedPanelFilter : UserControl, IUserFilterInterface, IResetable
    {
        private readonly GroupBox groupBox = new GroupBox { Dock = DockStyle.Fill };
        private readonly CheckBox useMinimum = new CheckBox { Text = ">=", AutoSize = true, Left = 8, Top = 20 };
        private readonly NumericUpDown minimum = new NumericUpDown { Left = 56, Top = 18, Width = 70 };
        private readonly CheckBox useMaximum = new CheckBox { Text = "<=", AutoSize = true, Left = 136, Top = 20 };
        private readonly NumericUpDown maximum = new NumericUpDown { Left = 184, Top = 18, Width = 70 };

        public SpeedPanelFilter()
        {
            groupBox.Controls.AddRange(new Control[] { useMinimum, minimum, useMaximum, maximum });
            Controls.Add(groupBox);
            Height = 50;
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(true)]
        public override string Text
        {
            get { return groupBox.Text; }
            set { groupBox.Text = value; }
        }

        [Browsable(true)]
        public string FilterName { get; set; }

        [Browsable(true)]
        public int MinAllowedValue
        {
            get { return (int)minimum.Minimum; }
            // One limit goes to both spinners, so neither bound can go below it.
            set { minimum.Minimum = maximum.Minimum = value; }
        }

        [Browsable(true)]
        public int MaxAllowedValue
        {
            get { return (int)maximum.Maximum; }
            set { minimum.Maximum = maximum.Maximum = value; }
        }

        public int? Minimum
        {
            // An unticked box gives null whatever the spinner shows. The spinner's decimal value
            // is cast to int.
            get { return useMinimum.Checked ? (int?)minimum.Value : null; }
            // Null only unticks the box and leaves the spinner's value alone. NumericUpDown throws
            // on a value outside its Minimum..Maximum.
            set { useMinimum.Checked = value.HasValue; if (value.HasValue) minimum.Value = value.Value; }
        }

        public int? Maximum
        {
            get { return useMaximum.Checked ? (int?)maximum.Value : null; }
            set { useMaximum.Checked = value.HasValue; if (value.HasValue) maximum.Value = value.Value; }
        }

        public Filter CreateFilter(IFilterCreator filterCreator)
        {
            // A hidden or disabled panel adds no criterion and returns null instead of a filter.
            if (!Enabled || !Visible)
                return null;
            return filterCreator.CreateRangeFilter(FilterName, Minimum, Maximum);
        }

        public void Reset()
        {
            Minimum = null;
            Maximum = null;
            // Nulling Minimum and Maximum leaves the spinners as they were, so they are moved
            // here. With limits 0 and 250, minimum shows 0 and maximum shows 250.
            minimum.Value = MinAllowedValue;
            maximum.Value = MaxAllowedValue;
        }
    }
}
