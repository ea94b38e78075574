// Stand-in for the event argument types of the host's CamMonitor ActiveX (its _DCamMonitorEvents
// dispinterface), which the event handler types name. Nothing raises them here.
namespace CamMonitorNativeLibrary
{
    public class _DCamMonitorEvents_ReadyStateChangeEvent { }
    public class _DCamMonitorEvents_OnConnectStateChangedEvent { }
    public class _DCamMonitorEvents_OnMsgReceiveExEvent { }
    public class _DCamMonitorEvents_OnMonitorEventEvent { }
    public class _DCamMonitorEvents_OnCameraSetupEvent { }
    public class _DCamMonitorEvents_OnCamListChangeEvent { }
    public class _DCamMonitorEvents_OnVideoFrameEvent { }
    public class _DCamMonitorEvents_OnUserTimeEnterEvent { }
    public class _DCamMonitorEvents_OnLayoutSwitchedEvent { }
    public class _DCamMonitorEvents_OnMsgReceiveEvent { }
    public class _DCamMonitorEvents_OnVideoFrameExEvent { }
    public class _DCamMonitorEvents_OnGotCamInfo { }
}
