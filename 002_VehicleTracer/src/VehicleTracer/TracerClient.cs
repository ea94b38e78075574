/*
 * Coordinates the tracer client. Messages and error reports from PutMessage and ReportError go
 * through CSU.BeginInvoke with _synchronize, then on to WaitingStorage and the ErrorsList. A
 * waiting message is accepted once its frame cache can be set, and at that point it enters the
 * event manager; deletions from the manager remove the frame and are raised again as
 * OnMessageDeleted. Setup applies settings, registers the forms, sets up detectors and registers
 * database objects with the heartbeat receiver, whose missed and restored keys become IObjectInfo
 * events.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

using VehicleTracerCommon;
using VehicleTracerCommon.Entities;
using VehicleTracerCommon.Interfaces;
using VehicleTracer.Interfaces;
using VehicleTracer.Implementation;
using VehicleTracer.AdditionalGUI;
using DRAREREX.Misc;
using DRAREREX.Misc.UICtrl;
using log4net;
using System.Globalization;
using System.Diagnostics;
using VehicleTracer.Intellect;
using VehicleTracer.Events;
using VehicleTracer.GUI;

namespace VehicleTracer
{
	internal class TracerClient : UIClient, ITracerManager, IErrorReporter, IFilterManager<ITracerMessage>
	{
		// Для синхронизации сообщений с интерфейсом, опрашиваемым по таймер
		private ISynchronizeInvoke _synchronize = null;
		/// <summary>
		/// Forms are created on first access through mainUserForm, alarmForm and monitorUserForm.
		/// The fields stay null until then, which CreateUserForm uses to tell whether an alarm form
		/// exists.
		/// </summary>
		private UIHolderBase _mainForm = null;
		private MonitorUserForm _monitorUserForm = null;
		private UIHolderBase _alarmForm = null;
		private IFilterManager<ITracerMessage> _filters = null;

		private IDetectorsConnector _detectors = null;
		private WaitingStorage _waitingStorage = null;

		private const int HEART_BEAT_SECONDS = 20;
		/// <summary>
		/// A message that cannot be placed stays waiting and is retried on later accepted pushes
		/// until it is 120 seconds older than its IncomingTime.
		/// </summary>
		private const int KEEP_IN_STORAGE_SECONDS = 120;


		#region Private fields
		/// <summary>
		/// Replaced by the object passed to Setup; before that a default TracerClientSettings is in
		/// use.
		/// </summary>
		public TracerClientSettings _settings = new TracerClientSettings();
		private IErrorsList _errors = new ErrorsList();
		private IEventManager _manager = new EventManager(0);
		private IFrameCache _cache = new FrameFileCache();
		private IHeartBeatReceiver<string> _beat = new HeartBeatReceiver<string>(new TimeSpan(0, 0, HEART_BEAT_SECONDS));
		/// <summary>
		/// Maps heartbeat keys built by createObjectInfoKey to the object they describe; only keys
		/// registered here by Setup lead to OnBeatMissed or OnBeatRestored.
		/// </summary>
		private Dictionary<string, IObjectInfo> _beatObjects = new Dictionary<string, IObjectInfo>();
		#endregion

		#region ctor and public methods
		public TracerClient(string type, string id, string name, ISynchronizeInvoke synchronize, Form owner)
			: base(type, id, name, owner)
		{
			if (synchronize == null)
				throw new ArgumentNullException("No object for synchronization");
			_synchronize = synchronize;
			
			_detectors = new DetectorsConnector(this);

			_filters = new FilterManager(_manager);
			_manager.OnDeleteEvent += messageDeleted;
			_beat.OnBeatMissed += onBeatMissed;
			_beat.OnBeatRestored += onBeatRestored;

			_waitingStorage = new WaitingStorage(putMessagePredicate,
				new TimeSpan(0, 0, KEEP_IN_STORAGE_SECONDS));
		}

        /// <summary>
        /// Получили изменение сообщения с сервера, сообщим об этом слушателям
        /// После этого каждый, кто использовал сообщение, получит изменения
        /// </summary>
        /// <param name="info"></param>
        public void ServerChangedMessage(MessageChangesInfo info)
		{
			_manager.ChangeEvent(info);
		}

		public IFrameCache FrameCache { get { return _cache; } }
		public TracerClientSettings Settings { get { return _settings; } }
		public IEventManager EventManager { get { return _manager; } }
		public IErrorsList Errors { get { return _errors; } }

		public void PutMessage(ITracerMessage msg)
		{
			// The message is not processed on the calling thread: doPutMessage runs through
			// CSU.BeginInvoke with _synchronize. WaitingStorage takes no lock of its own.
			CSU.BeginInvoke(_synchronize, doPutMessage, msg);
		}

		public void ReportError(IErrorRecord error)
		{
			CSU.BeginInvoke(_synchronize, newError, error);
		}

		public void ChangeMessage(MessageChangesInfo info)
		{
			// Unlike ServerChangedMessage, this raises OnMessageChanged directly and leaves the
			// event manager untouched.
			CSU.Call(this, OnMessageChanged, info);
		}

		public event ContainingEventHandler<MessageChangesInfo> OnMessageChanged = null;
		public event ContainingEventHandler<ITracerMessage> OnMessageDeleted = null;

		public event ContainingEventHandler<Exception> OnError = null;
		public event EventHandler OnSettingsChanged = null;

		public void SubscribeFilter(object owner, Filter<ITracerMessage> filter)
		{
			_filters.SubscribeFilter(owner, filter);
		}

		public void UnsubscribeFilter(object owner)
		{
			_filters.UnsubscribeFilter(owner);
		}

		public void Setup(TracerClientSettings settings)
		{
			_settings = settings;

			EventManager.EventListSize = settings.StoreCount;

			EventManager.IsDeleteAlarmWithNumber = settings.IsDeleteAlarmWithNumber;

			_cache.SetId(Id);

			// On a repeated Setup the forms already exist, and FormAdd removes each one before
			// adding it again, so each form keeps a single OnClosed handler.
			CreateUserForm();

			_detectors.Setup(settings);
			CSU.Call(this, OnSettingsChanged);
			// Each configured base becomes the heartbeat key "LPRDB" plus the base id, so base "3"
			// gives "LPRDB3", and Disconnect is called on it; a later OnStatus("LPRDB", "3")
			// connects the same key.
			foreach (string baseId in _settings.Bases.Keys)
			{
				string key = createObjectInfoKey("LPRDB", baseId);
				_beatObjects[key] = new ObjectInfo("LPRDB", baseId);
				_beat.Disconnect(key);
			}
		}

		#endregion

		#region private methods

		/// <summary>
		/// Plain concatenation with no separator; Setup and OnStatus must build keys the same way
		/// for heartbeat events to find their object.
		/// </summary>
		private string createObjectInfoKey(string type, string id)
		{
			return type + id;
		}


		/// <summary>
		/// Copies the display index and position onto the holder, then registers its UIForm with
		/// the move, show and hide flags from the settings.
		/// </summary>
		private void formAdd(UIHolderBase holder, UIClientSettings settings, bool mayHide)
		{
			holder.DisplayIndex = settings.DisplayIndex;
			holder.DrarerexPosition = settings.DrarerexPosition;

			FormAdd(holder.UIForm, settings.AllowedMove, settings.ShowForm, mayHide);
		}
		/// <summary>
		/// The main and monitor forms are always registered and hide while the client is inactive.
		/// The alarm form is registered only when it is configured to show or already exists, and
		/// its visibility does not depend on activation.
		/// </summary>
		private void CreateUserForm()
		{
			formAdd(mainUserForm, _settings.UISettings, true);

			monitorUserForm.MainGuiPosition = _settings.UISettings.DrarerexPosition;
			formAdd(monitorUserForm, _settings.MonitorUISettings, true);

			if(_settings.AlarmUISettings.ShowForm || _alarmForm != null)
				formAdd(alarmForm, _settings.AlarmUISettings, false);
		}

		/// <summary>
		/// Forms are disposed first, then CloseAll closes whatever is still managed, and only after
		/// that are the detectors, cache and heartbeat released.
		/// </summary>
		public override void Dispose()
		{
			mainUserForm.Dispose();
			monitorUserForm.Dispose();
			alarmForm.Dispose();

			// close any modal form. Free MyDialogBase
			CloseAll();

			_detectors.Dispose();
			_cache.Dispose();
			_beat.Dispose();
			base.Dispose();
		}

		private void doPutMessage(ITracerMessage msg)
		{
			_waitingStorage.Push(msg);
		}

		/// <summary>
		/// Returns true only when SetCache accepts the frame cache and the event has been set. A
		/// false result, or an exception reported through OnError, keeps the message in
		/// WaitingStorage.
		/// </summary>
		private bool putMessagePredicate(ITracerMessage msg)
		{
			try
			{
				if (msg.SetCache(_cache) == true)
				{
					_manager.SetEvent(msg);
					return true;
				}
			}
			catch (Exception ex)
			{
				CSU.Call(this, OnError, ex);
			}
			return false;
		}

		/// <summary>
		/// The frame is removed before OnMessageDeleted is raised; an exception from either step is
		/// reported through OnError instead of reaching the event manager.
		/// </summary>
		private void messageDeleted(object sender, ContainingEventArgs<ITracerMessage> e)
		{
			try
			{
				_cache.RemoveFrame(e.Data.Id);
				CSU.Call(this, OnMessageDeleted, e.Data);
			}
			catch (Exception ex)
			{
				CSU.Call(this, OnError, ex);
			}
		}

		private void onControlAdded(object sender, ContainingEventArgs<IUIForm> e)
		{
			// added and show forms without closing mark
			FormAdd(e.Data, true, true, true);
		}

		private void newError(IErrorRecord error)
		{
			Errors.Add(error);
		}
		#endregion

		#region UI objects
		private UIHolderBase mainUserForm
		{
			get
			{
				if (_mainForm == null)
				{
					_mainForm = new GUI.MainFormHolder(true);
					_mainForm.TracerManager = this;
				}
				return _mainForm;
			}
		}
		private UIHolderBase alarmForm
		{
			get
			{
				if (_alarmForm == null)
				{
					_alarmForm = new AlarmFormHolder();
					_alarmForm.TracerManager = this;
				}
				return _alarmForm;
			}
		}
		private MonitorUserForm monitorUserForm
		{
			get
			{
				if (_monitorUserForm == null)
				{
					_monitorUserForm = new GUI.MonitorUserForm();
					_monitorUserForm.TracerManager = this;
					_monitorUserForm.OnCtrlAdded += onControlAdded;
				}
				return _monitorUserForm;
			}
		}
		#endregion

		#region Arch show
		/// <summary>
		/// Show video archive for camera (detector)
		/// </summary>
		/// <param name="detectorId">Setting id detector</param>
		/// <param name="camId">If empty use settings detector camera</param>
		/// <param name="startTime">Time for start play and seek</param>
		public void ShowArchVideo(IArchErrorReporter archErrorReporter, string detectorId, string camId, DateTime startTime)
		{
			var currentCulture = CultureInfo.CurrentCulture;
			// проверка на наличие персидского календаря
			if (VehicleTracerCommon.MySettings.IsPersianCalendar)
			{
				// Перевод времени  c Персианского календаря в Григорианский
				var persianResultDateTime = new DateTime(startTime.Year, startTime.Month, startTime.Day, new PersianCalendar());
				var cultureCalendar = new GregorianCalendar();

				var year = cultureCalendar.GetYear(persianResultDateTime);
				var month = cultureCalendar.GetMonth(persianResultDateTime);
				var day = cultureCalendar.GetDayOfMonth(persianResultDateTime);
				// Only the year, month and day pass through PersianCalendar; hour to millisecond
				// are copied unchanged, and the result has DateTimeKind.Unspecified.
				startTime = new DateTime(year, month, day, startTime.Hour, startTime.Minute, startTime.Second, startTime.Millisecond);
			}


			// Each failed check below reports through archErrorReporter and returns without
			// raising OnShowVideoArch; with no reporter the request is only traced.
			if (archErrorReporter == null)
			{
				Trace.WriteLine("ShowArchVideo error 'archErrorReporter is NULL'");
				return;
			}

			if (_settings.ControlMonitor == null)
			{
				archErrorReporter.ShowVideoArchError(GUI.Resource1.ErrorControlMonitorSetup);
				return;
			}

			IDetector detector = GlobalSetting.Handle.GetSetting<IDetector>(detectorId);
			if (detector == null)
			{
				archErrorReporter.ShowVideoArchError(string.Format(GUI.Resource1.NotFoundDetectorSetting, detectorId));
				return;
			}
	
			ICamSetting cam = null;
			// An empty or null camId falls back to the detector's own camera; a camera without an
			// Id is treated as missing.
			if (string.IsNullOrEmpty(camId))
				cam = detector.Camera;
			else
				cam = GlobalSetting.Handle.GetSetting<ICamSetting>(camId);

			if (cam == null || string.IsNullOrEmpty(cam.Id))
			{
				archErrorReporter.ShowVideoArchError(string.Format(GUI.Resource1.ErrorDetectorCamSetup, detectorId));
				return;
			}

			// The secondary and slave cameras always come from the detector, even when camId
			// selected another primary camera.
			var archMessageInfo = new MessageVideoArchInfo(cam, detector.SecondaryCamera,
				detector.IntlabSlaveCams.ToArray(), _settings.ControlMonitor, startTime);

			CSU.Call(this, OnShowVideoArch, archMessageInfo);
		}

		public event ContainingEventHandler<MessageVideoArchInfo> OnShowVideoArch;

		#endregion


		/// <summary>
		///  показать состояние детектора и базы данных
		/// </summary>
		/// <param name="type"></param>
		/// <param name="id"></param>
		public void OnStatus(string type, string id)
		{
			// Uses the same key scheme as Setup, so OnStatus("LPRDB", baseId) connects a
			// registered database.
			_beat.Connect(createObjectInfoKey(type, id));
		}

		#region Proxy
		private IObjectInfo getObjectInfo(string key)
		{
			if (_beatObjects.ContainsKey(key))
			{
				return _beatObjects[key];
			}
			return null;
		}
		public event ContainingEventHandler<IObjectInfo> OnBeatMissed = null;
		public event ContainingEventHandler<IObjectInfo> OnBeatRestored = null;

		private void onBeatMissed(object sender, ContainingEventArgs<string> e)
		{
			IObjectInfo info = getObjectInfo(e.Data);
			if (info != null && OnBeatMissed != null)
			{
				OnBeatMissed(this, new ContainingEventArgs<IObjectInfo>(info));
			}
		}
		private void onBeatRestored(object sender, ContainingEventArgs<string> e)
		{
			IObjectInfo info = getObjectInfo(e.Data);
			if (info != null && OnBeatRestored != null)
			{
				OnBeatRestored(this, new ContainingEventArgs<IObjectInfo>(info));
			}
		}
		#endregion
	}
}
