/*
 * Delegate signature for handlers of _DCamMonitorEvents_OnMonitorEventEvent, taking the sender and
 * that argument object.
 */
namespace CamMonitorNativeLibrary;

public delegate void _DCamMonitorEvents_OnMonitorEventEventHandler(object sender, _DCamMonitorEvents_OnMonitorEventEvent e);
