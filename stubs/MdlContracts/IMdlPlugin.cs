// Stand-in for the host's module-panel plug-in contract, which these machines lack: the members that
// the plug-ins implement. The host gives a panel its settings message as text (OnPanelLoad), takes the
// settings back as text (OnPanelSave; null keeps the old ones), and may embed its control.
using System.Windows.Forms;

namespace MdlContracts
{
    public interface IMdlPlugin
    {
        void OnPanelLoad(string parameters);
        string OnPanelSave();
        Control GetControl();
    }
}
