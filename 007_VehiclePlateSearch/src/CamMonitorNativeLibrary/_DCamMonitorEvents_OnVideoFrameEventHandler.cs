/*
 * Delegate signature for handlers of _DCamMonitorEvents_OnVideoFrameEvent, taking the sender and
 * that argument object.
 */
namespace CamMonitorNativeLibrary;

public delegate void _DCamMonitorEvents_OnVideoFrameEventHandler(object sender, _DCamMonitorEvents_OnVideoFrameEvent e);
