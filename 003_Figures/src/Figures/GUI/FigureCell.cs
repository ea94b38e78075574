/*
 * A user control in which the checked state of a toggle button is the selection and a narrow
 * button docked to its right raises OnDisabled; the Guid is made once per instance and never
 * changes.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DRAREREX.Misc;

namespace Figures.GUI
{
	/// <summary>
	/// Ячейка фигуры: кнопка-флажок с заголовком выделяет фигуру (и рисование новой), кнопка
	/// "×" удаляет фигуру
	/// </summary>
	public class FigureCell : UserControl, ICell
	{
		private readonly CheckBox _select = new CheckBox { Appearance = Appearance.Button, Dock = DockStyle.Fill, TextAlign = System.Drawing.ContentAlignment.MiddleCenter };
		private readonly Button _disable = new Button { Text = "×", Dock = DockStyle.Right, Width = 24 };
		private readonly Guid _guid = Guid.NewGuid();

		public event EventHandler OnSelectionChanged;
		public event EventHandler OnDisabled;

		public FigureCell()
		{
			Controls.Add(_select);
			Controls.Add(_disable);
			// This fires on every change of the checked state, including when IsSelected is set
			// from code, not only on clicks.
			_select.CheckedChanged += (sender, e) => CSU.Call(this, OnSelectionChanged);
			_disable.Click += (sender, e) => CSU.Call(this, OnDisabled);
		}

		[Browsable(true)]
		public override string Text
		{
			get { return _select.Text; }
			set { _select.Text = value; }
		}

		public string Caption
		{
			// Caption reads the toggle button's text, so setting Text also changes Caption.
			get { return Text; }
		}

		public Guid Guid
		{
			get { return _guid; }
		}

		public bool IsSelected
		{
			get { return _select.Checked; }
			set { _select.Checked = value; }
		}
	}
}
