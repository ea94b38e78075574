/*
 * Reads the appSettings XML file at the given path into an IAppSettingConfig; on a read or parse
 * failure it traces the error message and returns null instead of throwing.
 */
using System.Diagnostics;
using DRAREREX.Misc;
using DRAREREX.Serialization;

namespace DRAREREX.AppSetting
{
	internal class Helpers
	{
		public static IAppSettingConfig GetCurrentSetting(string config)
		{
			XmlFileSerializer<IAppSettingConfig> xmlFileSerializer = new XmlFileSerializer<IAppSettingConfig>(config);
			xmlFileSerializer.OnError += onError;
			return xmlFileSerializer.Deserialize();
		}

		private static void onError(object sender, ContainingEventArgs<System.Exception> e)
		{
			Trace.TraceError(e.Data.Message);
		}
	}
}
