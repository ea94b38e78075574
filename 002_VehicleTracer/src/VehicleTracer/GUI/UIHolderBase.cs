namespace VehicleTracer.GUI
{
  using System;
  using System.Drawing;
  using System.Windows;
  using DRAREREX.Misc.UICtrl;
  using VehicleTracer.Interfaces;
  using VehicleTracerCommon;
  using VehicleTracerCommon.GUI;

  /// <summary>
  /// One window of a tracer client: it is made on first use, placed at DrarerexPosition (percent
  /// of the monitor DisplayIndex) where ApplyPosition allows, and follows the manager's settings.
  /// </summary>
  internal abstract class UIHolderBase : IUIHolder
  {
    private IUIForm _uiForm;
    private ITracerManager _tracerManager;
    private System.Drawing.Rectangle _position;

    public int DisplayIndex { get; set; }

    public System.Drawing.Rectangle DrarerexPosition
    {
      get { return _position; }
      set
      {
        _position = value;
        applyPosition();
      }
    }

    public IUIForm UIForm
    {
      get
      {
        if (_uiForm == null)
        {
          _uiForm = CreateUIForm();
          applyPosition();
        }
        return _uiForm;
      }
    }

    public virtual ITracerManager TracerManager
    {
      get { return _tracerManager; }
      set
      {
        if (_tracerManager != null)
          _tracerManager.OnSettingsChanged -= OnSettingsChanged;
        _tracerManager = value;
        if (_tracerManager != null)
          _tracerManager.OnSettingsChanged += OnSettingsChanged;
      }
    }

    protected bool HasSettings
    {
      get { return TracerManager != null && TracerManager.Settings != null; }
    }

    protected virtual void OnSettingsChanged(object sender, EventArgs e)
    {
    }

    protected abstract IUIForm CreateUIForm();

    /// <summary>
    /// The WPF window behind UIForm, where there is one.
    /// </summary>
    protected virtual Window GetForm()
    {
      return null;
    }

    protected virtual bool ApplyPosition
    {
      get { return true; }
    }

    /// <summary>
    /// Hands an operator's change of a message to the manager, with the operator of the settings.
    /// </summary>
    public void ChangeMessage(TracerGuiRecordAdapter message, MessageChange change, string comments)
    {
      if (message == null || TracerManager == null)
        return;
      var settings = TracerManager.Settings;
      TracerManager.ChangeMessage(new MessageChangesInfo
      {
        MessageId = message.Message.Id,
        ParentId = message.Message.ParentId,
        NewComments = comments ?? message.Message.Comments,
        TimeStamp = DateTime.Now,
        Change = change,
        IsAlarm = message.IsAlarmed,
        OperatorId = settings != null ? settings.UserId : null,
        OperatorName = settings != null ? settings.UserName : null,
        DetectorName = message.DetectorName
      });
    }

    public virtual void Dispose()
    {
      TracerManager = null;
    }

    private void applyPosition()
    {
      if (_uiForm == null || !ApplyPosition || _position.IsEmpty)
        return;
      var bounds = BoundsForm.DRAREREXPosition2Bounds(_position, DisplayIndex);
      _uiForm.Location = bounds.Location;
      _uiForm.Size = bounds.Size;
    }
  }
}
