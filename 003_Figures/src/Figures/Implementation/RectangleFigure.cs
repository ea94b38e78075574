/*
 * Keeps a rectangle as two corner vertices, rewritten as Min and Max after setup and after every
 * change. A click on empty space starts a new rectangle from Vertices[0]. An edge drags one
 * coordinate, a corner drags both, and the inside moves everything. Each resize stores a
 * RectangleCorrectionInfo whose StableVertex is the opposite corner, and CorrectSizes and the
 * diagonal directions measure from it.
 */
using System.Collections.Generic;
using System.Linq;

namespace Figures.Implementation
{
    public class RectangleFigure : AbstractFigure
    {
        public RectangleFigure()
        {
            InitTwoPoints();
        }

        public override void Setup(List<Vertex> vertices)
        {
            InitTwoPoints(vertices);
            correct();
        }

        public override List<Vertex> Contour
        {
            get { return RectangleContour(Min, Max); }
        }

        public override MoveDirection GetMoveDirection(Vertex point, Vertex threshold)
        {
            if (SavedDirection != MoveDirection.NONE)
                return SavedDirection;
            // During a resize, the direction follows the pointer relative to the fixed corner, so
            // it flips as the drag crosses that corner.
            if (IsChanging && CorrectionInfo is RectangleCorrectionInfo && !isAxisDirection(SavedDirection))
                return Vector2DiagonalDirection(point - (CorrectionInfo as RectangleCorrectionInfo).StableVertex);
            point = CorrectPoint(point);
            List<Vertex> vertices = Contour;
            int vertex = VertexHelper.FindVertex(vertices, point, threshold);
            if (vertex != -1)
                return Vector2DiagonalDirection(vertices[vertex] - Center);
            int edge = VertexHelper.FindEdge(vertices, point, threshold);
            if (edge != -1)
            {
                // Odd edges report LEFT_RIGHT and even edges UP_DOWN, following the edge order of
                // RectangleContour.
                if (edge % 2 != 0)
                    return MoveDirection.LEFT_RIGHT;
                return MoveDirection.UP_DOWN;
            }
            if (VertexHelper.InRectangle(Vertices[0], Vertices[1], point))
                return MoveDirection.ALL;
            return MoveDirection.NONE;
        }

        public override void BeginChange(Vertex point, Vertex threshold)
        {
            base.BeginChange(point, threshold);
            MoveDirection direction = GetMoveDirection(point, threshold);
            if (direction == MoveDirection.ALL)
                AddMovingAll(point);
            else if (direction != MoveDirection.NONE)
            {
                if (isAxisDirection(direction))
                    SavedDirection = direction;
                addCoordDependencies(point, threshold);
            }
            else
            {
                AddMovingPoint(point, true);
                addCorrectionInfo(Vertices[0]);
            }
        }

        public override bool EndChange(bool accept)
        {
            bool result = base.EndChange(accept);
            correct();
            return result;
        }

        /// <summary>
        /// Snaps e.Point so that its offset from StableVertex lies between minSize and maxSize on
        /// each axis. It clamps the point in each of the four quadrants, keeps the results inside
        /// (0,0) to ABSOLUTE_MAX, and takes the nearest one. For example, stable (10,10), sizes
        /// (2,2) to (5,5) and point (11,18) give (12,15), (12,8), (8,15) and (8,8), and (12,15)
        /// wins. Without rectangle info or any candidate, the point is unchanged.
        /// </summary>
        public void CorrectSizes(CorrectPointArgs e, Vertex minSize, Vertex maxSize)
        {
            RectangleCorrectionInfo info = e.CorrectionInfo as RectangleCorrectionInfo;
            if (info != null)
            {
	            List<Vertex> vertices = new List<Vertex>();
                for (int sx = -1; sx <= 1; sx += 2)
	                for (int sy = -1; sy <= 1; sy += 2)
	                {
		                List<Vertex> limits = new List<Vertex>
		                {
							info.StableVertex + new Vertex(minSize.X * sx, minSize.Y * sy), 
							info.StableVertex + new Vertex(maxSize.X * sx, maxSize.Y * sy)
		                };
		                Vertex rectMin = VertexHelper.Min(limits);
		                Vertex rectMax = VertexHelper.Max(limits);
		                Vertex limited = VertexHelper.KeepInRectangle(rectMin, rectMax, e.Point);
			            if (VertexHelper.InRectangle(new Vertex(), ABSOLUTE_MAX, limited))
                            vertices.Add(limited);
	                }
                if (vertices.Count > 0)
                    e.Point = vertices.OrderBy(point => (e.Point - point).Length).First();
            }
        }


        private void addCoordDependencies(Vertex point, Vertex threshold)
        {
	        // On each axis, the first vertex near the point is linked to the drag. The other
	        // vertices' coordinates on that axis go into others, which becomes the fixed corner.
	        bool[] alreadyAdded = new bool[DIMENTIONS];
            Vertex others = new Vertex();
            foreach (Vertex vertex in Vertices)
	            for (int i = 0; i < DIMENTIONS; i++)
	            {
		            if (!alreadyAdded[i] && VertexHelper.Near(vertex, point, i, threshold[i]))
		            {
			            addCoordDependency(vertex, i);
			            alreadyAdded[i] = true;
		            }
		            else
			            others[i] = vertex[i];
	            }
	        addCorrectionInfo(others);
        }

        private void addCoordDependency(Vertex vertex, int coord)
        {
            // The closure keeps the vertex object itself and copies only one coordinate, so the
            // other coordinate stays put.
            Dependencies.Add((Vertex v) => 
                {
	                vertex[coord] = v[coord];
                });
        }

        private void addCorrectionInfo(Vertex stable)
        {
            // Keeps the allowed area of the current correction info and swaps in only the fixed
            // corner.
            CorrectionInfo = new RectangleCorrectionInfo
            {
                AllowedArea = (CorrectionInfo as StandartCorrectionInfo).AllowedArea,
                StableVertex = stable
            };
        }

        private void correct()
        {
	        Vertex min = Min;
	        Vertex max = Max;
            // Writes new copies of Min and Max back, so Vertices[0] is the min corner and
            // Vertices[1] the max corner.
            Vertices[0] = new Vertex(min);
            Vertices[1] = new Vertex(max);
        }

        private bool isAxisDirection(MoveDirection direction)
        {
            return direction == MoveDirection.LEFT_RIGHT || direction == MoveDirection.UP_DOWN;
        }
    }
}
