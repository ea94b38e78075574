/*
 * One setting, taken from the key and value attributes of a single add element.
 */
using System;
using System.Xml.Serialization;

namespace DRAREREX.AppSetting
{
	[Serializable]
	public class IAppConfigItem
	{
		[XmlAttribute("key")]
		public string Key;

		[XmlAttribute("value")]
		public string Value;
	}
}
