/*
 * Delegate signature for handlers of _DCamMonitorEvents_OnMsgReceiveEvent, taking the sender and
 * that argument object.
 */
namespace CamMonitorNativeLibrary;

public delegate void _DCamMonitorEvents_OnMsgReceiveEventHandler(object sender, _DCamMonitorEvents_OnMsgReceiveEvent e);
