/*
 * The appSettings root element; each add child under it becomes one entry in item.
 */
using System;
using System.Xml.Serialization;

namespace DRAREREX.AppSetting
{
	[Serializable]
	[XmlRoot("appSettings")]
	public class IAppSettingConfig
	{
		[XmlElement("add")]
		public IAppConfigItem[] item;
	}
}
