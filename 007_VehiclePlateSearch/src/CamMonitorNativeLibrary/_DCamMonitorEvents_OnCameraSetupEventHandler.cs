/*
 * Delegate signature for handlers of _DCamMonitorEvents_OnCameraSetupEvent, taking the sender and
 * that argument object.
 */
namespace CamMonitorNativeLibrary;

public delegate void _DCamMonitorEvents_OnCameraSetupEventHandler(object sender, _DCamMonitorEvents_OnCameraSetupEvent e);
