/*
 * Runs the tracer's main form, which turns incoming core messages into calls on its tracer clients
 * and sends client activity back to the core. ProcessMessage looks up each message's Action in a
 * table filled by the constructor and runs the matching handler. Camera, radar and detector
 * updates go into the global settings, and database messages become error records and tracer
 * messages on the client the message names. Server event changes are fanned out to all clients,
 * with a per-source counter that decides how many repeats to skip. Clients made in CreateClient
 * report errors, changes, archive requests and external-database heartbeats back through events
 * handled here.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DRAREREX.GUI;
using DRAREREX.LocalizationForm;
using DRAREREX.Misc;
using VehicleTracer.Interfaces;
using VehicleTracer.Intellect;
using VehicleTracerCommon;
using VehicleTracerCommon.Interfaces;
using VehicleTracerCommon.Entities;
namespace VehicleTracer.GUI
{
  public partial class MainForm : BaseMainForm
  {
    private delegate void MessageHandler(Msg msg);

    /// <summary>
    /// Maps a message Action string to its handler; several actions share onServerEventChanged.
    /// </summary>
    private Dictionary<string, MessageHandler> _handlers = new Dictionary<string, MessageHandler>();
    /// <summary>
    /// Per source Guid countdown set by onServerEventChanged; an entry's presence means later
    /// messages from that source are skipped until it is removed.
    /// </summary>
    private Dictionary<Guid, int> prevAlarms = new Dictionary<Guid, int>();
    public MainForm() 
    {
      // Controls must exist before the localizer can walk them.
      InitializeComponent();
      // localize.
      UILocalizer.Get().Localize(this);
      // register handler.
      _handlers["SEARCH_RESULT_XML"] = onDbFound;
      _handlers["PROCESS_EVENT_CHANGED"] = onServerEventChanged;
      _handlers["MANUAL_EVENT_CHANGED"] = onServerEventChanged;
      _handlers["SET_EVENT_COMMENT_CHANGED"] = onServerEventChanged;
      _handlers["UPDATE_ULPR"] = onUpdateDetector;
      _handlers["UPDATE_CAM"] = onUpdateCamAction;
      _handlers["UPDATE_RADAR"] = onUpdateRadarAction;
      _handlers["ERROR"] = onDbError;
      _handlers["STATUS"] = onStatus;
      _handlers["PROCESS_EVENT_PREPARE"] = onServerEventChanged;
      _handlers["PROCESS_EVENT_ERROR"] = onServerEventChanged;
      Text = "Vehicle tracer";
      // The tray icon shows the same title as the form.
      notifyIcon.Text = Text;
    }

    protected override int CoreObjectPort { get { return 2187; } }

    protected override DRAREREX.Clients.Interface.IITVClient CreateClient(DRAREREX.Misc.Msg msg)
    {
      // Before the window handle exists, no client is made and null goes back to the base.
      if (!IsHandleCreated)
        return null;
      // The form is passed as two constructor arguments; events are wired right after so nothing
      // the client raises later is lost.
      TracerClient client = new TracerClient(msg.SourceType, msg.SourceId, msg.GetParam("name"), this, this);
      client.OnError += processError;
      client.OnMessageChanged += onEventChanged;
      client.OnShowVideoArch += onShowVideoArch;
      client.OnBeatMissed += OnBeatMissed; 
      client.OnBeatRestored += OnBeatRestored;
      return client;
    }

    protected override void SetupClient(DRAREREX.Clients.Interface.IITVClient client, DRAREREX.Misc.Msg msg)
    {
      TracerClient infoClient = client as TracerClient;
      if (infoClient != null)
        infoClient.Setup(msg.CreateTracerClientSettings());
    }

    protected override void ProcessMessage(DRAREREX.Misc.Msg msg)
    {
      MessageHandler handler = null;
      // A null Action or an unregistered one leaves handler null, so the message falls through to
      // UnknownEvent.
      if (msg.Action != null)
        _handlers.TryGetValue(msg.Action, out handler);
      if (handler == null)
        handler = UnknownEvent;
      handler(msg);
    }

    protected override void ActivateClient(DRAREREX.Clients.Interface.IITVClient client, bool activate)
    {
      TracerClient infoClient = client as TracerClient;
      if (infoClient != null)
      {
        if (activate)
          infoClient.Activate();
        else
          infoClient.Deactivate();
      }
    }

    /// <summary>
    /// Detaches the error, change and video-archive handlers wired in CreateClient before the base
    /// removes the client.
    /// </summary>
    protected override void OnDeleteClient(DRAREREX.Clients.Interface.IITVClient client)
    {
      TracerClient infoClient = client as TracerClient;
      if (infoClient != null)
      {
        infoClient.OnError -= processError;
        infoClient.OnMessageChanged -= onEventChanged;
        infoClient.OnShowVideoArch -= onShowVideoArch;
      }
      base.OnDeleteClient(client);
    }

    private void onUpdateCamAction(Msg msg)
    {
      ICamSetting cam = msg.CreateCam();
      if (cam != null)
        GlobalSetting.Handle.SetSetting(cam.Id, cam);
    }

    private void onUpdateRadarAction(Msg msg)
    {
        IRadarSetting radar = msg.CreateRadar();
        if (radar != null)
            GlobalSetting.Handle.SetSetting(radar.Id, radar);
    }

    /// <summary>
    /// Finds the client addressed by the message's key; any client that is not a TracerClient gives
    /// null.
    /// </summary>
    private TracerClient getClient(Msg msg)
    {
      string key = Key(msg);
      if (msg == null)
        return null;
      return Clients.GetClient(key) as TracerClient;
    }

    private void onStatus(Msg msg)
    {
      TracerClient client = getClient(msg);
      if (client == null)
        return;
      client.OnStatus(msg.GetParam("source_type"), msg.GetParam("source_id"));
    }

    private delegate void LprDbBeatRestoredDelegate(TracerClient client, ContainingEventArgs<IObjectInfo> e);

    private void OnBeatRestored(object sender, ContainingEventArgs<IObjectInfo> e)
    {
        // Only heartbeats of objects typed "LPRDB" are handled.
        if (e != null && e.Data != null && e.Data.Type == "LPRDB")
        {
            if (InvokeRequired)
            {
                // Raised off the UI thread, so the work is queued asynchronously on the form's
                // thread and this call returns at once.
                BeginInvoke(new LprDbBeatRestoredDelegate(LprDbBeatRestored), new object[] {sender as TracerClient, e});
                return;
            }

            LprDbBeatRestored(sender as TracerClient, e);
        }
    }

    private void LprDbBeatRestored(TracerClient client, ContainingEventArgs<IObjectInfo> e)
    {
        if (client != null && e != null && e.Data != null)
        {
            // A throwaway message holding only the client id and base_id lets CreateDB resolve the
            // database record.
            Msg msg = new Msg(string.Empty, client.Id, string.Empty);
            msg.SetParam("base_id", e.Data.Id);
            //записываем ошибку.
            if (client.Errors != null)
            {
                SearchDatabase dbrecord = msg.CreateDB(client);
                if (dbrecord != null)
                {
                    // Logs a "connected" entry with status NA in the client's error list.
                    client.Errors.Add(new DBError(dbrecord, Resource1.ExternalDbConnected, string.Empty, ErrorStatus.NA));
                }
            }
        }
    }

    private delegate void LprDbBeatMissedDelegate(TracerClient client, ContainingEventArgs<IObjectInfo> e);

    private void OnBeatMissed(object sender, ContainingEventArgs<IObjectInfo> e)
    {
        if (e != null && e.Data != null && e.Data.Type == "LPRDB")
        {
            if (InvokeRequired)
            {
                BeginInvoke(new LprDbBeatMissedDelegate(LprDbBeatMissed), new object[] { sender as TracerClient, e });
                return;
            }

            LprDbBeatMissed(sender as TracerClient, e);
        }
    }

    private void LprDbBeatMissed(TracerClient client, ContainingEventArgs<IObjectInfo> e)
    {
        if (client != null && e != null && e.Data != null)
        {
            Msg msg = new Msg(string.Empty, client.Id, string.Empty);
            msg.SetParam("base_id", e.Data.Id);
            msg.SetParam("message", Resource1.ExternalDbDisconnected);
            // The disconnect text is put in the "message" parameter so CreateDBError builds the
            // record from it.
            IErrorRecord record = msg.CreateDBError(client);
            if (client.Errors != null && record != null)
                client.Errors.Add(record);                
        }
    }
        
    /// <summary>
    /// Unlike the heartbeat handlers, this goes through ReportError instead of adding to Errors
    /// directly.
    /// </summary>
    private void onDbError(TracerClient client, Msg msg)
    {
      if (client == null)
        return;
      IErrorRecord record = msg.CreateDBError(client);
      if (record != null)
      {
        client.ReportError(record);
      }
    }

    private void onDbError(Msg msg)
    {
      TracerClient client = getClient(msg);
      onDbError(client, msg);
    }

    private void onDbFound(Msg msg)
    {
      TracerClient client = getClient(msg);
      if (client == null)
        return;
      if (client.Errors != null)
      {
        SearchDatabase record = msg.CreateDB(client);
        if (record != null)
        {
          // The database record is added to the error list before the tracer message is delivered.
          client.Errors.Add(new DBError(record));
        }
      }
      client.PutMessage(msg.CreateTracerMessage(client));
    }

    private void onServerEventChanged(Msg msg)
    {
        //need to ensure that the same alarm msg pushed to each of the clients.
        if (!prevAlarms.ContainsKey(msg.SourceGuid))
        {
            // The counter counts every entry of Clients, including ones that are not TracerClient;
            // CreateChangesInfo is called once per TracerClient.
            prevAlarms[msg.SourceGuid] = 0;
            foreach (var c in Clients)
            {
                TracerClient client = c as TracerClient;
                if (client != null)
                {
                    client.ServerChangedMessage(msg.CreateChangesInfo());
                }
                prevAlarms[msg.SourceGuid]++;
            }
            // Doubling sets how many repeats are dropped: with 2 clients the count is 4, and the
            // next three messages from this source count it down 3, 2, 1, so all three are skipped
            // and the entry is removed at 1. With no clients the count stays 0 and the entry is
            // removed at once.
            prevAlarms[msg.SourceGuid] *= 2;
            if (prevAlarms[msg.SourceGuid] == 0)
                prevAlarms.Remove(msg.SourceGuid);
        

        }
        else
        {
            prevAlarms[msg.SourceGuid]--;
            if(prevAlarms[msg.SourceGuid] == 1)
            {
                prevAlarms.Remove(msg.SourceGuid);
            }
            
        }
    }
   
    private void onUpdateDetector(Msg msg)
    {
      IDetector detector = msg.CreateDetector();
      if (detector != null)
        GlobalSetting.Handle.SetSetting(detector.Id, detector);
    }

    private void processError(object sender, ContainingEventArgs<Exception> e)
    {
      WriteLine(e.Data.Message);
    }

    private void onEventChanged(object sender, ContainingEventArgs<MessageChangesInfo> e)
    {
      TracerClient client = sender as TracerClient;
      if (client != null)
        SendMsgToCore(e.Data.CreateChangedMessage(client.Id));
    }

    private void onShowVideoArch(object sender, ContainingEventArgs<MessageVideoArchInfo> e)
    {
      // Nothing is shown without a control monitor. SydelixSlaveCams must be non-null, because its
      // Length is read. Null cameras are skipped inside showArch.
      if (e != null && e.Data != null && e.Data.ControlMonitor != null)
      {
        showArch(e.Data.Cam, e.Data.ControlMonitor, e.Data.StartTime);
        showArch(e.Data.SecondaryCam, e.Data.ControlMonitor, e.Data.StartTime);
        for (int i = 0; i < e.Data.SydelixSlaveCams.Length; i++)
          showArch(e.Data.SydelixSlaveCams[i], e.Data.ControlMonitor, e.Data.StartTime);
      }
    }

    /// <summary>
    /// For a non-null camera, sends two messages to the control monitor: one activating the camera,
    /// then one seeking the archive to the timestamp.
    /// </summary>
    private void showArch(ICamSetting cam,
      TracerClientSettings.ControlMonitorType controlMonitor,
      DateTime timestamp)
    {
      if (cam != null)
      {
        Msg msg = new Msg(controlMonitor.Type, controlMonitor.Id, "ACTIVATE_CAM");
        msg.SetParam("__slave_id", Environment.MachineName);
        msg.SetParam("cam", cam.Id);
        msg.SetParam("slave_id", cam.Slave);
        SendMsgToCore(msg);
        // The same Msg is reused, so cam and slave ids set above are still sent with
        // ARCH_FRAME_TIME.
        msg.Action = "ARCH_FRAME_TIME";
        // Date goes as day-month-two-digit-year and time with milliseconds.
        msg.SetParam("date", timestamp.ToString("dd-MM-yy"));
        msg.SetParam("time", timestamp.ToString("HH:mm:ss.fff"));
        SendReactToCore(msg);
      }
    }    
  }
}
