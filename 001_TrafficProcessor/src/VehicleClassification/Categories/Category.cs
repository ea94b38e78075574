namespace VehicleClassification.Categories
{
    /// <summary>
    /// Category for one vehicle.
    /// </summary>
    public class Category
    {
        /// <summary>
        /// Name of the category.
        /// </summary>
        public string Name;

        private double _from;
        private double _to;

        private Classification _classification;
        private int _index;

        /// <summary>
        /// Singleton object, representing "unknow" category.
        /// </summary>
        public static Category Empty
        {
            // A shared instance with no parent. From and To stay 0, so Contains is false for every
            // length.
            get
            {
                if (_empty == null)
                {
                    _empty = new Category();
                    _empty.Name = Misc.UNKNOWN_CLASS;
                }
                return _empty;
            }
        }
        private static Category _empty;

        /// <summary>
        /// Lower value.
        /// </summary>
        public double From
        {
            get
            {
                return _from;
            }
            // When attached, From is clamped between the previous category's To and this To.
            // Example: previous To 5 and own To 12 turn 3 into 5.
            set
            {
                if (_classification != null)
                    _from = clampUD(value, _classification.MinValue(_index), To);
                else
                    _from = value;
            }
        }

        /// <summary>
        /// Upper value.
        /// </summary>
        public double To
        {
            get
            {
                return _to;
            }
            // When attached, To is clamped between this From and the next category's From.
            set
            {
                if (_classification != null)
                    _to = clampUD(value, From, _classification.MaxValue(_index));
                else
                    _to = value;
            }
        }

        /// <summary>
        /// Assigns classifiction to the category and index in the classification.
        /// </summary>
        public void SetParent(Classification classification, int index)
        {
            // The self-assignments push the current values through the clamps. To is clamped first
            // against the old From, then From against the new To.
            _classification = classification;
            _index = index;
            To = To;
            From = From; // turn clamps on
        }

        /// <summary>
        /// Determine if value belongs to the category.
        /// </summary>
        public bool Contains(double length)
        {
            // The range is half-open. A length equal to To falls into the next category, and a
            // zero-width category contains nothing.
            return (length >= From && length < To);
        }

        #region Utils
        /// <summary>
        /// If down exceeds up, down wins because Max is applied last.
        /// </summary>
        private static double clampUD(double value, double down, double up)
        {
            return System.Math.Max(System.Math.Min(value, up), down);
        }
        #endregion
    }
}
