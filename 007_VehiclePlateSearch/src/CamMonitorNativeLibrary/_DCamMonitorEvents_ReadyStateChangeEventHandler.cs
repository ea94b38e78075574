/*
 * Delegate signature for handlers of _DCamMonitorEvents_ReadyStateChangeEvent, taking the sender
 * and that argument object.
 */
namespace CamMonitorNativeLibrary;

public delegate void _DCamMonitorEvents_ReadyStateChangeEventHandler(object sender, _DCamMonitorEvents_ReadyStateChangeEvent e);
