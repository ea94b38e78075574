/*
 * Hosts the incidents tab: a list of incidents, a picture and three info labels for the selected
 * one, and buttons to clear the tab or print the selection. Incoming messages go to a
 * DetectorIncidents instance, which calls back to add or remove list rows. Each row's Tag holds
 * the event id used to look the incident up again for display, printing and overflow trimming.
 * InitTab must run before events arrive, because it builds the detector from the setup parameters
 * and attaches both callbacks.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using tv_module.CustomControls;


#endregion

namespace tv_module
{
    public class Parameters
    {
        public string lane;
        public string count;
    }

    /// <summary>
    /// записи из запроса
    /// </summary>
    public class CompressEventRecord
    {
        public string analytic_id;
        public List<Parameters> parameters;
    }

    /// <summary>
    /// записи из запроса
    /// </summary>
    public class ProtocolRecord
    {
        public string type;
        public string subtype;
        public List<Parameters> parameters;
    }

    public class Types
    {
        public string type;
        public string subtype;
    }

    public partial class IncidentPanel : UserControl
    {
        /// <summary>
        /// Placeholder detector with no callbacks; until InitTab replaces it, events are stored but
        /// no rows appear and no frames are fetched.
        /// </summary>
        private DetectorIncidents _detectorIncidents = new DetectorIncidents(true, 120);
        public IncidentPanel()
        {
            InitializeComponent();
            DRAREREX.LocalizationForm.UILocalizer.Get().Localize(this);
            this.BackColor = Colors.Ctrl;
        }


        /// <summary>
        /// кидает в лист инцидентов
        /// </summary>
        /// <param name="msg"></param>
        public void AddEvent(DRAREREX.Misc.Msg msg)
        {            
            if (_detectorIncidents != null)
            {
                _detectorIncidents.Add(msg);
            }
           
        }

        public void InitTab()
        {
            // Each call builds a fresh detector, so all stored incidents are dropped.
            _detectorIncidents = new DetectorIncidents(MainForm._SetupParams.AutoDelTwoPhase, MainForm._SetupParams.AutoDelSinglePhase);
            _detectorIncidents.UpadteListViewIncidents += new DetectorIncidents.OnUpadteListViewIncidents(UpadteListViewIncidents);
            _detectorIncidents.GetCamIp += new DetectorIncidents.OnGetCamIp(MainForm._SetupParams.GetCamIp);

            pictureBoxIncident.Image = null;
            SetLabelInfoText(null);
            
            // Rebuilds the two columns so repeated calls do not add duplicates.
            RemoveColums();
        }

        public void CleanTab()
        {
            InitTab();

            // Rows are cleared separately because the new detector starts empty and fires no
            // removals for the old incidents.
            listViewIncidents.Items.Clear();
        }

        private void RemoveColums()
        {
            listViewIncidents.Columns.Clear();

            columnObject.Width = 150;
            listViewIncidents.AddColumn(columnObject);

            listViewIncidents.AddColumn(columnIncident);
        }

        public void UpadteListViewIncidents(Incident incident, bool add)
        {
            if (incident != null)
            {
                if (add)
                {
                    List<string> rowData = new List<string>();
                    rowData.Add(MainForm._SetupParams.GetTsName(incident.tsId));    // "Объект"
                    rowData.Add(Localization.GetAnalyticName(incident.AnalyticId)); // "Событие"

                    incident.Item = new ListViewItem(rowData.ToArray());
                    // The tag is the event id, the key used by GetIncident and RemoveIncident.
                    incident.Item.Tag = incident.EventId;

                    listViewIncidents.Items.Add(incident.Item);

                    // The trim runs after the add so the new row counts toward the limit.
                    CheckMaxIncidents();
                }
                else
                {
                    // Removal uses the item stored on the incident when its row was added.
                    listViewIncidents.Items.Remove(incident.Item);
                }
            }
        }

        /// <summary>
        /// Проверка на максимальное количество Инцидентов
        /// </summary>
        private void CheckMaxIncidents()
        {
            // Only the oldest row, at index 0, is dropped, one per add; for example, with a limit
            // of 100 the 101st incident evicts the first and the count stays at 100.
            if (listViewIncidents.Items.Count > MainForm._SetupParams.MaxIncidents)
            {
                ListViewItem item = listViewIncidents.Items[0];
                // The detector entry is removed directly, so no callback fires and the row has to
                // be removed here.
                _detectorIncidents.RemoveIncident((string)item.Tag);
                listViewIncidents.Items.Remove(item);
            }
        }        

        private void listViewIncidents_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (listViewIncidents.SelectedItems.Count > 0)
            {
                ListViewItem item = listViewIncidents.SelectedItems[0];
                if (item != null)
                {
                    string eventId = (string)item.Tag;
                    Incident incident = _detectorIncidents.GetIncident(eventId);
                    if (incident != null)
                    {
                        // Image may still be null if the frame has not arrived yet.
                        pictureBoxIncident.Image = incident.Image;
                        SetLabelInfoText(incident);
                    }
                }
            }
        }

        /// <summary>
        /// Очистить поле
        /// </summary>
        private void listViewIncidents_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            // Blanks the picture and labels on each selection change, so deselecting leaves the
            // panel empty.
            pictureBoxIncident.Image = null;
            SetLabelInfoText(null);
        }

        private void CleanIncidents_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(StringResource.WARNING_CLEAN, StringResource.WARNING, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
            {
                CleanTab();
            }
        }

        private void buttonPrintIncidents_Click(object sender, EventArgs e)
        {
            // Prints only when the selected row's incident is still stored in the detector.
            if (listViewIncidents.SelectedItems.Count > 0)
            {
                ListViewItem item = listViewIncidents.SelectedItems[0];
                if (item != null)
                {
                    string eventId = (string)item.Tag;
                    Incident incident = _detectorIncidents.GetIncident(eventId);
                    if (incident != null)
                    {
                        Printer printer = new Printer();
                        printer.PrintIncident(incident);
                    }
                }
            }
        }

        private void SetLabelInfoText(Incident incident)
        {
            if (incident != null)
            {
                labelInfoCam.Text = Localization.FormatCamName(incident.CamId);
                labelInfoIncident.Text = Localization.FormatLabelInfoText(incident.Lane, incident.AnalyticId);
                // Time is stored in UTC and is shown here in local time.
                labelInfoDateTime.Text = incident.Time.ToLocalTime().ToString();
            }
            else
            {
                labelInfoCam.Text = string.Empty;
                labelInfoIncident.Text = string.Empty;
                labelInfoDateTime.Text = string.Empty;
            }
        }
    }
}
