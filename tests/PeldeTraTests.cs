/*
 * Runs a plugin's settings panel the way a host would. The settings are serialized to XML,
 * Base64-encoded into the thin_settings parameter of a message and passed to OnPanelLoad, which
 * opens a CALVARADetectorForm. A timer finds that form so the test can edit and close it, and
 * OnPanelSave then gives back what the plugin kept.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.Misc;
using DRAREREX.Serialization;
using PeldeTra;
using PeldeTra.UI;
using Xunit;

namespace Tests
{
    public class PeldeTraTests
    {
        /// <summary>
        /// Loads the panel with the settings given, and once its dialog is open lets answer edit
        /// it and choose how it closes.
        /// </summary>
        private static string Panel(CalvaraDetectorParams settings, Func<CALVARADetectorForm, DialogResult> answer)
        {
            var plugin = new PluginImpl();
            var timer = new Timer { Interval = 100 };
            // A WinForms timer ticks on the thread that started it, and only while a message loop
            // runs there, as the open dialog's loop does. Every 100 ms it looks for the form and
            // returns until the form exists.
            timer.Tick += (s, e) =>
            {
                var form = Application.OpenForms.OfType<CALVARADetectorForm>().FirstOrDefault();
                if (form == null)
                    return;
                timer.Stop();
                // Setting DialogResult on a form shown as a dialog closes it, which lets
                // OnPanelLoad return.
                form.DialogResult = answer(form);
            };
            timer.Start();
            var message = new Msg((string)null);
            message.SetParam("thin_settings", StringEncoder.EncodeBase64(XmlStringSerializer<CalvaraDetectorParams>.ToXML(settings)));
            plugin.OnPanelLoad(message.ToString());
            // The timer is disposed only once OnPanelLoad has returned, after the dialog has been
            // answered.
            timer.Dispose();
            return plugin.OnPanelSave();
        }

        [Fact]
        public void DialogOpensWithTheSettingsAndOkGivesTheEditedOnes()
        {
            var saved = Panel(new CalvaraDetectorParams { VodiCTL_VPW_IMAGE_THRESHOLD = 55 }, form =>
            {
                Assert.Equal(55, form.Params.VodiCTL_VPW_IMAGE_THRESHOLD);
                form.Params.VodiCTL_VPW_IMAGE_BLUR = 21;
                return DialogResult.OK;
            });
            var edited = new XmlStringSerializer<CalvaraDetectorParams>(StringEncoder.DecodeBase64(new Msg(saved).GetParam("thin_settings"))).Deserialize();
            Assert.Equal(55, edited.VodiCTL_VPW_IMAGE_THRESHOLD);
            Assert.Equal(21, edited.VodiCTL_VPW_IMAGE_BLUR);

            // On Cancel, OnPanelSave returns null.
            Assert.Null(Panel(new CalvaraDetectorParams(), form => DialogResult.Cancel));
        }
    }
}
