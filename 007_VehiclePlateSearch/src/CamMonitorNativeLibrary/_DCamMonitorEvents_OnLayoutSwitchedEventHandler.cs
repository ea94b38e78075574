/*
 * Delegate signature for handlers of _DCamMonitorEvents_OnLayoutSwitchedEvent, taking the sender
 * and that argument object.
 */
namespace CamMonitorNativeLibrary;

public delegate void _DCamMonitorEvents_OnLayoutSwitchedEventHandler(object sender, _DCamMonitorEvents_OnLayoutSwitchedEvent e);
