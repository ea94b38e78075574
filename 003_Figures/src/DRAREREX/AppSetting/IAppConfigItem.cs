/*
 * Maps one <add key="…" value="…"/> element, storing its two attributes in Key and Value.
 */
using System;
using System.Linq.Expressions;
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
