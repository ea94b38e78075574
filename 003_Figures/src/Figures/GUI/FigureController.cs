/*
 * Keeps a set of drawn figures in step with a keyed set of cells, one figure per key of type T,
 * which is either an enum or int. The constructor hooks the area control's request for a new
 * figure and each cell's selection and disable events. Setup loads figures from ids. A request
 * from the area control goes to the selected cell's key, and OnNeedFigure lets outside code supply
 * the figure. Selecting a cell selects only its figure, and disabling a cell removes its figure
 * and raises OnRemoveFigure. Before figures are read, their Id, Caption and Guid are copied from
 * their cells.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.Misc;

namespace Figures.GUI
{
	internal class FigureController<T> where T : struct
	{
		public event EventHandler<NeedFigureArgs> OnNeedFigure;
		public event ContainingEventHandler<T> OnRemoveFigure;
		public class NeedFigureArgs : EventArgs
		{
			public IFigure Figure { get; set; }
			public T FigureType { get; set; }
			public ICell Cell { get; set; }
		}

		private AreaVideoControl _areaControl;
		private Dictionary<T, IFigure> _figures = new Dictionary<T, IFigure>();
		/// <summary>
		/// Holds the caller's dictionary itself, not a copy, so keys changed by ChangeFigureType
		/// are also seen by the caller.
		/// </summary>
		private Dictionary<T, ICell> _cells;
		public FigureController(Dictionary<T, ICell> cells, AreaVideoControl areaControl)
		{
			_cells = cells.CheckNull();
			_areaControl = areaControl.CheckNull();

			_areaControl.Figures.OnNeedFigure += onNeedFigure;
			_cells.Values.ToList().ForEach(cell => addCell(cell));
		}
		/// <summary>
		/// Ids that do not parse as T, or that have no cell, are dropped, and a later figure with
		/// the same parsed id replaces an earlier one.
		/// </summary>
		public void Setup(IFigure[] figures)
		{
			_areaControl.Figures.Clear();
			_figures.Clear();
			if (figures != null)
			{
				foreach (IFigure figure in figures)
				{
					if (figure != null)
					{
						bool ok = false;
						T type;
						if (typeof(T).IsEnum)
						{
							ok = Enum.TryParse(figure.Id, out type);
						}
						else
						{
							// For a non-enum T the cast from a boxed int only succeeds when T is
							// int.
							int value;
							ok = int.TryParse(figure.Id, out value);
							type = (T)(object)value;
						}
						if (ok && _cells.ContainsKey(type))
						{
							_figures[type] = figure;
							_areaControl.Figures.Add(figure);
						}
					}
				}
				// Runs whenever the array is non-null, even if nothing was added, so that every
				// loaded figure starts out selected.
				_areaControl.Figures.SelectAll(true);
			}
		}
		public IFigure[] Figures
		{
			get
			{
				UpdateFigures();
				return _figures.Values.ToArray();
			}
		}
		public T GetFigureType(IFigure figure)
		{
			// Gives default(T) when the figure is not stored, and throws if the same figure sits
			// under two keys.
			return _figures.Keys.SingleOrDefault(type => _figures[type] == figure);
		}
		/// <summary>
		/// Moves the value from oldKey to newKey, and any entry already at newKey is dropped. For
		/// example, with {A:f1, B:f2}, changing A to B leaves {B:f1}.
		/// </summary>
		private void changeKey<T1, T2>(Dictionary<T1, T2> dic, T1 oldKey, T1 newKey)
		{
			if (dic.Comparer.Equals(oldKey, newKey))
			{
				return;
			}
			dic.Remove(newKey);
			if (dic.ContainsKey(oldKey))
			{
				dic[newKey] = dic[oldKey];
				dic.Remove(oldKey);
			}
		}
		public void ChangeFigureType(T oldType, T newType)
		{
			changeKey(_figures, oldType, newType);
			changeKey(_cells, oldType, newType);
			updateFigure(newType);
		}
		public IFigure this[T type]
		{
			get 
			{
				IFigure figure;
				_figures.TryGetValue(type, out figure);
				return figure; 
			}
		}
		public void UpdateFigures()
		{
			_figures.Keys.ToList().ForEach(key => updateFigure(key));
		}
		private T selectedType
		{
			get
			{
				// Gives default(T) when no cell is selected, and throws if more than one is.
				return _cells.Keys.SingleOrDefault(type => _cells[type].IsSelected);
			}
		}
		private void onNeedFigure(object sender, NeedFigureEventArgs e)
		{
			T selectedType = this.selectedType;
			NeedFigureArgs args = new NeedFigureArgs();
			// The IsSelected check is needed because default(T) may itself be a key whose cell is
			// not selected.
			bool found = _cells.ContainsKey(selectedType) && _cells[selectedType].IsSelected;
			if (found)
			{
				IFigure oldFigure;
				if (_figures.TryGetValue(selectedType, out oldFigure))
				{
					_areaControl.Figures.Remove(oldFigure);
					_figures.Remove(selectedType);
				}
				args.FigureType = selectedType;
				args.Cell = _cells[selectedType];
			}
			// When no cell was found, args.Cell and FigureType stay unset, and the handler must
			// fill in both, plus Figure, for anything to be stored.
			OnNeedFigure.Call(this, args);
			if (args.Cell != null && args.Figure != null)
			{
				if (!found)
				{
					addCell(args.Cell);
				}
				_figures[args.FigureType] = args.Figure;
				e.Figure = args.Figure;
				updateFigure(args.FigureType);
			}
		}
		public void addCell(ICell cell)
		{
			cell.OnSelectionChanged += onSelectionChanged;
			cell.OnDisabled += onDisabled;
		}
		private void onSelectionChanged(object sender, EventArgs e)
		{
			ICell cell = sender as ICell;
			if (cell.IsSelected)
			{
				foreach (T type in _cells.Keys)
				{
					// Deselects every other cell so that at most one cell, and its figure, stays
					// selected.
					bool selected = _cells[type] == cell;
					_cells[type].IsSelected = selected;
					IFigure figure;
					if (_figures.TryGetValue(type, out figure))
					{
						_areaControl.Figures.Select(figure, selected);
					}
				}
			}
			else if (!_cells.ContainsKey(selectedType))
			{
				// When a deselection leaves no selected key in _cells, all figures are selected
				// again.
				_areaControl.Figures.SelectAll(true);
			}
		}
		private void onDisabled(object sender, EventArgs e)
		{
			T type = _cells.Keys.SingleOrDefault(t => _cells[t] == sender);
			IFigure figure;
			if (_figures.TryGetValue(type, out figure))
			{
				_figures.Remove(type);
				_areaControl.Figures.Remove(figure);
				OnRemoveFigure.Call(this, type);
				// Passing true also repaints the control's child controls.
				_areaControl.Invalidate(true);
			}
		}
		private void updateFigure(T key)
		{
			IFigure figure;
			if (_figures.TryGetValue(key, out figure))
			{
				figure.Id = key.ToString();
				figure.Caption = _cells[key].Caption;
				figure.Guid = _cells[key].Guid;
			}
		}	
	}
}
