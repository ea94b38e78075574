namespace VehicleTracer.GUI
{
  using DRAREREX.Misc.UICtrl;
  using VehicleTracer.Interfaces;
  using VehicleTracerCommon;
  using VehicleTracerCommon.Entities;

  /// <summary>
  /// The alarm window: the message window of a secondary form, showing the alarms.
  /// </summary>
  internal class AlarmFormHolder : UIHolderBase
  {
    private readonly VehicleTraceUI.UserForm _window = new VehicleTraceUI.UserForm { IsSecondary = true };
    private readonly MessagesList _alarms = new MessagesList();

    public AlarmFormHolder()
    {
      // An alarm is any message whose alarm type differs from the empty alarm.
      var filter = new Filter<ITracerMessage>(new RepositoryCriteries());
      filter.AddCriteria("IntAlarmType", VehicleTracerCommon.Interfaces.FilterOperation.NotEqual, AlarmFactory.EmptyAlarm().ToInt());
      _alarms.Filter = filter;
      _window.Messages = _alarms;
    }

    public override ITracerManager TracerManager
    {
      set
      {
        base.TracerManager = value;
        _alarms.TracerManager = value;
      }
    }

    protected override IUIForm CreateUIForm()
    {
      return new WpfForm(_window);
    }

    protected override System.Windows.Window GetForm()
    {
      return _window;
    }

    public override void Dispose()
    {
      TracerManager = null;
      _alarms.Dispose();
      UIForm.Close();
      base.Dispose();
    }
  }
}
