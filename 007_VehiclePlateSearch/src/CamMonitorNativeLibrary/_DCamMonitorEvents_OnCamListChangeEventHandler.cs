/*
 * Delegate signature for handlers of _DCamMonitorEvents_OnCamListChangeEvent, taking the sender
 * and that argument object.
 */
namespace CamMonitorNativeLibrary;

public delegate void _DCamMonitorEvents_OnCamListChangeEventHandler(object sender, _DCamMonitorEvents_OnCamListChangeEvent e);
