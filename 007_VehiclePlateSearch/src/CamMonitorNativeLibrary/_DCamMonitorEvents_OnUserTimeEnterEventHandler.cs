/*
 * Delegate signature for handlers of _DCamMonitorEvents_OnUserTimeEnterEvent, taking the sender
 * and that argument object.
 */
namespace CamMonitorNativeLibrary;

public delegate void _DCamMonitorEvents_OnUserTimeEnterEventHandler(object sender, _DCamMonitorEvents_OnUserTimeEnterEvent e);
