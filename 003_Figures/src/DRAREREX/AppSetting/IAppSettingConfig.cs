/*
 * Maps an <appSettings> root, whose unwrapped <add> children fill the item array in document
 * order.
 */
using System;
using System.Linq.Expressions;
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
