/*
 * Provides a base for panel plugins. It prepares the application when constructed, and keeps panel
 * settings as a Msg that is parsed on load and written back on save. OnPanelSave needs OnPanelLoad
 * to have run first, or Message is still null.
 */
using System;
using System.Windows.Forms;
using DRAREREX.AppSetting;
using DRAREREX.Misc;
using MdlContracts;

namespace Figures.Plugin
{
	public class BasePlugin : IMdlPlugin, IDisposable
	{
		public const string CAMERA_IP = "cam_ip_address";
		public const string CAMERA_ID = "cam";
		public const string AREA = "area";
		
		protected Msg Message { get; private set; }
		public BasePlugin()
		{
            IntellectRoot.InitRoot();
			Application.EnableVisualStyles();
		}
		public virtual void OnPanelLoad(String parameters)
		{
			Message = new Msg(parameters);
		}
		public virtual String OnPanelSave()
		{
			return Message.ToString();
		}
		public Control GetControl()
		{
			return null;
		}
		public virtual void Dispose() { }
	}
}
