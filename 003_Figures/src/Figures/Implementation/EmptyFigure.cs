/*
 * A figure with no shape: every read of its contour gives a new empty list.
 */
using System.Collections.Generic;

namespace Figures.Implementation
{
    public class EmptyFigure : AbstractFigure
    {
        public override List<Vertex> Contour
        {
            get { return new List<Vertex>(); }
        }
    }
}
