using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.Misc;

namespace Figures
{
	/// <summary>
	/// Аргумент события, возникающего, когда необходимо создать примитив
	/// </summary>
	public class NeedFigureEventArgs : EventArgs
	{
		/// <summary>
		/// Геометрический примитив, созданный по событию
		/// </summary>
		public IFigure Figure { get; set; }
	}

	/// <summary>
	/// Система геометрических примитивов
	/// </summary>
	public class FigureSystem : IEnumerable<IFigure>, IChangeableGeometry
	{
		/// <summary>
		/// Событие возникающее, когда необходимо создать примитив
		/// </summary>
		public event EventHandler<NeedFigureEventArgs> OnNeedFigure;

		/// <summary>
		/// Событие возникает, когда происходит коррекция вершины примитива (зона захвата)
		/// </summary>
		public event EventHandler<CorrectPointArgs> OnCorrectPoint;

		/// <summary>
		/// Примитивы системы
		/// </summary>
		private HashSet<IFigure> _figures = new HashSet<IFigure>();

		/// <summary>
		/// Holds only figures that are also in _figures; Select ignores any other figure.
		/// </summary>
		private HashSet<IFigure> _selection = new HashSet<IFigure>();

		/// <summary>
		/// Создает пустую систему примитивов
		/// </summary>
		public FigureSystem() { }

		/// <summary>
		/// Если true, то захватываются только выделенные примитивы.
		/// </summary>
		public bool IgnoreUnselectedFigures { get; set; }

		/// <summary>
		/// Добавляет примитив в систему.
		/// </summary>
		/// <param name="figure">Примитив.</param>
		public void Add(IFigure figure)
		{
			_figures.Add(figure);
			figure.OnCorrectPoint += onCorrectPoint;
		}

		/// <summary>
		/// Удаляет примитив из системы.
		/// </summary>
		/// <param name="figure">Примитив.</param>
		public void Remove(IFigure figure)
		{
			// Unsubscribed and deselected before removal so a removed figure leaves no handler or
			// selection entry behind.
			figure.OnCorrectPoint -= onCorrectPoint;
			Select(figure, false);
			_figures.Remove(figure);
		}

		/// <summary>
		/// Полностью очищает систему.
		/// </summary>
		public void Clear()
		{
			// Iterates over a copy because Remove changes _figures and a HashSet cannot be
			// modified while it is enumerated.
			var figures = new List<IFigure>(_figures);
			figures.ForEach(figure => Remove(figure));
		}

        /// <summary>
        /// Проверка выделенности примитива.
        /// </summary>
        /// <param name="figure">Примитив.</param>
        /// <returns>Выделен ли примитив.</returns>
        public bool IsSelected(IFigure figure)
        {
            return _selection.Contains(figure);
        }

		/// <summary>
		/// Выделяет примитив.
		/// </summary>
		/// <param name="figure">Примитив.</param>
        /// <param name="select">Выделить или снять выделение.</param>
		public void Select(IFigure figure, bool select)
		{
			if (_figures.Contains(figure))
			{
                if (select)
                {
                    _selection.Add(figure);
                }
                else
                {
                    _selection.Remove(figure);
                }
			}
		}

        /// <summary>
        /// Выделяет все примитивы.
        /// </summary>
        /// <param name="select">Выделить или убрать выделение.</param>
        public void SelectAll(bool select)
        {
            if (select)
            {
                foreach (IFigure figure in _figures)
                {
                    _selection.Add(figure);
                }
            }
            else
            {
                _selection.Clear();
            }
        }

        /// <summary>
        /// Реализует интерфейс, необходимый для цикла foreach
        /// </summary>
        /// <returns>Итератор примитивов</returns>
        public IEnumerator<IFigure> GetEnumerator()
        {
            return _figures.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #region IChangeableGeometry Members

		public bool IsChanging
		{
			// The first figure that has an active edit wins, so at most one edit is expected at a
			// time.
			get { return ChangingFigure != null; }
		}

		public MoveDirection GetMoveDirection(Vertex point, Vertex threshold)
		{
			IFigure currentFigure = ChangingFigure;

			if (currentFigure == null)
			{
				// When no edit is active the direction comes from the figure under the cursor, for
				// example to pick a cursor shape.
				currentFigure = getFigure(point, threshold);
			}

			if (currentFigure != null)
			{
				return currentFigure.GetMoveDirection(point, threshold);
			}
			return MoveDirection.NONE;
		}

		public void BeginChange(Vertex point, Vertex threshold)
		{
			IFigure currentFigure = ChangingFigure;

			if (currentFigure == null)
			{
				currentFigure = getFigure(point, threshold);
			}

			if (currentFigure == null)
			{
				// Nothing was hit, so subscribers may supply a new figure to start drawing at the
				// point.
				var args = new NeedFigureEventArgs();
				this.Call(OnNeedFigure, args);

				if (args.Figure != null)
				{
					currentFigure = args.Figure;
					Add(currentFigure);

					// In this mode only selected figures can be grabbed, so the new figure is
					// selected or it could never be edited again.
					if (IgnoreUnselectedFigures)
					{
						Select(currentFigure, true);
					}
				}
			}

			if (currentFigure != null)
			{
				currentFigure.BeginChange(point, threshold);
			}
		}

		public void Change(Vertex point, bool modified)
		{
			var figure = ChangingFigure;
			if (figure != null)
			{
				figure.Change(point, modified);
			}
		}

		public bool EndChange(bool accept)
		{
			var figure = ChangingFigure;
			// Returns false when no figure is being changed.
			return figure == null ? false : figure.EndChange(accept);
		}

		/// <summary>
		/// Текущий изменяемый примитив системы. Если таковой в системе отсутствует, то возвращает null
		/// </summary>
		public IFigure ChangingFigure
		{
			get
			{
				return _figures.FirstOrDefault(
					figure => figure.IsChanging);
			}
		}

        private IFigure getFigure(Vertex point, Vertex threshold)
        {
            // Searches in reverse enumeration order so later figures are tried first. HashSet
            // order is not guaranteed to follow insertion order.
            return _figures.Reverse().FirstOrDefault(
                figure => (IsSelected(figure) || !IgnoreUnselectedFigures ) && 
					figure.GetMoveDirection(point, threshold) != MoveDirection.NONE);
        }

		private void onCorrectPoint(object sender, CorrectPointArgs e)
		{
			// The figure is passed as sender, so subscribers know which figure is being corrected.
			sender.Call(OnCorrectPoint, e);
		}
		#endregion
	}
}
