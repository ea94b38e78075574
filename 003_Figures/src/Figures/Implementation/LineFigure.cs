using System.Collections.Generic;

namespace Figures.Implementation
{
    /// <summary>
    /// Отрезок
    /// </summary>
    public class LineFigure : AbstractFigure
    {
		/// <summary>
		/// Индекс вершины, которая не двигается при изменении осевых координат фигуры.
		/// </summary>
		private int _fixedVertex;

        /// <summary>
        /// Создаёт отрезок.
        /// </summary>
		public LineFigure()
		{
            InitTwoPoints();
		}

        /// <summary>
        /// Инициализация вершинами из контура
        /// </summary>
        /// <param name="vertices">Вершины из контура</param>
        public override void Setup(List<Vertex> vertices)
        {
            InitTwoPoints(vertices);
        }

        /// <summary>
        /// Контур линии.
        /// </summary>
        public override List<Vertex> Contour
        {
            get { return VertexHelper.Copy(Vertices); }
        }

		/// <summary>
		/// Возвращает направление смещения вершин при изменении примитива
		/// </summary>
		/// <param name="point">Точка, по которой осуществляется изменение</param>
		/// <param name="threshold">Допуск для точки</param>
		/// <returns>Направление смещения вершин</returns>
		public override MoveDirection GetMoveDirection(Vertex point, Vertex threshold)
		{
            if (SavedDirection != MoveDirection.NONE)
            {
                return SavedDirection;
            }

			// Applies the allowed-area clamp while an edit is active, so the hit test uses the
			// same point that Change would.
			point = CorrectPoint(point);

			int vertex = VertexHelper.FindVertex(Vertices, point, threshold);
			// A vertex hit gives the axis from the other end towards it; an edge hit means moving
			// the whole line.
			return vertex != VertexHelper.NOT_FOUND
				? AbstractFigure.Vector2Direction(Vertices[vertex] - Vertices[1 - vertex])
				: (VertexHelper.FindEdge(Vertices, point, threshold) != VertexHelper.NOT_FOUND
					? MoveDirection.ALL
					: MoveDirection.NONE);
		}
		
		/// <summary>
		/// Приступает к изменению примитива
		/// </summary>
		/// <param name="point">Точка, с которой осуществляется захват</param>
		/// <param name="threshold">Допуск для точки</param>
		public override void BeginChange(Vertex point, Vertex threshold)
		{
			base.BeginChange(point, threshold);

			_fixedVertex = VertexHelper.NOT_FOUND;

			// SavedDirection was cleared by the last EndChange, so this is a real hit test and not
			// the snapped direction.
			MoveDirection direction = GetMoveDirection(point, threshold);
			if (direction != MoveDirection.NONE)
            {
				int vertex = VertexHelper.FindVertex(Vertices, point, threshold);
				if (vertex != VertexHelper.NOT_FOUND)
				{
					AddMovingDependency(Vertices[vertex]);
					_fixedVertex = 1 - vertex;
				}
				else
				{
					AddMovingAll(point);
				}
            }
            else
            {
				// Nothing was hit, so a new line is drawn: vertex 0 stays at the point and vertex
				// 1 follows the cursor.
				AddMovingPoint(point, true);
				_fixedVertex = 0;
            }
		}

		/// <summary>
		/// Перемещение отрезка
		/// </summary>
		/// <param name="point">Новое положение точки</param>
        public override void Change(Vertex point, bool modified)
        {
            // Cleared before the move so the direction saved by ModifyAfterChange lasts only until
            // the next step.
            SavedDirection = MoveDirection.NONE;
            base.Change(point, modified);
        }

        /// <summary>
		/// Производит дополнительные корректировки после изменения.
		/// </summary>
        protected override void ModifyAfterChange()
        {
			base.ModifyAfterChange();

			// Runs only when one end is fixed; whole-line moves leave _fixedVertex at NOT_FOUND.
			if (_fixedVertex != VertexHelper.NOT_FOUND)
			{
				// Если оси координат прямоугольника принадлежит один из концов отрезка, то: 

				// Для корректировки при изменении осевых координат :  
				// Точка, которая не двигается при изменении осевых координат
				Vertex v0 = Vertices[_fixedVertex];

				// Точка, которая двигается при изменении только осевых координат
				Vertex v1 = Vertices[1 - _fixedVertex];

				Vertex v1New = null;
				// Starting at 1.0 means a projection 1.0 or more away is ignored and the end is
				// left as it is.
				double min = 1.0;

				// Проецировать точку v1 на заданные линии (в обе стороны)
				// Выбирается та проекция, расстояние до которой от точки v1 минимально
				for (int coord = 0; coord < Vertex.DIMENSIONS; coord++)
				{
					// The unit step gives a horizontal line for coord 0 and a vertical one for
					// coord 1; the free end snaps to the nearer one. Example: fixed (0,0), free
					// (0.5,0.1) snaps to (0.5,0).
					Vertex v = new Vertex(v0); v[coord]++;
					Vertex v1Projection = VertexHelper.ProjectToLine(v0, v, v1);
					double length = (v1Projection - v1).Length;
					if (length < min)
					{
						min = length;
						v1New = v1Projection;
					}
				}

				if (v1New != null)
				{
					v1.Set(v1New);
                    // Keeps the cursor direction steady after snapping until the next Change
                    // clears it.
                    SavedDirection = AbstractFigure.Vector2Direction(v1 - v0);
				}
			}
		}
    }
}
