/*
 * Delegate signature for handlers of _DCamMonitorEvents_OnConnectStateChangedEvent, taking the
 * sender and that argument object.
 */
namespace CamMonitorNativeLibrary;

public delegate void _DCamMonitorEvents_OnConnectStateChangedEventHandler(object sender, _DCamMonitorEvents_OnConnectStateChangedEvent e);
