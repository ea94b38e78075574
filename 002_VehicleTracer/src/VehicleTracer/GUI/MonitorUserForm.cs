/*
 * Fills the monitor window with one tile per detector id in the settings, and sets its item count
 * again on each settings change once the window exists. Each tile is built on demand by
 * onNeedControl and gets its own DetectorMessageSource, which subscribes a filter for that
 * detector when made.
 */
namespace VehicleTracer.GUI
{
  using System;
  using System.Linq;
  using DRAREREX.Misc;
  using DRAREREX.Misc.UICtrl;
  using VehicleTraceUI.Controls;
  using VehicleTraceUI.Windows;

  /// <summary>
  /// The monitor window: a tile for each detector of the settings. Without a position of its own
  /// it takes the main window's.
  /// </summary>
  internal class MonitorUserForm : UIHolderBase
  {
    private Crator _window;

    public event ContainingEventHandler<IUIForm> OnCtrlAdded;

    public System.Drawing.Rectangle MainGuiPosition
    {
      set
      {
        if (DrarerexPosition.IsEmpty)
          DrarerexPosition = value;
      }
    }

    protected override IUIForm CreateUIForm()
    {
      // Each call builds a new window; _window stays null until then, which Dispose checks before
      // closing.
      _window = new Crator();
      _window.OnNeedControl += onNeedControl;
      return new WpfForm(_window);
    }

    protected override void OnSettingsChanged(object sender, EventArgs e)
    {
      base.OnSettingsChanged(sender, e);
      if (HasSettings && UIForm != null)
        _window.SetItemCount(detectorIds.Length);
    }

    public override void Dispose()
    {
      if (_window != null)
        UIForm.Close();
      base.Dispose();
    }

    private string[] detectorIds
    {
      // Null ids count as none, so the window gets zero tiles.
      get { return TracerManager.Settings.DetectorIds ?? new string[0]; }
    }

    private void onNeedControl(object sender, Crator.CreateControlEventArgs e)
    {
      // ControlIndex indexes detectorIds: with ids [d1, d2], index 1 gives d2, and the tile is
      // titled d2 when the settings know no such detector.
      var detector = TracerManager.Settings.GetDetector(detectorIds[e.ControlIndex]);
      e.Control = new DetectorControl
      {
        Title = detector != null ? detector.Name : detectorIds[e.ControlIndex],
        MessageSource = new DetectorMessageSource(TracerManager, detectorIds[e.ControlIndex])
      };
    }
  }
}
