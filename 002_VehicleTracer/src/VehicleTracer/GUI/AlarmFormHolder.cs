namespace VehicleTracer.GUI
{
  using DRAREREX.Misc.UICtrl;

  /// <summary>
  /// The alarm window: the message window of a secondary form, showing the alarms.
  /// </summary>
  internal class AlarmFormHolder : UIHolderBase
  {
    private readonly VehicleTraceUI.UserForm _window = new VehicleTraceUI.UserForm { IsSecondary = true };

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
      UIForm.Close();
      base.Dispose();
    }
  }
}
