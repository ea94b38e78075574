/*
 * Pairs display text with a tag value for list controls. Two items are equal when their text
 * matches and their tags match, with tags compared element by element when both are List<object>.
 */
using System;
using System.Data.SqlTypes;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using VehiclePlateSearch.AdditionallyUI;

namespace VehiclePlateSearch.UI
{
    public class ContainerItem<T>
    {
        private string _text;

        private T _tags;

        // for days selected different time
        private List<T> _identicalTags = new List<T>();

        public ContainerItem(string textItem, T tags)
        {
            _text = textItem;
            _tags = tags;
            // The list starts out holding the constructor's tag, and the IdenticalTags setter can
            // replace it wholesale.
            _identicalTags.Add(tags);
        }

        public string Text
        {
            // A null _text becomes an empty string, so ToString and GetHashCode never see null.
            get { return !string.IsNullOrEmpty(_text) ? _text : string.Empty ; }
            set { _text = value; }
        }

        public T Tags
        {
            get { return _tags; }
            set { _tags = value; }
        }

        public List<T> IdenticalTags
        {
            get { return _identicalTags; }
            set { _identicalTags = value; }
        }


        public override string ToString()
        {
            return Text;
        }

        public bool IsEmpty()
        {
            // For a non-nullable value type T, _tags can never be null, so only the text decides.
            return string.IsNullOrEmpty(_text) || _tags == null;
        }

        public override bool Equals(object obj)
        {
            var item = obj as ContainerItem<T>;

            if (item == null)
            {
                return false;
            }

            // for dayskind comparing
            if ((Tags is List<object>) && (item.Tags is List<object>))
            {
                // Both tags are copied into new lists and compared in order with default element
                // equality: "Mon" with [1, 2] equals "Mon" with [1, 2] but not "Mon" with [2, 1].
                var firstFilter = new List<object>((List<object>)Convert.ChangeType(Tags, typeof(List<object>)));
                var secondFilter = new List<object>((List<object>)Convert.ChangeType(item.Tags, typeof(List<object>)));

                return Text == item.Text && firstFilter.SequenceEqual(secondFilter);
            }

            return Text == item.Text && object.Equals(Tags, item.Tags);
        }

        public override int GetHashCode()
        {
            // Based on Text only, so items that Equals treats as equal share a hash.
            return Text.GetHashCode();
        }
    }
}
