/*
 * Implements a plugin that opens a modal settings dialog from a parameter string and hands edited
 * settings back. OnPanelLoad reads the thin_settings parameter, passes it through
 * StringEncoder.DecodeBase64, builds the form, styles it and blocks on ShowDialog; OnPanelSave
 * then re-encodes the form's Value into a new message only when that dialog closed with OK.
 * Without an earlier OnPanelLoad, or after any other dialog result, OnPanelSave returns null.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using MdlContracts;
using DRAREREX.Misc;
using PeldeTra.UI;
using DRAREREX.AppSetting;
using DRAREREX.LocalizationForm;

namespace PeldeTra
{
    public class PluginImpl : IMdlPlugin, IDisposable
    {
        /// <summary>
        /// The one key used both to read incoming settings and to write outgoing ones.
        /// </summary>
        private const string THIN_SETTINGS = "thin_settings";

        private CALVARADetectorForm _form;

        public PluginImpl()
        {
            Trace.WriteLine("Calvara plugin impl created");

            IntellectRoot.InitRoot();
            UILocalizer.Get().LocalizeResource(typeof(Resource1));

            // Visual styles apply to controls created after this call, so it runs before any form
            // exists.
            Application.EnableVisualStyles();
        }

        private void initResources()
        {
            UILocalizer.Get().LocalizeResource(typeof(Resource1));
        }

        public void OnPanelLoad(string parameters)
        {
            Trace.WriteLine("Calvara plugin on panel load.");

            Msg msg = new Msg(parameters);
            var config = StringEncoder.DecodeBase64(msg.GetParam(THIN_SETTINGS));

            _form = new CALVARADetectorForm(config);
            Style.SetStyle(msg, _form);

            _form.ShowDialog();
        }

        public string OnPanelSave()
        {
            Trace.WriteLine("Calvara plugin on panel save.");

            // The null check covers a save without a prior load; the DialogResult check discards
            // edits from a cancelled or closed dialog.
            if (_form != null && _form.DialogResult == DialogResult.OK)
            {
                Msg msg = new Msg((string)null);
                msg.SetParam(THIN_SETTINGS, StringEncoder.EncodeBase64(_form.Value));
                return msg.ToString();
            }

            return null;
        }

        public Control GetControl()
        {
            return null;
        }

        public void Dispose()
        {
        }
    }
}
