/*
 * Delegate signature for handlers of _DCamMonitorEvents_OnVideoFrameExEvent, taking the sender and
 * that argument object.
 */
namespace CamMonitorNativeLibrary;

public delegate void _DCamMonitorEvents_OnVideoFrameExEventHandler(object sender, _DCamMonitorEvents_OnVideoFrameExEvent e);
