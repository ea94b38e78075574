/*
 * A read-only scrolling text box that shows the alarm of the message it is given.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace VehicleTracerCommon.GUI
{
    /// <summary>
    /// The alarm of a message: its reason, time and comments, one a line.
    /// </summary>
    public class AlertDetails : UserControl
    {
        private readonly TextBox _text = new TextBox { Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical };
        private TracerGuiRecordAdapter _message;

        public AlertDetails()
        {
            Controls.Add(_text);
        }

        public TracerGuiRecordAdapter Message
        {
            get { return _message; }
            set
            {
                _message = value;
                // The lines appear in this order: reason, received time, comments header,
                // comments. Null or empty parts are skipped, so no blank lines appear. A null
                // message clears the box.
                _text.Text = value == null ? string.Empty : string.Join(Environment.NewLine,
                    new[] { value.AlarmReason, value.ReceivedTime, value.CommentsHeader, value.Comments }.Where(line => !string.IsNullOrEmpty(line)));
            }
        }
    }
}
