/*
 * Delegate signature for handlers of _DCamMonitorEvents_OnMsgReceiveExEvent, taking the sender and
 * that argument object.
 */
namespace CamMonitorNativeLibrary;

public delegate void _DCamMonitorEvents_OnMsgReceiveExEventHandler(object sender, _DCamMonitorEvents_OnMsgReceiveExEvent e);
