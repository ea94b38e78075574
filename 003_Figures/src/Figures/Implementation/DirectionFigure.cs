/*
 * Turns a line figure's two endpoints into an arrow outline: the shaft start, the shaft end, and
 * then two head points set back from the end and offset to either side.
 */
using System.Collections.Generic;

namespace Figures.Implementation
{
    public class DirectionFigure : LineFigure
    {
        public override List<Vertex> Contour
        {
            get { return DirectionContour(Vertices[0], Vertices[1]); }
        }

        private List<Vertex> DirectionContour(Vertex start, Vertex end)
        {
            // The head set-back is a tenth of the shaft length times sqrt(3). For example, a shaft
            // of length 10 gives l = 1 and dx ≈ 1.73.
            float l = (float)(0.1 * (end - start).Length);
            float d = 0.02f;
            float dx = l * (float)System.Math.Sqrt(3);
            float dy = d;
            // Unit direction of the shaft; a zero-length shaft has no direction and uses a zero vector.
            var len = (end - start).Length;
            Vertex dir = len == 0 ? new Vertex(0, 0) : (end - start) / len;
            Vertex dirn = new Vertex(-dir.Y, dir.X);
            Vertex v1 = end - dir * dx + dirn * dy;
            Vertex v2 = end - dir * dx - dirn * dy;
            Vertex stop = new Vertex(start);
            Vertex endp = new Vertex(end);
            return new List<Vertex> { stop, endp, new Vertex(v1), new Vertex(v2) };
        }
    }
}
