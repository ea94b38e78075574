/*
 * Modal dialog for adding a note to a message. It shows the message's existing comments and plate,
 * and on OK raises OnChangeMessage with a WriteNote change carrying the new text before closing
 * with a true result.
 */
using System;
using System.Windows;
using VehicleTracerCommon;
using VehicleTracerCommon.Interfaces;
using DRAREREX.Misc;

namespace VehicleTraceUI.Windows
{
    public partial class Comments : WinModal
    {
        private static string COMMENTS_FORM_CAPTION = "CommentsFormCaption";
        private static string CAPTION_FORMAT = "{0} {1}:";

        public event EventHandler<MessageChangeArgs> OnChangeMessage;

        private IGuiMessage _message;

        public Comments(IGuiMessage message)
        {
            InitializeComponent();
            DRAREREX.Misc.UICtrl.UIMoveController.Handle.Add(new DRAREREX.Misc.UICtrl.WpfForm(this), true);
            _message = message;
            if (_message != null)
            {
                BoxExisting.Text = _message.Comments;
                // FindResource throws when the key is absent; the null check only guards a
                // resource that is not a string. E.g. caption "Note" and plate "AB123" give the
                // title "Note AB123:".
                string caption = FindResource(COMMENTS_FORM_CAPTION) as string;
                if (caption != null)
                {
                    Title = string.Format(CAPTION_FORMAT, caption, _message.Plate);
                    CaptionHeaderText.Text = caption + " ";
                    CaptionPlateText.Text = _message.Plate;
                    CaptionPlateText.FlowDirection = _message.PlateFlowDirection;
                }
            }
            BoxNew.Focus();
        }

        public override void OnOk(object sender, RoutedEventArgs e)
        {
            // With no message the dialog still closes as accepted but raises nothing.
            if (_message != null)
            {
                CSU.Call<MessageChangeArgs>(this,
                    OnChangeMessage,
                    new MessageChangeArgs(MessageChange.WriteNote, _message) { Comments = BoxNew.Text });
            }
            base.OnOk(sender, e);
        }
    }
}
