using System;
using System.Collections.Generic;
using System.Linq;

namespace Figures
{
    /// <summary>
    /// Утилиты для вершин
    /// </summary>
    public static class VertexHelper
    {
        /// <summary>
        /// Код ошибки, если результат не найден
        /// </summary>
        public const int NOT_FOUND = -1;

		/// <summary>
		/// Точность для граничных случаев
		/// </summary>
		public const double EPSILON = 0.00000001;

        /// <summary>
        /// Минимальная коррдинаты
        /// </summary>
        /// <param name="v">Перечень вершин</param>
        /// <returns>Вершина с минимальными координатами</returns>
        public static Vertex Min(List<Vertex> v)
        {
            return limit(v, Math.Min);
        }
        
        /// <summary>
        /// Максимальная коррдинаты
        /// </summary>
        /// <param name="v">Перечень вершин</param>
        /// <returns>Вершина с максимальными координатами</returns>
        public static Vertex Max(List<Vertex> v)
        {
            return limit(v, Math.Max);
        }

        /// <summary>
        /// Найти номер вершины из списка, которая находится рядом с точкой
        /// </summary>
        /// <param name="contour">Перечень вершин</param>
        /// <param name="point">Точка</param>
        /// <param name="threshold">Граничное значение определяет близоть точек</param>
        /// <returns>Номер вершины или NOT_FOUND если таковая не найдена</returns>
        public static int FindVertex(List<Vertex> contour, Vertex point, Vertex threshold)
        {
			// A null argument gives NOT_FOUND instead of throwing; the lowest matching index wins.
			if (contour != null
				&& point != null
				&& threshold != null)
            {
                for (int i = 0; i < contour.Count; i++)
                {
                    if (Near(point, contour[i], threshold))
                    {
                        return i;
                    }
                }
            }

            return NOT_FOUND;
        }

        /// <summary>
        /// Найти номер ребра контура, близко к которому находится точка
        /// </summary>
        /// <param name="contour">Перечень вершин</param>
        /// <param name="point">Точка</param>
        /// <param name="threshold">Граничное значение определяет близоть точек</param>
        /// <returns>Номер ребра или NOT_FOUND если ребро не найдено</returns>
        public static int FindEdge(List<Vertex> contour, Vertex point, Vertex threshold)
        {
			if (contour != null
				&& point != null
				&& threshold != null)
            {
                for (int i = 0; i < contour.Count; i++)
                {
                    // The modulo adds the closing edge from the last vertex back to the first, so
                    // a two-point line is checked twice, once in each direction.
                    if (NearEdge(contour[i], contour[(i + 1) % contour.Count], point, threshold))
                    {
                        return i;
                    }
                }
            }

            return NOT_FOUND;
        }

		/// <summary>
		/// Проецирует точку на прямую
		/// </summary>
		/// <param name="v1">Точка на прямой</param>
		/// <param name="v2">Точка на прямой</param>
		/// <param name="point">Проецируемая точка</param>
		/// <returns>Точка-результат проецирования</returns>
		public static Vertex ProjectToLine(Vertex v1, Vertex v2, Vertex point)
		{
			// A zero-length segment gives a zero n, so the result is v1 itself.
			Vertex n = (v2 - v1).Normalized;
			return v1 + n * (n * (point - v1));
		}

		public static Vertex ProjectToRectangle(Vertex ray, Vertex halfSize)
		{
			double length = halfSize.Length;
			if (length < EPSILON) 
				return new Vertex();

			// Scales the ray until it reaches the box edge. Example: half-size (2,1), ray (1,0)
			// gives rate 2 and result (2,0); a zero Y on the second branch divides by zero.
			double rate = (halfSize.X / length) < Math.Abs(ray.X)
				? halfSize.X / Math.Abs(ray.X)
				: halfSize.Y / Math.Abs(ray.Y);

			return ray * rate;
		}
        
		/// <summary>
		/// Проверить, находится ли точка между 2 мя заданными
		/// </summary>
		/// <param name="v1">Точка</param>
		/// <param name="v2">Точка</param>
		/// <param name="point">Проверяемая точка</param>
		/// <returns>Лежит ли между</returns>
		public static bool Between(Vertex v1, Vertex v2, Vertex point)
		{
			// The dot product is <= 0 when the point lies within the sphere whose diameter is
			// v1-v2, so for a point on the line this means it is on the segment, ends included.
			return (v1 - point) * (v2 - point) <= 0;
		}

		/// <summary>
		/// Находится ли точка в указаном прямоугольнике
		/// </summary>
		/// <param name="min">Минимальные координаты прямоугольника</param>
		/// <param name="max">Максимальные координаты прямоугольника</param>
		/// <param name="point">Проверяемая точка</param>
		/// <returns>true если в указаном прямоугольнике</returns>
		public static bool InRectangle(Vertex min, Vertex max, Vertex point)
		{
			bool result = true;

			ForEach(i => result &= point[i] <= max[i] && point[i] >= min[i]);

			return result;
		}

		/// <summary>
		/// Находятся ли все точки в указаном прямоугольнике
		/// </summary>
		/// <param name="min">Минимальные координаты прямоугольника</param>
		/// <param name="max">Максимальные координаты прямоугольника</param>
		/// <param name="contour">Проверяемый контур</param>
		/// <returns>true если в указаном прямоугольнике</returns>
		public static bool InRectangle(Vertex min, Vertex max, List<Vertex> contour)
		{
			bool result = true;

			contour.ForEach(v => result &= InRectangle(min, max, v));

			return result;
		}

		/// <summary>
		/// Коррекция точки, если она выходит за пределы прямоугольника. Точка с максимальными координатами должна быть правее и ниже минимальной.
		/// </summary>
		/// <param name="min">левый верхний угол прямоугольника</param>
		/// <param name="max">правый нижний угол прямоугольника</param>
		/// <param name="point">Точка для корркеции</param>
		/// <returns>Скоррекированная точка</returns>
		public static Vertex KeepInRectangle(Vertex min, Vertex max, Vertex point)
		{
			var result = new Vertex();
			// The lower clamp runs first, so if min exceeds max on an axis the result is max.
			ForEach(i => result[i] = Math.Max(point[i], min[i]));
			ForEach(i => result[i] = Math.Min(result[i], max[i]));
			return result;
		}

		/// <summary>
		/// Коррекция точки, чтобы она не находилась в прямоугольнике. Точка с максимальными координатами должна быть правее и ниже минимальной.
		/// </summary>
		/// <param name="min">левый верхний угол прямоугольника</param>
		/// <param name="max">правый нижний угол прямоугольника</param>
		/// <param name="point">Точка для корркеции</param>
		/// <returns>Скоррекированная точка</returns>
		public static Vertex KeepOutOfRectangle(Vertex min, Vertex max, Vertex point)
		{
			var result = new Vertex();
			ForEach(i => result[i] = keepOutOfInterval(min[i], max[i], point[i]));
			return result;
		}

		/// <summary>
		/// Проверить, находится ли точка рядом с ребром
		/// </summary>
		public static bool NearEdge(Vertex v1, Vertex v2, Vertex point, Vertex threshold)
		{
			// Рядом с близкой вершиной проверка не нужна
			return (Between(v1, v2, point) && Near(point, ProjectToLine(v1, v2, point), threshold))
				|| Near(v1, point, threshold)
				|| Near(v2, point, threshold);
		}

		/// <summary>
		/// Проверить, лежат ли точки рядом
		/// </summary>
		/// <param name="v1">Первая точка</param>
		/// <param name="v2">Вторая точка</param>
		/// <param name="threshold">Граничное значение определяет близоть точек</param>
		/// <returns>Лежат ли точки в пределах граничных значений</returns>
		public static bool Near(Vertex v1, Vertex v2, Vertex threshold)
		{
			bool near = true;
			ForEach(i => near &= Near(v1, v2, i, threshold[i]));
			return near;
		}

        /// <summary>
        /// Проверить, лежат ли точки рядом
        /// </summary>
        /// <param name="v1">Первая точка</param>
        /// <param name="v2">Вторая точка</param>
        /// <param name="coord">Проверяемая координата</param>
        /// <param name="threshold">Граничное значение определяет близоть точек</param>
        /// <returns>Лежат ли точки в пределах граничных значений</returns>
        public static bool Near(Vertex v1, Vertex v2, int coord, double threshold)
        {
            // The comparison is strict, so a zero threshold never matches.
            return Math.Abs(v1[coord] - v2[coord]) < threshold;
        }

        /// <summary>
        /// Скопировать список вершин.
        /// </summary>
        /// <param name="src">Список вершин для копирования.</param>
        /// <returns>Cкопированный список.</returns>
        public static List<Vertex> Copy(List<Vertex> src)
        {
            if (src != null)
            {
                return src.ConvertAll(v => new Vertex(v));
            }
            // A null source gives null, which IsChanging relies on.
            return null;
        }

        /// <summary>
        /// Устанавливает координаты вершин из одного спиcка в другой.
        /// </summary>
        /// <param name="src">Откуда.</param>
        /// <param name="dst">Куда.</param>
        public static void Set(List<Vertex> src, List<Vertex> dst)
        {
            // dst must have at least as many items as src; the Vertex objects in dst are kept and
            // only their values change.
            for (int i = 0; i < src.Count; i++)
            {
                dst[i].Set(src[i]);
            }
        }

        /// <summary>
        /// Векторное произведение векторов.
        /// </summary>
        /// <param name="v1">Вектор 1.</param>
        /// <param name="v2">Вектор 2.</param>
        /// <returns>Результат.</returns>
        public static double Cross(Vertex v1, Vertex v2)
        {
            return v1.X * v2.Y - v2.X * v1.Y;
        }
        
		/// <summary>
        /// Пересечение векторов.
        /// </summary>
        /// <param name="v1">Начало вектора 1.</param>
        /// <param name="n1">Направление вектора 1.</param>
        /// <param name="v2">Начало вектора 2.</param>
        /// <param name="n2">Направление вектора 2.</param>
        /// <returns>Нулевой вектор, если вектора не пересекаются.</returns>
        public static Vertex Intersection(Vertex v1, Vertex n1, Vertex v2, Vertex n2)
        {
            // Parallel or nearly parallel directions return null; for other lines the point is
            // found from v1 along n1.
            double denom = Cross(n2, n1);

			if (Math.Abs(denom) > EPSILON)
			{
				return v1 + n1 * (Cross(n2, v2 - v1) / denom);
			}
			return null;
        }

        /// <summary>
        /// Пересечение отрезков.
        /// </summary>
        /// <param name="v1">Начало отрезка 1.</param>
        /// <param name="v2">Конец отрезка 1.</param>
        /// <param name="v3">Начало отрезка 2.</param>
        /// <param name="v4">Конец отрезка 2.</param>
        /// <returns>Нулевой вектор, если отрезки не пересекаются.</returns>
        public static Vertex SegmentsIntersection(Vertex v1, Vertex v2, Vertex v3, Vertex v4)
        {
            // Both directions are normalized, so the EPSILON test in Intersection measures the
            // sine of the angle, not the product of the lengths.
            Vertex point = Intersection(v1, (v2 - v1).Normalized, v3, (v4 - v3).Normalized);
            return point != null && Between(v1, v2, point) && Between(v3, v4, point) ? point : null;
        }

        /// <summary>
        /// Проверка контура на самопересечение.
        /// </summary>
        /// <param name="contour">Контур.</param>
        /// <param name="closed">Закрытость контура.</param>
        /// <returns>Наличие самопересечения.</returns>
        public static bool IsSelfIntersected(List<Vertex> contour, bool closed)
        {
            if ( contour != null && contour.Count > 2 )
            {
                // Only non-adjacent segment pairs are tested (j starts at i+2). For a closed
                // contour the pair made of the first and closing segments is skipped because they
                // share vertex 0, which is why lastFixSegment includes the closing segment only
                // when i > 0.
                int lastSegment = closed ? contour.Count - 2 : contour.Count - 3;
                
                for (int i = 0; i < lastSegment; i++)
                {
                    int lastFixSegment = ( i > 0 && closed ) ? contour.Count : contour.Count - 1;

                    for (int j = i + 2; j < lastFixSegment; j++)
                    {
                        if (SegmentsIntersection(contour[i], contour[i+1], contour[j], contour[(j+1) % contour.Count]) != null)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Найти центр треугольника по трём вершинам.
        /// </summary>
        /// <param name="v1">Вершина 1.</param>
        /// <param name="v2">Вершина 2.</param>
        /// <param name="v3">Вершина 3.</param>
        /// <returns>Центральная точка.</returns>
        public static Vertex Center(Vertex v1, Vertex v2, Vertex v3)
        {
            Vertex middle = (v2 + v3) / 2;
            // The centroid lies two thirds of the way from a vertex to the middle of the opposite
            // side.
            return v1 + (middle - v1) * (2.0 / 3.0);
        }

        /// <summary>
        /// Найти центр любого многоугольника.
        /// </summary>
        /// <param name="contour">Вершины многоугольника.</param>
        /// <returns>Центральная точка.</returns>
        public static Vertex Center(List<Vertex> contour)
        {
            double weight = 0;
            Vertex sum = new Vertex();

            // Fan triangulation from vertex 0 with signed areas, so concave contours still give
            // the right centroid. Fewer than three points, or zero area, return the unweighted sum
            // (the origin).
            for (int i = 1; i < contour.Count - 1; i++)
            {
                double w = Area(contour[0], contour[i], contour[i + 1]);
                sum += Center(contour[0], contour[i], contour[i + 1]) * w;
                weight += w;
            }

            return Math.Abs(weight) <= EPSILON ? sum : sum / weight;
        }

        /// <summary>
        /// Поворачивает вектор относительно оси 0.
        /// </summary>
        /// <param name="v">Поворачиваемый вектор.</param>
        /// <param name="angle">Угол для поворота в радианах.</param>
		/// <param name="yToX">Соотношение осей координат при отображении (величина вектора Y к X)</param>
        /// <returns>Повёрнутый вектор.</returns>
		public static Vertex Rotate(Vertex v, double angle, double yToX = 1.0)
        {
            double sin = Math.Sin(angle);
            double cos = Math.Cos(angle);
            // X is scaled by yToX before rotating and unscaled after, so the turn looks circular
            // on a widget that is not square.
            return new Vertex((v.X * yToX * cos - v.Y * sin) / yToX, v.X * yToX * sin + v.Y * cos);
        }

		/// <summary>
		/// Поворачивает вектор относительно указанного центра.
		/// </summary>
		/// <param name="v">Поворачиваемый вектор.</param>
		/// <param name="angle">Угол для поворота в радианах.</param>
		/// <param name="center">Центр, относительно которого нужно повернуть заданный вектор</param>
		/// <param name="yToX">Соотношение осей координат при отображении (величина вектора Y к X)</param>
		/// <returns>Повёрнутый вектор.</returns>
		public static Vertex Rotate(Vertex v, Vertex center, double angle, double yToX = 1.0)
		{
			return center + Rotate(v - center, angle, yToX);
		}

        /// <summary>
        /// Площадь треугольника с меняющимся знаком.
        /// </summary>
        /// <param name="v1">Вершина треугольника.</param>
        /// <param name="v2">Вершина треугольника.</param>
        /// <param name="v3">Вершина треугольника.</param>
        /// <returns>Площадь со знаком.</returns>
        public static double Area(Vertex v1, Vertex v2, Vertex v3)
        {
            return Cross(v2 - v1, v3 - v1) / 2;
        }

        /// <summary>
        /// Площадь любого многоугольника.
        /// </summary>
        /// <param name="contour">Вершины многоугольника.</param>
        /// <returns>Площадь.</returns>
        public static double Area(List<Vertex> contour)
        {
            double sum = 0;
            // Shoelace sum by fan; the sign follows the winding, so take Math.Abs for a size.
            for (int i = 1; i < contour.Count - 1; i++)
            {
                sum += Area(contour[0], contour[i], contour[i + 1]);
            }
            return sum;
        }

        /// <summary>
        /// Осуществляет сдвиг вершины если она лежит на линии другой вершины.
        /// </summary>
        /// <param name="v">Вершина для сдвига.</param>
        /// <param name="baseVertex">Вершина линии.</param>
        /// <returns>Новая вершина со сдвигом.</returns>
        private static Vertex shiftVertex(Vertex v, Vertex baseVertex)
        {
            // A vertex directly above or below the test point is nudged right, so the vertical ray
            // never passes exactly through it and a crossing is not counted twice.
            return 
                Math.Abs(v.X - baseVertex.X) <= EPSILON 
                ? 
                new Vertex(baseVertex.X + EPSILON*2, v.Y) 
                : 
                v;
        }
        
		/// <summary>
        /// Находится ли точка внутри контура.
        /// </summary>
        /// <param name="contour">Многоугольник.</param>
        /// <param name="point">Точка для проверки.</param>
        /// <returns>Лежит ли точка внутри.</returns>
        public static bool InContour(List<Vertex> contour, Vertex point)
        {
            int count = 0;
            // Casts a vertical ray and counts crossings only on the side with larger Y; an odd
            // count means the point is inside.
            Vertex vector = new Vertex(0, 1);
            for (int i = 0; i < contour.Count; i++)
            {
                Vertex v1 = shiftVertex(contour[i], point);
                Vertex v2 = shiftVertex(contour[(i + 1) % contour.Count], point);
                Vertex v = Intersection(v1, (v2 - v1).Normalized, point, vector);
                if (v != null && v.Y > point.Y && Between(v1, v2, v))
                {
                    count ++;
                }
            }

            return count % 2 == 1;
        }

        /// <summary>
        /// Произвести действие для каждой координаты
        /// </summary>
        /// <param name="action">Действие</param>
        public static void ForEach(Action<int> action)
        {
            if (action != null)
            {
                for (int i = 0; i < Vertex.DIMENSIONS; i++)
                {
                    action(i);
                }
            }
        }

        private static Vertex limit(List<Vertex> v, Func<double, double, double> selector) 
        {
            // An empty or null list throws, so Min, Max and Center need a figure with at least one
            // vertex.
            if (v != null && v.Count > 0)
            {
                var result = new Vertex(v[0]);

                Action<int> action = null;
                for (int vertex = 1; vertex < v.Count; vertex++)
                {
                    if (action == null)
                    {
                        // The lambda reads the loop variable itself, so the single cached action
                        // uses the current vertex on each pass.
                        action = (coord => result[coord] = selector(result[coord], v[vertex][coord]));
                    }
                    ForEach(action);
                }

                return result;
            }
            throw new ArgumentException();
        }

		/// <summary>
		/// Исключить промежуток из координат
		/// </summary>
		/// <param name="min">Нижняя граница исключаемой оси</param>
		/// <param name="max">Верхняя граница исключаемой оси</param>
		/// <param name="value">Исходная координата</param>
		/// <returns>Координата после исключения</returns>
		private static double keepOutOfInterval(double min, double max, double value)
		{
			if (value > min && value < max)
			{
				// A value strictly inside goes to the nearer edge and a tie goes to max; values on
				// an edge stay put.
				return value - min < max - value ? min : max;
			}
			return value;
		}
    }
}
