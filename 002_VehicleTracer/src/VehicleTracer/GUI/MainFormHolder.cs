/*
 * Drives one tracer message window hosted in a WPF form and routes that form's button events to
 * handlers. It keeps two MessagesList instances: one for messages under the user's stored filter,
 * and one for alarms under a fixed filter. Assigning TracerManager moves the error subscription
 * and reruns OnSettingsChanged, which reloads both filters. Secondary windows come from a static
 * factory, share static counters and an open-window registry, and keep their filter in memory. A
 * plate search tool runs as an external process fed by a temp settings file.
 */
namespace VehicleTracer.GUI 
{
  using System;
  using System.Diagnostics;
  using System.IO;
  using System.Linq;
  using System.Security.Cryptography;
  using System.Text;
  using System.Threading;
  using System.Windows;
  using DRAREREX.AppSetting;
  using DRAREREX.Misc;
  using DRAREREX.Misc.UICtrl;
  using DRAREREX.Serialization;
  using VehicleTraceUI.Windows;
  using VehicleTracer.Implementation;
  using VehicleTracer.Interfaces;
  using VehicleTracerCommon;
  using VehicleTracerCommon.Entities;

  internal class MainFormHolder : UIHolderBase, IArchErrorReporter
  {
    /// <summary>
    /// Title numbers count up across secondaries and reset only when every numbered one has closed.
    /// Opening three gives 1, 2, 3; closing all three zeroes both counters, so the next is 1, while
    /// with one still open the next gets 4. The memory saver is seeded before TracerManager is
    /// assigned, because that setter loads the filter through whichever saver is current.
    /// </summary>
    public static MainFormHolder CreateSecondaryForm(ITracerManager manager, Filter<ITracerMessage> filter)
    {
      _formNum++;
      var msgForm = new MainFormHolder(false);
      msgForm.UIForm.Title += string.Format(" - {0} ", _formNum);
      msgForm._filterSaver = new MemoryFilterSaver();
      if (manager != null && manager.Settings != null)
        msgForm._filterSaver.Save(manager.Settings.UserId, filter);
      _additionalForms.AddForm(manager, msgForm.UIForm);
      // On close the window is unregistered and the holder disposed, which also detaches it from
      // the manager.
      msgForm.UIForm.OnClosed += (sender, e) =>
      {
        ++_formClosed;
        if (_formClosed == _formNum)
          _formClosed = _formNum = 0;
        _additionalForms.RemoveForm(manager, msgForm.UIForm);
        msgForm.Dispose();
      };
      msgForm.TracerManager = manager;
      return msgForm;
    }

    private const string SEARCH_TOOL = "VehiclePlateSearch.run";
    private const string SETTINGS_FILE = "PlateSearchSettings_{0}.xml";
    private static int _formNum;
    private static int _formClosed;

    private static AdditionalForms _additionalForms = new AdditionalForms();
    private IFilterSaver _filterSaver = new RegistryFilterSaver();
    private Process _plateSearch;
    private MessagesList _messages;
    private MessagesList _alarms;
    private VehicleTraceUI.UserForm _wpfForm = new VehicleTraceUI.UserForm();
    private bool _mainForm = true;
    /// <summary>
    /// MD5 of the settings file that last started the search process; it stays empty until the
    /// first start.
    /// </summary>
    private string _hashSettings = string.Empty;

    public MainFormHolder(bool isMainForm)
    {
      _mainForm = isMainForm;
      _messages = new MessagesList();
      _alarms = new MessagesList();
      _alarms.OnInsertedToHead += onAlertInserted;

      UIForm.CannotClose = _mainForm;
      _wpfForm.IsSecondary = !_mainForm;
      _wpfForm.Messages = _messages;
      _wpfForm.OnSetupFilter += filterClick;
      _wpfForm.OnPrint += onPrint;
      _wpfForm.OnShowErors += errorsClick;
      _wpfForm.OnChangeMessage += onChangeMessage;
      _wpfForm.OnSearch += onSearch;
      _wpfForm.OnVideoArchive += onVideoArchive;
      _wpfForm.OnShowAll += showAllChanged;
      _wpfForm.OnHideProcessed += hideProcessedChanged;
    }

    /// <summary>
    /// Null becomes an empty filter and is not saved, so Show All leaves the stored filter intact
    /// and turning it off reloads it. A non-null filter is stored under the user id before being
    /// applied.
    /// </summary>
    public Filter<ITracerMessage> Filter
    {
      set
      {
        if (value == null)
          value = new Filter<ITracerMessage>();
        else if (HasSettings)
          _filterSaver.Save(TracerManager.Settings.UserId, value);
        _messages.Filter = value;
      }
    }

    /// <summary>
    /// The old manager's error event is unhooked before the base value changes. The handler then
    /// runs immediately so the error flag matches the new manager. Setting null, as Dispose does,
    /// detaches both lists as well.
    /// </summary>
    public override ITracerManager TracerManager
    {
      set
      {
        if (TracerManager != null && TracerManager.Errors != null)
          TracerManager.Errors.OnChange -= onErrorsUpdated;
        base.TracerManager = value;
        if (value != null && value.Errors != null)
        {
          value.Errors.OnChange += onErrorsUpdated;
          onErrorsUpdated(TracerManager.Errors, null);
        }
        _messages.TracerManager = value;
        _alarms.TracerManager = value;
        OnSettingsChanged(this, EventArgs.Empty);
      }
    }

    protected override void OnSettingsChanged(object sender, EventArgs e)
    {
      base.OnSettingsChanged(sender, e);
      // The stored filter is reapplied on each settings change, even while Show All is on.
      if (HasSettings)
      {
        _wpfForm.IsShortMode = TracerManager.Settings.NoFrames;
        Filter = loadFilter();
        updateAlarmsFilter();
        if (TracerManager.Settings.SingleAdditionalWindow)
          _additionalForms.OnlyOneShouldRemain(TracerManager);
      }
    }

    public override void Dispose()
    {
      // Clearing TracerManager first unsubscribes from the error event. Failures while stopping
      // the search process are only traced, so the form still closes.
      TracerManager = null;
      _alarms.Dispose();
      _messages.Dispose();
      try
      {
        if (_plateSearch != null && !_plateSearch.HasExited)
        {
          _plateSearch.ShutdownApplication();
          _plateSearch.Close();
        }
      }
      catch (Exception error) { Trace.TraceError(error.Message); }
      UIForm.Close();
      base.Dispose();
    }

    protected override IUIForm CreateUIForm()
    {
      return new WpfForm(_wpfForm);
    }

    protected override Window GetForm()
    {
      return _wpfForm;
    }

    protected override bool ApplyPosition
    {
      get 
      { 
        return _mainForm; 
      }
    }

    private void errorsClick(object sender, EventArgs e)
    {
      if (HasSettings)
      {
        var dlg = new VehicleTraceUI.Windows.Errors(TracerManager.Errors, TracerManager.Settings);
        dlg.Owner = _wpfForm;
        dlg.ShowDialog();
      }
    }

    private void onPrint(object sender, EventArgs e)
    {
      new VehicleTracerCommon.GUI.TracerPrinter().Print(_wpfForm.CurrentMessage as VehicleTracerCommon.GUI.TracerGuiRecordAdapter);
    }

    private void filterClick(object sender, EventArgs e)
    {
      if (HasSettings)
      {
        // The dialog starts from the stored filter, not the one on screen. On OK the result is
        // stored and Show All is cleared.
        var dlg = new VehicleTraceUI.Windows.Filters(loadFilter(), TracerManager.Settings);
        dlg.Owner = _wpfForm;
        if (dlg.ShowDialog() == true && dlg.Filter != null)
        {
          Filter = dlg.Filter;
          _wpfForm.IsShowAll = false;
        }
      }
    }

    private void showAllChanged(object sender, EventArgs e)
    {
      Filter = _wpfForm.IsShowAll ? null : loadFilter();
    }

    private void hideProcessedChanged(object sender, EventArgs e)
    {
      updateAlarmsFilter();
    }

    private void onChangeMessage(object sender, VehicleTracerCommon.Interfaces.MessageChangeArgs e)
    {
      if (e != null)
        ChangeMessage(e.Message as VehicleTracerCommon.GUI.TracerGuiRecordAdapter, e.Change, e.Comments);
    }

    /// <summary>
    /// Returns the file's MD5 as 32 lowercase hex characters; a null path throws, which onSearch
    /// catches.
    /// </summary>
    private string computeHash(string path)
    {
      var md5 = new MD5CryptoServiceProvider();
      using (var fs = new FileStream(path, FileMode.Open))
      {
        byte[] hash = md5.ComputeHash(fs);
        StringBuilder sb = new StringBuilder();
        foreach (byte b in hash)
          sb.Append(b.ToString("x2").ToLower());
        return sb.ToString();
      };
    }

    /// <summary>
    /// The tool is restarted when the settings file's hash differs from the one it started with.
    /// The first click starts it, and a repeat with unchanged settings only activates it. Changed
    /// settings stop and restart it, and an exited process is started again. Any error, including
    /// having no settings, is traced and ignored.
    /// </summary>
    private void onSearch(object sender, EventArgs e)
    {
      try
      {
        string filename = createSearchSettings();
        string newHash = computeHash(filename);
        if (newHash != _hashSettings)
        {
          if (_plateSearch != null)
          {
            _plateSearch.ShutdownApplication();
            _plateSearch.Close();
            _plateSearch = null;
          }
        }
        if (_plateSearch == null || _plateSearch.HasExited)
        {
          _hashSettings = newHash;
          var psi = new ProcessStartInfo(Path.Combine(IntellectSetting.Get().ModulesPath, SEARCH_TOOL), string.Format("\"{0}\"", filename)) { UseShellExecute = false };
          _plateSearch = Process.Start(psi);
        }
        else
          _plateSearch.ActivateApplicaton();
      }
      catch (Exception error) { Trace.TraceError(error.Message); }
    }

    /// <summary>
    /// Writes the current user's settings to a temp file named by manager id, overwritten on each
    /// call. Returns null without settings or when serialization fails.
    /// </summary>
    private string createSearchSettings()
    {
      if (HasSettings)
      {
        var settngs = TracerManager.Settings;
        Guid usrID;
        // A user id that does not parse falls back to a default Guid instead of failing.
        try { usrID = new Guid(settngs.UserId); }
        catch { usrID = new Guid(); }
        PlateSearchSettings ps = new PlateSearchSettings()
        {
          UserId = usrID,
          UserName = settngs.UserName,
          SelectedBases = settngs.EditableBases.Values.Where(o => settngs.SelectedBases.Contains(o.Id)).ToArray(),
          Detectors = settngs.AllDetectors.Values.ToArray(),
          ControlMonitor = settngs.ControlMonitor,
          DatabaseTimeout = settngs.DatabaseTimeout,
          Rights = settngs.Rights.Values.ToArray(),
          Persons = settngs.Persons.Values.ToArray(),
          AddDays = settngs.AddDays,
        };
        var fileName = Path.Combine(Path.GetTempPath(), string.Format(SETTINGS_FILE, TracerManager.Id));
        Trace.TraceInformation(string.Format("Create temp file: {0}", fileName));
        if (new XmlFileSerializer<PlateSearchSettings>(fileName).Serialize(ps))
          return fileName;
      }
      return null;
    }

    private void onErrorsUpdated(object sender, EventArgs e)
    {
      // Any status other than NoError sets the error indicator; a sender of another type is
      // ignored.
      var list = sender as VehicleTracerCommon.Interfaces.IErrorsList;
      if (list != null)
        _wpfForm.HasErrors = (list.Status != VehicleTracerCommon.Interfaces.ErrorStatus.NoError);
    }

    private void onAlertInserted(object sender, EventArgs e)
    {
      // Only the item at index 0 is examined after an insert to the head.
      if (_alarms.Count > 0)
        flash(_alarms[0] as VehicleTracerCommon.GUI.TracerGuiRecordAdapter);
    }

    private void flash(VehicleTracerCommon.GUI.TracerGuiRecordAdapter msg)
    {
      // Sound plays only in the main window and only for alarms that carry a sound. Playback is
      // queued on the thread pool so PlaySync does not block the UI.
      if (_mainForm && msg != null && msg.Message.Alarm is VehicleTracerCommon.IAlarmWithSound)
      {
        var alarm = msg.Message.Alarm as VehicleTracerCommon.IAlarmWithSound;
        if (!alarm.IsSoundPresent)
          return;
        try { ThreadPool.QueueUserWorkItem(playSound, alarm.Sound); }
        catch { }
      }
    }

    private void playSound(object state)
    {
      // A missing file, a null state or a playback error all end in the system exclamation sound
      // plus a SoundError report; only successful playback returns early. This runs on a pool
      // thread, so ReportError is called off the UI thread.
      string filename = (state != null) ? state.ToString() : string.Empty;
      try
      {
        if (File.Exists(filename))
        {
          using (var player = new System.Media.SoundPlayer(filename))
          {
            player.PlaySync();
            player.Dispose();
          }
          return;
        }
      }
      catch { }
      System.Media.SystemSounds.Exclamation.Play();
      TracerManager.ReportError(new SoundError(filename));
    }

    private void updateAlarmsFilter()
    {
      // Only a secondary window honours NoAlarms and drops its alarm list; the main window always
      // shows alarms. The alarm filter keeps each message whose alarm type differs from the empty
      // alarm, and with Hide Processed on, only those not yet accepted.
      if (!_mainForm && HasSettings && TracerManager.Settings.NoAlarms)
      {
        _alarms.Filter = null;
        _wpfForm.Alarms = null;
      }
      else
      {
        var factory = new RepositoryCriteries();
        var filter = new Filter<ITracerMessage>(factory);
        filter.AddCriteria("IntAlarmType", VehicleTracerCommon.Interfaces.FilterOperation.NotEqual, AlarmFactory.EmptyAlarm().ToInt());
        if (_wpfForm.IsHideProcessed)
          filter.AddCriteria("IsAccepted", VehicleTracerCommon.Interfaces.FilterOperation.Equal, false);
        _alarms.Filter = filter;
        _wpfForm.Alarms = _alarms;
      }
    }

    private Filter<ITracerMessage> loadFilter()
    {
      if (_filterSaver != null && HasSettings)
        return _filterSaver.Load(TracerManager.Settings.UserId);
      return null;
    }

    private void onVideoArchive(object sender, EventArgs e)
    {
      var msg = _wpfForm.CurrentMessage as VehicleTracerCommon.GUI.TracerGuiRecordAdapter;
      // Does nothing without a manager or a selected message.
      if (TracerManager != null && msg != null)
        TracerManager.ShowArchVideo(this, msg.Message.Detector.Id, msg.Message.CameraId, msg.Message.ReceivedTime);
    }

    void IArchErrorReporter.ShowVideoArchError(string errorText)
    {
      System.Windows.Forms.MessageBox.Show(errorText, Resource1.ErrorSetting, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
    }
  }
}
