/*
 * Delegate signature for _DCamMonitorEvents_OnGotCamInfo handlers; unlike its sibling handlers, it
 * returns an int.
 */
namespace CamMonitorNativeLibrary;

public delegate int _DCamMonitorEvents_OnGotCamInfoEventHandler(object sender, _DCamMonitorEvents_OnGotCamInfo e);
