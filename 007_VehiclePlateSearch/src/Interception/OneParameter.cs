/*
 * Defines per-field parameter rules. Check validates a value and Correct supplies a default. Each
 * subclass overrides one of them and then defers to the base, which accepts every value and
 * returns it unchanged. IsEmpty is the emptiness test that both kinds of override share.
 */
namespace Interception
{
    using System;
    using System.Windows.Forms;

    internal class OneParameter
    {
        public string Caption;
        public OneParameter(string caption)
        {
            this.Caption = caption;
        }

        public virtual bool Check(Object value)
        {
            return true;
        }

        public virtual Object Correct(Object value)
        {
            return value;
        }

        public static bool IsEmpty(Object value)
        {
            // Null, DBNull and any value whose ToString gives the empty string all count as empty,
            // so an empty string and a DBNull cell are treated alike.
            return (value == null) || (value == DBNull.Value) || (value.ToString() == string.Empty);
        }

        public bool ReadOnly { get; set; }
    }

    internal class RequiredParameter : OneParameter
    {
        public RequiredParameter(string caption)
            : base(caption)
        {
        }

        public override bool Check(Object value)
        {
            if (OneParameter.IsEmpty(value))
            {
                // The FieldEmpty resource is a format string; Caption fills its placeholder, so
                // the message names the field that was left empty, and then the value is rejected.
                MessageBox.Show(string.Format(VehiclePlateSearch.Resource1.FieldEmpty, Caption));
                return false;
            }
            return base.Check(value);
        }
    }

    internal class DateTimeParameter : OneParameter
    {
        public DateTimeParameter(string caption)
            : base(caption)
        {
        }

        public override Object Correct(Object value)
        {
            // An empty value is replaced with the local current time. A non-empty value passes
            // through unchanged.
            if (OneParameter.IsEmpty(value))
                value = DateTime.Now;
            return base.Correct(value);
        }
    }

    internal class GuidParameter : OneParameter
    {
        public GuidParameter(string caption)
            : base(caption)
        {
        }

        public override Object Correct(Object value)
        {
            // An empty value gets a freshly generated Guid, so every correction of an empty value
            // yields a different id.
            if (OneParameter.IsEmpty(value))
                value = Guid.NewGuid();
            return base.Correct(value);
        }
    }
}
