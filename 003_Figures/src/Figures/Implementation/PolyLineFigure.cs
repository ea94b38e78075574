/*
 * Lets a polyline be drawn one vertex at a time and then edited. Until the polyline is created,
 * each click commits the dragged point and appends a new moving vertex. Clicking near the first
 * vertex closes the shape, and a nonzero ExactVertexCount instead finishes it once that many
 * vertices are accepted. isValid rejects positions that make the shape self-intersect or leave a
 * closed shape too small, and CorrectPoint holds the vertex back instead. _movingVertex is -1
 * between changes.
 */
using System.Collections.Generic;

namespace Figures.Implementation
{
    public class PolyLineFigure : AbstractFigure
    {
	    private const int MIN_LINE_VERTICES = 2;

	    private bool _isCreated;


        /// <summary>
        /// Zero means no fixed count. Any other value allows a finish only on an accepted change
        /// reaching exactly this count, and makes a rejecting EndChange refuse.
        /// </summary>
        public int ExactVertexCount { get; set; }

        public override List<Vertex> Contour
        {
            get { return VertexHelper.Copy(Vertices); }
        }

        public override EditMode EditMode
        {
            get { return _isCreated ? EditMode.NORMAL : EditMode.POLYLINE; }
        }


        public override void Setup(List<Vertex> vertices)
        {
            Vertices = VertexHelper.Copy(vertices);
            _isCreated = true;
        }

        public override MoveDirection GetMoveDirection(Vertex point, Vertex threshold)
        {
            if (SavedDirection != MoveDirection.NONE)
                return SavedDirection;
            if (_isCreated)
            {
                point = CorrectPoint(point);
                if (VertexHelper.FindVertex(Vertices, point, threshold) != -1)
                    return MoveDirection.ALL;
                // An edge hit away from any vertex starts no move, so BeginChange adds a new point
                // there.
                if (VertexHelper.FindEdge(Vertices, point, threshold) != -1)
                    return MoveDirection.NONE;
                if (VertexHelper.InContour(Vertices, point))
                    return MoveDirection.ALL;
            }
            return MoveDirection.NONE;
        }

        public override void BeginChange(Vertex point, Vertex threshold)
        {
            // When closing, the previous drag ends with accept false, which finishes creation if
            // no count is set. Otherwise the drag is accepted. If EndChange refuses, no new change
            // begins.
            bool isClosed = this.isClosed(point, threshold);
            if (!isValid(point, isClosed))
                return;
            if (!EndChange(!isClosed))
                return;
            if (isClosed)
                return;
            base.BeginChange(point, threshold);
            if (GetMoveDirection(point, threshold) != MoveDirection.NONE)
            {
                _movingVertex = VertexHelper.FindVertex(Vertices, point, threshold);
                if (_movingVertex != -1)
                    AddMovingDependency(Vertices[_movingVertex]);
                else
                    AddMovingAll(point);
            }
            else
            {
                AddMovingPoint(point, _isCreated);
                _movingVertex = Vertices.Count - 1;
            }
        }

        public override bool EndChange(bool accept)
        {
            if (_movingVertex != -1)
            {
                // While creating, a rejected change is checked without its last vertex, as for the
                // closing click.
                if (!isValid(Vertices[_movingVertex], !accept && !_isCreated))
                    return false;
            }
            if (vertexCountSet && !accept)
                return false;
            base.EndChange(accept);
            // With no exact count, a rejected change (the closing click) finishes creation. With a
            // count, an accepted change that reaches it finishes creation.
            if (!_isCreated && canFinish(accept))
                _isCreated = true;
            _movingVertex = -1;
            return true;
        }


        protected override Vertex CorrectPoint(Vertex point)
        {
            Vertex res = base.CorrectPoint(point);
            // A position that would break the shape is swapped for the moving vertex's current
            // place, so the drag stalls there.
            if (!isValid(res, false))
                res = Vertices[_movingVertex];
            return res;
        }


        private bool isValid(Vertex point, bool withoutLastVertex)
        {
            if (_movingVertex != -1)
            {
                List<Vertex> vertices = VertexHelper.Copy(Vertices);
                vertices[_movingVertex] = point;
                if (withoutLastVertex)
                    vertices.RemoveAt(vertices.Count - 1);
                // A closed shape needs at least three vertices. For example, three vertices with
                // the last one dropped leave two, which fails.
                bool isClosed = _isCreated || withoutLastVertex;
                return (!isClosed || vertices.Count > MIN_LINE_VERTICES) && 
                    !VertexHelper.IsSelfIntersected(vertices, isClosed);
            }
            return true;
        }

        private bool isClosed(Vertex point, Vertex threshold)
        {
            return !_isCreated && Vertices.Count > MIN_LINE_VERTICES && !vertexCountSet && 
                VertexHelper.Near(Vertices[0], point, threshold);
        }

        private bool vertexCountSet
        {
            get { return ExactVertexCount != 0; }
        }

        private bool canFinish(bool accept)
        {
            if (!vertexCountSet)
                return !accept;
            return ExactVertexCount == Vertices.Count ? accept : false;
        }


        private int _movingVertex = -1;
    }
}
