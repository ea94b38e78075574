using System;
using System.Linq;

namespace Figures
{
    /// <summary>
    /// Вершина геометрического примитива
    /// </summary>
    public class Vertex
    {
        public const int DIMENSIONS = 2;

        private const int X_COORD = 0, Y_COORD = 1;

        /// <summary>
        /// Every Vertex has exactly two coordinates; the operators zip arrays and assume both sides
        /// have the same length.
        /// </summary>
        private double[] _coordinates = new double[DIMENSIONS];
        
        /// <summary>
        /// Создать вершину в начале отсчёта
        /// </summary>
        public Vertex()
        {
            // do nothing
        }

        /// <summary>
        /// Скопировать вершину
        /// </summary>
        /// <param name="src">Исходная вершина</param>
        public Vertex(Vertex src)
        {
            Set(src);
        }

        /// <summary>
        /// Создать вершину с заданными координатами
        /// </summary>
        /// <param name="x">Координата X</param>
        /// <param name="y">Координата Y</param>
        public Vertex(double x, double y)
        {
            X = x;
            Y = y;
        }

        /// <summary>
        /// Установить вершину из заданной
        /// </summary>
        /// <param name="src">Исходная вершина</param>
        public void Set(Vertex src)
        {
            // Copies values into this vertex's own array, so references to this Vertex stay valid;
            // the dependency closures rely on this.
            Array.Copy(src._coordinates, _coordinates, DIMENSIONS);
        }

        /// <summary>
        /// По координате
        /// </summary>
        /// <param name="index">Индекс координаты</param>
        /// <returns>Значение координаты</returns>
        public double this[int index]
        {
            get
            {
				return _coordinates[index];
            }
			set
			{
				_coordinates[index] = value;
			}
        }

        /// <summary>
        /// Координата X
        /// </summary>
        public double X
        {
            get { return _coordinates[X_COORD]; }
            set { _coordinates[X_COORD] = value; }
        }

        /// <summary>
        /// Координата Y
        /// </summary>
        public double Y
        {
            get { return _coordinates[Y_COORD]; }
            set { _coordinates[Y_COORD] = value; }
        }

        /// <summary>
        /// Длина вектора из начала отсчета
        /// </summary>
        public double Length
        {
            get { return Math.Sqrt(_coordinates.Sum(val=>val*val)); }
        }

		/// <summary>
		/// Нормализованный вектор
		/// </summary>
		public Vertex Normalized
		{
			get
			{
				double length = Length;
				// A zero vector comes back as (0,0) instead of NaN, so callers must cope with a
				// zero direction.
				return length == 0 ? new Vertex() : this / length;
			}
		}

        /// <summary>
        /// Перпендикулярный вектор
        /// </summary>
        public Vertex Normal
        {        
            // Rotated 90 degrees with the same length: (1,0) becomes (0,-1).
            get { return new Vertex(Y, -X); }
        }

        public override string ToString()
        {
            return string.Format("X: {0}; Y: {1}", X, Y);
        }

        /// <summary>
        /// Сложение
        /// </summary>
        /// <param name="v1">Слагаемое вершина</param>
        /// <param name="v2">Слагаемое вершина</param>
        /// <returns>Результирующая вершина</returns>
        public static Vertex operator +(Vertex v1, Vertex v2)
        {
            return zip(v1, v2, (val1, val2) => val1 + val2);
        }

        /// <summary>
        /// Вычитание
        /// </summary>
        /// <param name="v1">Уменьшаемое вершина</param>
        /// <param name="v2">Вычитаемое вершина</param>
        /// <returns>Результирующая вершина</returns>
        public static Vertex operator -(Vertex v1, Vertex v2)
        {
            return zip(v1, v2, (val1, val2) => val1 - val2);
        }

		/// <summary>
		/// Умножение
		/// </summary>
		/// <param name="v1">Множитель вершина</param>
		/// <param name="v2">Множитель вершина</param>
		/// <returns>Скалярное произведение векторов</returns>
		public static double operator *(Vertex v1, Vertex v2)
		{
			// Dot product, not component-wise: (1,2)*(3,4) gives 11.
			return v1._coordinates.Zip(v2._coordinates, (val1, val2) => val1 * val2).Sum();
		}

        /// <summary>
        /// Умножение
        /// </summary>
        /// <param name="v">Множитель вершина</param>
        /// <param name="number">Множитель число</param>
        /// <returns>Результирующая вершина</returns>
        public static Vertex operator *(Vertex v, double number)
        {
            return new Vertex() { _coordinates = v._coordinates.Select(val => val * number).ToArray() };
        }

        /// <summary>
        /// Деление
        /// </summary>
        /// <param name="v">Множитель вершина</param>
        /// <param name="number">Делитель число</param>
        /// <returns>Результирующая вершина</returns>
        public static Vertex operator /(Vertex v, double number)
        {
            return v * ( 1 / number );
        }

        private static Vertex zip(Vertex v1, Vertex v2, Func<double, double, double> f)
        {
            return new Vertex() { _coordinates = v1._coordinates.Zip(v2._coordinates, f).ToArray() };
        }
    }
}
