using System.Windows.Forms;
using AreaSelector.GUI;
using DRAREREX.Misc;
using DRAREREX.Serialization;
using Figures;
using Figures.Plugin;
using Figures.Serialization;

namespace AreaSelector.Plugin
{
	/// <summary>
	/// Панель настройки зон: открывает диалог зон на камере из параметров и после OK
	/// сохраняет зоны, линейки и настройки зон в сообщение
	/// </summary>
	public class ZonesPlugin : BasePlugin
	{
		/// <summary>
		/// Линейки: XML фигур в Base64, как и зоны в AREA
		/// </summary>
		public const string AREA_RULER = "area_ruler";

		/// <summary>
		/// Настройки зон (направление, линейка, ширина, высота): JSON
		/// </summary>
		public const string ZONE_PARAMS = "zone_params";

		private DT_ServerZonesForm _form;

		public override void OnPanelLoad(string parameters)
		{
			base.OnPanelLoad(parameters);
			_form = new DT_ServerZonesForm();
			Style.SetStyle(Message, _form);
			_form.Setup(Message.GetParam(CAMERA_IP), Message.GetParam(CAMERA_ID), figures(AREA), figures(AREA_RULER), null);
			_form.SetMsgParams(Message.GetParam(ZONE_PARAMS));
			_form.ShowDialog();
		}

		public override string OnPanelSave()
		{
			// Only OK changes the settings; otherwise they go back as they came.
			if (_form != null && _form.DialogResult == DialogResult.OK)
			{
				Message.SetParamToBase64(AREA, XmlStringSerializer<FiguresData>.ToXML(FigureFactory.FiguresToData(_form.Figures)));
				Message.SetParamToBase64(AREA_RULER, XmlStringSerializer<FiguresData>.ToXML(FigureFactory.FiguresToData(_form.FiguresRuler)));
				Message.SetParam(ZONE_PARAMS, _form.getJson());
			}
			return base.OnPanelSave();
		}

		private IFigure[] figures(string name)
		{
			var xml = Message.GetParamFromBase64(name);
			return string.IsNullOrEmpty(xml) ? null : FigureFactory.FiguresFromData(new XmlStringSerializer<FiguresData>(xml).Deserialize());
		}
	}
}
