namespace VehicleTracer.GUI
{
  using DRAREREX.Misc;
  using VehicleTracer.Interfaces;
  using VehicleTracerCommon;
  using VehicleTracerCommon.Entities;
  using VehicleTracerCommon.GUI;
  using VehicleTracerCommon.Interfaces;

  /// <summary>
  /// The messages of one detector, for its monitor tile: each new message of that detector that the
  /// tracer receives is raised as a record. Dispose ends it.
  /// </summary>
  internal class DetectorMessageSource : IGuiMessageSource
  {
    private readonly ITracerManager _manager;
    private readonly Filter<ITracerMessage> _filter = new Filter<ITracerMessage>(new RepositoryCriteries());

    public DetectorMessageSource(ITracerManager manager, string detectorId)
    {
      _manager = manager;
      _filter.AddCriteria(FiltersHolder.DETECTOR_FIELD, FilterOperation.Equal, detectorId);
      _filter.OnFilterMessage += onMessage;
      _manager.SubscribeFilter(this, _filter);
    }

    public event ContainingEventHandler<TracerGuiRecordAdapter> OnMessage;

    public void Dispose()
    {
      _filter.OnFilterMessage -= onMessage;
      _manager.UnsubscribeFilter(this);
    }

    private void onMessage(object sender, ContainingEventArgs<ITracerMessage> e)
    {
      CSU.Call(this, OnMessage, new TracerGuiRecordAdapter(e.Data, _manager.Settings));
    }
  }
}
