using System.Collections.Generic;

namespace VehicleClassification.Categories
{
    /// <summary>
    /// Collection of classification.
    /// </summary>
    public class Classification
    {
        /// <summary>
        /// Bounds for the first category's From and the last category's To.
        /// </summary>
        private const double MIN_LENGTH = 0d;
        private const double MAX_LENGTH = 50d;

        /// <summary>
        /// Name of the classification.
        /// </summary>
        public string Name;

        /// <summary>
        /// List of categories.
        /// </summary>
        public List<Category> Categories
        {
            get
            {
                return _categories;
            }
            // Categories are attached in list order. Each is clamped against its neighbours as
            // they stand at that moment.
            set
            {
                _categories = value;
                if (_categories != null)
                    for (int i = 0; i < _categories.Count; i++)
                        _categories[i].SetParent(this, i);
            }
        }
        private List<Category> _categories;

        /// <summary>
        /// Lower limit for the category specified by index.
        /// </summary>
        public double MinValue(int index)
        {
            // Index 0 or below gets MIN_LENGTH. Otherwise this is the previous category's To, and
            // an index past the end uses the last one. Example: with 3 categories, index 5 reads
            // categories[2].To.
            if (_categories == null || _categories.Count == 0 || index <= 0)
                return MIN_LENGTH;

            int idx = System.Math.Min(index - 1, _categories.Count - 1);
            return _categories[idx].To;
        }

        /// <summary>
        /// Upper limit for the category specified by index.
        /// </summary>
        public double MaxValue(int index)
        {
            // The last index, or any index beyond it, gets MAX_LENGTH. A negative index reads
            // categories[0].From.
            if (_categories == null || _categories.Count == 0 || index >= _categories.Count - 1)
                return MAX_LENGTH;

            int idx = System.Math.Max(index + 1, 0);
            return _categories[idx].From;
        }

        /// <summary>
        /// Append new category to the list.
        /// </summary>
        public void AddCategory()
        {
            if (_categories == null)
                _categories = new List<Category>();

            // The new category starts at the previous To with zero width and matches nothing until
            // To is raised. Its index equals Count, so its upper limit is MAX_LENGTH.
            int index = _categories.Count;
            Category category = new Category();
            category.From = MinValue(index);
            category.To = category.From; // category with zero length
            category.SetParent(this, index);
            _categories.Add(category);
        }

        /// <summary>
        /// Find appropriate category for the specified length value.
        /// </summary>
        public Category FindCategory(double length)
        {
            // The first matching category wins. No match, or no list at all, gives Category.Empty.
            if (_categories != null)
                foreach (Category category in _categories)
                    if (category.Contains(length))
                        return category;
            return Category.Empty;
        }
    }
}
