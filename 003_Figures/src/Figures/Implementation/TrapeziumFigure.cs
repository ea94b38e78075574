using System;
using System.Collections.Generic;

namespace Figures.Implementation
{
    /// <summary>
    /// Трапеция: четырёхугольник, который можно повернуть вокруг его центра масс, захватив его
    /// изнутри. Во время поворота видны окружность поворота и рычаг от центра к курсору.
    /// </summary>
    public class TrapeziumFigure : QuadrilateralFigure
    {
        private Vertex _rotationCenter;
        private Vertex _grabPoint;
        private Vertex _leverPoint;
        private double _yToX = 1.0;

        /// <summary>
        /// Радиус окружности поворота; 0, когда фигура не поворачивается
        /// </summary>
        public double RotationRadius
        {
            get { return isRotating ? (_grabPoint - _rotationCenter).Length : 0; }
        }

        /// <summary>
        /// Рычаг поворота от центра к курсору; пуст, когда фигура не поворачивается
        /// </summary>
        public List<Vertex> SecondaryContour
        {
            get { return isRotating ? new List<Vertex> { new Vertex(_rotationCenter), new Vertex(_leverPoint) } : new List<Vertex>(); }
        }

        public override void BeginChange(Vertex point, Vertex threshold)
        {
            bool rotate = GetMoveDirection(point, threshold) == MoveDirection.ROTATE;
            base.BeginChange(point, threshold);
            if (rotate)
            {
                // The whole-figure move that the quadrilateral sets up is replaced by a turn of
                // every vertex about the mass center, by the angle the cursor sweeps around it.
                Dependencies.Clear();
                CorrectionInfo = GetStandartCorrectionInfo(point, point, point);
                _yToX = threshold.Y / threshold.X;
                _rotationCenter = MassCenter;
                _grabPoint = new Vertex(point);
                _leverPoint = new Vertex(point);
                List<Vertex> original = VertexHelper.Copy(Vertices);
                Dependencies.Add(v =>
                {
                    double angle = angleOf(v - _rotationCenter) - angleOf(_grabPoint - _rotationCenter);
                    for (int i = 0; i < Vertices.Count; i++)
                        Vertices[i].Set(VertexHelper.Rotate(original[i], _rotationCenter, angle, _yToX));
                    _leverPoint = VertexHelper.Rotate(_grabPoint, _rotationCenter, angle, _yToX);
                });
            }
        }

        public override bool EndChange(bool accept)
        {
            _rotationCenter = null;
            return base.EndChange(accept);
        }

        private bool isRotating
        {
            get { return _rotationCenter != null; }
        }

        private double angleOf(Vertex v)
        {
            return Math.Atan2(v.Y, v.X * _yToX);
        }
    }
}
