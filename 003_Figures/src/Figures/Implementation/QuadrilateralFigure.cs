/*
 * Handles a four-vertex figure that is first dragged out from a box and then edited by vertex,
 * edge or rotation. While _initialVertex is set, processInitialDependency rebuilds all four
 * vertices from the drag start and the current point, and BoundingContour returns that box.
 * EndChange clears this state. Directions are computed after scaling X by the threshold's Y/X
 * ratio, so an unequal threshold does not skew them.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Figures.Implementation
{
    public class QuadrilateralFigure : AbstractFigure
    {
	    private const int PARALLELOGRAM_VERTICES = 4;
        private const int BASE_VERTICES = 2;
	    private static readonly Vertex MIN_INITIAL_SIZE = new Vertex(0, 0);
	    private const double MIN_HEIGHT = 0;

	    private Vertex _initialVertex;
	    

        public List<Vertex> BoundingContour
        {
            get { return isInitializing ? RectangleContour(Min, Max) : new List<Vertex>(); }
        }

        public override List<Vertex> Contour
        {
            get { return VertexHelper.Copy(Vertices); }
        }

        public override List<Vertex> KeyVertices
        {
            get {
                List<Vertex> v = base.KeyVertices;
                return v;
            }
        }


        public override void Setup(List<Vertex> vertices)
        {
            Vertices.Clear();
            _initialVertex = null;
            // Any other count leaves the figure empty, and therefore not created.
            if (vertices.Count == PARALLELOGRAM_VERTICES)
                Vertices.AddRange(vertices.Take(PARALLELOGRAM_VERTICES));
        }

        public override MoveDirection GetMoveDirection(Vertex point, Vertex threshold)
        {
            if (SavedDirection != MoveDirection.NONE)
                return SavedDirection;
            double yToX = ratio(threshold);
            if (isInitializing)
                return Vector2DiagonalDirection(correctDirection(point - _initialVertex, yToX));
            if (isCreated)
            {
                point = CorrectPoint(point);
                int vertex = VertexHelper.FindVertex(Vertices, point, threshold);
                if (vertex != -1)
                    return Vector2Direction(correctDirection(Vertices[vertex] - MassCenter, yToX));
                int e = VertexHelper.FindEdge(Vertices, point, threshold);
                // Only edges 0 and 2 report a move, along the normal of the edge from vertex 0 to
                // vertex 1. Hits on other edges fall through to the inside test and so rotate.
                if (e == 0 || e == 2)
                    return Vector2Direction(correctDirection(Vertices[1] - Vertices[0], yToX).Normal);
                if (VertexHelper.InContour(Vertices, point))
                    return MoveDirection.ROTATE;
            }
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
                int vertex = VertexHelper.FindVertex(Vertices, point, threshold);
                if (vertex != -1)
                    AddMovingDependency(Vertices[vertex]);
                else
                    AddMovingAll(point);
            }
            else
            {
                // A click on empty space restarts creation from the corrected point. The
                // dependency reshapes all four vertices on each drag update.
                _initialVertex = CorrectPoint(point);
                Dependencies.Add(processInitialDependency);
            }
        }

        public override bool EndChange(bool accept)
        {
            _initialVertex = null;
            return base.EndChange(accept);
        }

        public Vertex MassCenter
        {
            get { return VertexHelper.Center(Vertices); }
        }

        protected override bool IsValid
        {
            get { return VertexHelper.InRectangle(ABSOLUTE_MIN, ABSOLUTE_MAX, Vertices); }
        }


        private bool isCreated { get { return Vertices.Count == PARALLELOGRAM_VERTICES; } }

        private bool isInitializing { get { return _initialVertex != null; } }


        private void processInitialDependency(Vertex v)
        {
            // Pads the list to four vertices, so that a first drag on an empty figure has slots to
            // fill.
            while (Vertices.Count < PARALLELOGRAM_VERTICES)
                Vertices.Add(new Vertex());
            List<Vertex> vertices = new List<Vertex> { _initialVertex, v };
            // Both corners are clamped to the absolute limits. The max corner is also kept at or
            // above min plus MIN_INITIAL_SIZE.
            Vertex min = VertexHelper.KeepInRectangle(ABSOLUTE_MIN, ABSOLUTE_MAX - MIN_INITIAL_SIZE,
                VertexHelper.Min(vertices));
            Vertex max = VertexHelper.KeepInRectangle(min + MIN_INITIAL_SIZE, ABSOLUTE_MAX,
                VertexHelper.Max(vertices));
            // The edge at min.Y spans the middle half of the width, and the edge at max.Y spans
            // all of it. For example, min (0,0) and max (4,2) give (1,0), (3,0), (4,2), (0,2).
            Vertices[0].Set(new Vertex(min.X + (max.X - min.X) * 0.25, min.Y));
            Vertices[1].Set(new Vertex(min.X + (max.X - min.X) * 0.75, min.Y));
            Vertices[2].Set(max);
            Vertices[3].Set(new Vertex(min.X, max.Y));
        }

        private double ratio(Vertex threshold)
        {
	        return threshold.Y / threshold.X;
        }

        private Vertex correctDirection(Vertex v, double yToX)
        {
            // For example, a threshold of (2,4) gives yToX 2, so (1,1) becomes (2,1) before it is
            // normalized.
            return new Vertex(v.X * yToX, v.Y).Normalized;
        }
    }
}
