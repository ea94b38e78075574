using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.Misc;

namespace Figures
{
	/// <summary>
	/// Класс - основа для геометрических примитивов, таких как отрезок, круг, многоугольник
	/// Абстрактный класс
	/// </summary>
	public abstract class AbstractFigure : IFigure, IChangeableGeometry
	{
		/// <summary>
		/// Минимальное значение координаты X или Y
		/// </summary>
		public const double MIN_COORD = 0.0;
		
		/// <summary>
		/// Максимальное значение координаты X или Y
		/// </summary>
		public const double MAX_COORD = 1.0;

        /// <summary>
        /// Минимальное значение индекса вершины
        /// </summary>
        protected const int MIN_VERTEX = 0;
        
        /// <summary>
        /// Максимальное значение индекса вершины
        /// </summary>
        protected const int MAX_VERTEX = MIN_VERTEX + Vertex.DIMENSIONS - 1;

        /// <summary>
        /// Количество координат вершины
        /// </summary>
        protected const int DIMENTIONS = Vertex.DIMENSIONS;

        /// <summary>
        /// Минимальное количество вершин
        /// </summary>
        protected const int MIN_VERTEX_COUNT = 2;

        /// <summary>
        /// Левый верхний угол области (виджета на экране),
        /// в которой можно отображать геометрический примитив
        /// </summary>
        public static readonly Vertex ABSOLUTE_MIN = new Vertex(MIN_COORD, MIN_COORD);
        
        /// <summary>
        /// Правый нижний угол области (виджета на экране),
        /// в которой можно отображать геометрический примитив
        /// </summary>
        public static readonly Vertex ABSOLUTE_MAX = new Vertex(MAX_COORD, MAX_COORD);

        /// <summary>
        /// Вершины значения примитива, если он является валидным. Используется для восстановления после невалидного значения
        /// </summary>
        protected List<Vertex> OriginalVertices = null;

        /// <summary>
        /// Ограничения для коррекции точки
        /// </summary>
        protected CorrectionInfo CorrectionInfo = null;
        
		/// <summary>
		/// Вершины геометрического примитива
		/// </summary>
		protected List<Vertex> Vertices = new List<Vertex>();
        
		/// <summary>
		/// Зависимости копируемые по всем вершинам примитива при изменении
		/// </summary>
		protected List<Action<Vertex>> Dependencies = new List<Action<Vertex>>();

        /// <summary>
        /// Последнее сохранённое направление перемещения вершины
        /// </summary>
        protected MoveDirection SavedDirection = MoveDirection.NONE;

        /// <summary>
        /// Index order matters for Vector2Direction: entry k covers angles near k*PI/4 measured
        /// from the X axis, so 0 is horizontal, 2 is vertical and 1 and 3 are the two diagonals.
        /// </summary>
        private static readonly MoveDirection[] DIRECTIONS = { MoveDirection.LEFT_RIGHT, MoveDirection.UP_LEFT, MoveDirection.UP_DOWN, MoveDirection.UP_RIGHT };

		
		/// <summary>
		/// Raised on every CorrectPoint call made while the figure is changing, after the
		/// allowed-area clamp, so a handler sees the clamped point and may replace it.
		/// </summary>
		public event EventHandler<CorrectPointArgs> OnCorrectPoint;

		/// <summary>
		/// Идентификатор примитива
		/// </summary>
		public string Id { get; set; }

		/// <summary>
		/// Заголовок примитива
		/// </summary>
		public string Caption { get; set; }

		/// <summary>
		/// Контур примитива
		/// </summary>
		public abstract List<Vertex> Contour { get; }

		/// <summary>
		/// Глобальный идентификатор примитива
		/// </summary>
		public Guid Guid { get; set; }

        /// <summary>
        /// Режим редактирования фигуры, по умолчанию - NORMAL
        /// </summary>
        public virtual EditMode EditMode
        {
            get { return EditMode.NORMAL; }
        }

        /// <summary>
        /// Ключевые вершины для сохранения в пресете
        /// </summary>
        public virtual List<Vertex> KeyVertices
        {
            get { return VertexHelper.Copy(Vertices); }
        }
		
		/// <summary>
		/// Возвращает направление смещения вершин при изменении примитива
		/// </summary>
		/// <param name="point">Точка, по которой осуществляется изменение</param>
		/// <param name="threshold">Допуск для точки</param>
		/// <returns>Направление смещения вершин</returns>
		public virtual MoveDirection GetMoveDirection(Vertex point, Vertex threshold)
		{
			return MoveDirection.NONE;
		}

		/// <summary>
		/// Вычисляет свойство "IsChanging".
		/// </summary>
		public bool IsChanging
		{
            // A non-null snapshot is what marks the figure as being edited; EndChange sets it back
            // to null, and CorrectPoint only clamps while it is set.
            get { return OriginalVertices != null; }
		}
		
		/// <summary>
		/// Приступает к изменению примитива
		/// </summary>
		/// <param name="point">Точка, с которой осуществляется захват</param>
		/// <param name="threshold">Допуск для точки</param>
		public virtual void BeginChange(Vertex point, Vertex threshold)
		{
            // The snapshot is taken before any dependency runs, so EndChange(false) can restore
            // the figure exactly as it was when the drag began.
            OriginalVertices = VertexHelper.Copy(Vertices);
			Dependencies.Clear();
            // Min and max both equal the grab point here, so the allowed area is the whole 0..1
            // square; AddMovingAll later narrows it for whole-figure moves.
            CorrectionInfo = GetStandartCorrectionInfo(point, point, point);
		}
        
		/// <summary>
		/// Перемещение примитива
		/// </summary>
		/// <param name="point">Новое положение точки</param>
		public virtual void Change(Vertex point, bool modified)
		{
			// The point is clamped before the dependencies run, so every vertex moved by them
			// stays inside the allowed area.
			point = CorrectPoint(point);
			List<Vertex> oldVertices = VertexHelper.Copy(Vertices);
			
			Dependencies.ForEach(action => action(point));
			if (modified)
			{
				ModifyAfterChange();
			}
			
			if (!IsValid)
			{
				// Invalid results are rolled back to the state before this step, not to the start
				// of the drag, so the figure stops at its last valid shape.
				VertexHelper.Set(oldVertices, Vertices);
			}
		}
        
		/// <summary>
		/// Заканчивает изменение примитива
		/// </summary>
		/// <param name="accept">Принять изменнения</param>
		/// <returns>Возвращает true, если изменнения были применены</returns>
		public virtual bool EndChange(bool accept)
		{
			if (!accept)
            {
				// A fresh copy is assigned rather than copying values into the old list, so Vertex
				// objects captured by dependencies are detached from the restored figure.
				Vertices = VertexHelper.Copy(OriginalVertices);
			}
			
			Dependencies.Clear();
			OriginalVertices = null;
            SavedDirection = MoveDirection.NONE;

			return true;
		}

        /// <summary>
        /// Инициализация вершинами из контура
        /// </summary>
        /// <param name="vertices">Вершины из контура</param>
        public virtual void Setup(List<Vertex> vertices)
        {
            // do nothing
        }
          
        #region Implementation
        
        /// <summary>
        /// Производит корректировку примитива после его изменения.
        /// </summary>
        protected virtual void ModifyAfterChange()
        {
            // do nothing
        }

        /// <summary>
		/// Получает абсолютные значения координат примитива
		/// </summary>
		protected virtual List<Vertex> AbsoluteVertices
		{
			get { return Vertices; }
        }

		/// <summary>
		/// Минимальное значение координат примитива
		/// </summary>
		public Vertex Min
		{
			get { return VertexHelper.Min(AbsoluteVertices); }
		}

		/// <summary>
		/// Максимальное значение координат примитива
		/// </summary>
		public Vertex Max
		{
			get { return VertexHelper.Max(AbsoluteVertices); }
		}

        /// <summary>
        /// Центральная точка примитива
        /// </summary>
        public Vertex Center
        {
            get { return (Max + Min) * 0.5; }
        }

        /// <summary>
        /// Both vertices start at the origin; callers fill them in later through Setup or
        /// AddMovingPoint.
        /// </summary>
        protected void InitTwoPoints()
        {
            Vertices.Clear();
            Vertices.Add(new Vertex(ABSOLUTE_MIN));
            Vertices.Add(new Vertex(ABSOLUTE_MIN));
        }

        protected void InitTwoPoints(List<Vertex> vertices)
        {
            InitTwoPoints();

            if (vertices != null)
            {
                int[] indexes = { MIN_VERTEX, MIN_VERTEX + 1 };
                foreach (var i in indexes)
                {
                    // Missing entries keep the origin, so a null, empty or one-point list still
                    // yields a two-vertex figure.
                    if (vertices.Count > i)
                    {
                        Vertices[i].Set(vertices[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Заполняет список действий для перемещения вершины.
        /// </summary>
        /// <param name="vertex">Вершина, которая перемещается.</param>
        protected void AddMovingDependency(Vertex vertex)
        {
            // The closure captures the Vertex object itself, so it keeps moving that instance
            // until Dependencies is cleared.
            Dependencies.Add(v => vertex.Set(v));
        }

        /// <summary>
        /// Заполняет список действий для перемещения вершины с учётом смещения.
        /// </summary>
        /// <param name="vertex">Вершина, которая перемещается.</param>
        /// <param name="point">1я точка для смещения вершин</param>
        protected void AddMovingDependencyWithShift(Vertex vertex, Vertex point)
        {
            // The offset is fixed at grab time: grabbing at (0.5,0.5) a vertex at (0.2,0.3) gives
            // delta (-0.3,-0.2), so a drag to (0.6,0.6) puts the vertex at (0.3,0.4).
            Vertex delta = vertex - point;
            Dependencies.Add(v => vertex.Set(v + delta));
        }

        /// <summary>
        /// Заполняет список действий для перемещения всех вершин примитива.
        /// </summary>
        /// <param name="point">1я точка для смещения вершин</param>
        protected void AddMovingAll(Vertex point)
        {
            // The grab point may range from point-min to 1+point-max, which keeps the figure's
            // bounding box inside the 0..1 square. Example: box (0.2,0.2)-(0.6,0.5) grabbed at
            // (0.4,0.4) allows (0.2,0.2)-(0.8,0.9).
            CorrectionInfo = GetStandartCorrectionInfo(point, Min, Max);

            // для каждой вершины добавить смещение с учетом 1й точки смещения
            AbsoluteVertices.ForEach(v => AddMovingDependencyWithShift(v, point));
        }

		/// <summary>
		/// Создает класс-обертку для CorrectionInfo, содержащий область, в которой может находиться point.
		/// </summary>
		/// <param name="point">точка захвата</param>
		/// <param name="min">минимальные координаты примитива</param>
		/// <param name="max">максимальные координаты примитива</param>
		protected CorrectionInfo GetStandartCorrectionInfo(Vertex point, Vertex min, Vertex max)
		{
			var correctionInfo = new StandartCorrectionInfo()
			{
				AllowedArea = new List<Vertex>() { point - min, ABSOLUTE_MAX + point - max }
			};

			return correctionInfo;
		}

		/// <summary>
		/// With clear set, the list is emptied first; the first call then adds the point twice so
		/// the figure has its minimum of two vertices, and only the last vertex follows the cursor.
		/// </summary>
		protected void AddMovingPoint(Vertex point, bool clear)
        {
            if (clear)
            {
                Vertices.Clear();
            }

			point = CorrectPoint(point);

            if (Vertices.Count < MIN_VERTEX_COUNT)
            {
                Vertices.Add(new Vertex(point));
            }

            Vertices.Add(new Vertex(point));
            AddMovingDependency(Vertices[Vertices.Count - 1]);
        }

        /// <summary>
        /// Ограничивает точку точкой из области AllowedArea
        /// </summary>
        /// <param name="point">Исходная точка</param>
        /// <returns>Откорректированная точка</returns>
		protected virtual Vertex CorrectPoint(Vertex point)
        {
            // Outside an edit no clamping or event takes place and the point is returned
            // unchanged.
            if (IsChanging)
            {
				var standartCorrectionInfo = CorrectionInfo as StandartCorrectionInfo;
				if (standartCorrectionInfo != null)
				{
					point = VertexHelper.KeepInRectangle(standartCorrectionInfo.AllowedArea[0], standartCorrectionInfo.AllowedArea[1], point);
				}

				var correctPointArgs = new CorrectPointArgs() { Point = point, CorrectionInfo = CorrectionInfo };
				this.Call(OnCorrectPoint, correctPointArgs);
				point = correctPointArgs.Point;
			}
            return point;
        }

        /// <summary>
        /// Проверяет, является ли примитив валидным, то есть возможно ли его дальнейшее применение
        /// </summary>
        protected virtual bool IsValid
        {
            get { return true; }
        }

        /// <summary>
        /// Переводит вектор в одно из возможных направлений перемещения.
        /// </summary>
        /// <param name="vector">Комбинированное действие.</param>
        /// <returns>Возможное значение перемещения точки.</returns>
        protected static MoveDirection Vector2Direction(Vertex vector)
        {
            vector = vector.Normalized;
            // Flipping into the upper half-plane makes opposite vectors map to the same direction,
            // since a move axis has no sign.
            if (vector.Y < 0)
            {
                vector *= -1;
            }

            double angle = Math.Acos(vector.X);
            
            // A zero vector normalizes to (0,0), so X is 0 and Acos gives PI/2, not NaN; this
            // branch only catches NaN coordinates.
            if (!Double.IsNaN(angle))
            {
                double step = Math.PI / DIRECTIONS.Length;
                // Rounding to the nearest multiple of PI/4 can give index 4 for angles near PI;
                // the modulo folds that back to horizontal, the same as angle 0.
                int index = Convert.ToInt32(angle / step);
                return DIRECTIONS[index % DIRECTIONS.Length];
            }
            
            return MoveDirection.NONE;
        }

        /// <summary>
        /// Переводит вектор в одно из диагональных направлений перемещения.
        /// </summary>
        /// <param name="vector">Комбинированное действие.</param>
        /// <returns>Диагональное значение перемещения точки.</returns>
        protected static MoveDirection Vector2DiagonalDirection(Vertex vector)
        {
            // Only the sign of X*Y is used: equal signs give UP_LEFT, opposite signs UP_RIGHT, and
            // a zero on either axis gives UP_LEFT.
            return vector.X * vector.Y < 0 ? MoveDirection.UP_RIGHT : MoveDirection.UP_LEFT;
        }

        /// <summary>
        /// По минимальным и максимальным координатам прямоугольника
        /// составляется список вершин.
        /// </summary>
        /// <param name="min">Левый верхний угол.</param>
        /// <param name="max">Правый нижний угол.</param>
        /// <returns>Контур прямоугольника.</returns>
        protected static List<Vertex> RectangleContour(Vertex min, Vertex max)
        {
            // Corners go min, (max.X,min.Y), max, (min.X,max.Y), a closed loop with no repeated
            // first point.
            return new List<Vertex>()
            {
                new Vertex(min), 
                new Vertex(max.X, min.Y), 
                new Vertex(max), 
                new Vertex(min.X, max.Y) 
            };
        }

		#endregion
	}
}
