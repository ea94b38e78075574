/*
 * Models a rectangle split by four rays from its center into two sectors. Vertices[0] and [1] are
 * corners, and Vertices[2..5] are unit ray directions. Sector s lies on the forward arc from ray
 * 2s to ray 2s+1, with angle 0 along -Y and growing toward +X. Dragging a ray turns it, and
 * dragging inside a sector turns both of its rays while keeping 15° from their neighbours.
 * correct() restores the corners and supplies default rays after every change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.Misc;

namespace Figures.Implementation
{
    /// <summary>
    /// Figure, represents contour of rectangle with two sectors in it.
    /// </summary>
	public class SectoredRectangleFigure : AbstractFigure
	{
        public const int SECTOR_COUNT = 2;
        public const int RAYS_PER_SECTOR = 2;
        public const int RAY_COUNT = SECTOR_COUNT * RAYS_PER_SECTOR;

        private const double ANGLE_DELTA = 15 * Math.PI / 180;
        private const double CIRCLE = 2 * Math.PI;
        private const double CENTER_OFFSET = 0.7;

        /// <summary>
        /// Initializes component (figure) by creating points.
        /// </summary>
        public SectoredRectangleFigure()
        {
            InitTwoPoints();
            correct();
        }

        /// <summary>
        /// Initializes figure by vertices.
        /// </summary>
        public override void Setup(List<Vertex> vertices)
        {
            // The list is taken as is, and the rest of the class indexes two corners followed by
            // four rays.
            Vertices =  VertexHelper.Copy(vertices);
        }


        /// <summary>
        /// Returns the coordinates points of the figure.
        /// </summary>
	    public override List<Vertex> Contour
	    {
            get { return RectangleContour(Min, Max); }
	    }

        /// <summary>
        /// Returns the coordinates points of the figure limit rectangle.
        /// </summary>
	    protected override List<Vertex> AbsoluteVertices
	    {
            get { return new List<Vertex> { Vertices[0], Vertices[1] }; }
	    }

        public List<Vertex> Rays
        {
            // GetRange returns a new list holding the same Vertex objects, so rays are changed
            // through Set and not by assigning into this list.
            get { return Vertices.GetRange(2, Vertices.Count - 2); }
        }

        public List<Vertex> RayPoints
        {
            get { return Rays.ConvertAll(getRayPoint); }
        }

        /// <summary>
        /// Finds list of vertices that represent sector contour
        /// </summary>
        public List<Vertex> GetSectorPoints(int sector)
        {
            ParameterHelper.CheckInt(sector, SECTOR_COUNT);
            int firstRay = sector * RAYS_PER_SECTOR;
            // The outline is the center, the first ray's border point, the corners inside the
            // sector, and then the second ray's border point.
            List<Vertex> points = new List<Vertex> { Center, RayPoints[firstRay] };
            double angleMin = getRayAngle(Rays[firstRay]);
            double angleMax = getRayAngle(Rays[firstRay + 1]);
            double min = CIRCLE;
            int firstPoint = -1;
            List<Vertex> contour = Contour;
            // Finds the corner with the smallest forward angle from the first ray; the walk starts
            // there.
            for (int i = 0; i < contour.Count; i++)
            {
                double angle = sub(getRayAngle(getRay(contour[i])), angleMin);
                if (angle < min)
                {
                    min = angle;
                    firstPoint = i;
                }
            }
            // Walks the corners in contour order, wrapping with modulo, until one falls outside
            // the sector. A corner lying exactly on the second ray ends the walk, because between
            // excludes the end.
            for (int i = firstPoint; i < firstPoint + contour.Count; i++)
            {
                Vertex cur = contour[i % contour.Count];
                if (!between(angleMin, angleMax, getRayAngle(getRay(cur))))
                    break;
                points.Add(cur);
            }
            points.Add(RayPoints[firstRay + 1]);
            return points;
        }

        public Vertex GetSectorCenter(int sector)
        {
            return VertexHelper.Center(GetSectorPoints(sector));
        }

        public void SwapSectors()
        {
            // Exchanges ray i with ray i+2, which, with two rays per sector, swaps the first
            // sector with the second.
            for (int i = 0; i < SECTOR_COUNT; i ++)
            {
                Vertex temp = new Vertex(Rays[i]);
                Rays[i].Set(Rays[i + SECTOR_COUNT]);
                Rays[i + SECTOR_COUNT].Set(temp);
            }
        }


        /// <param name="point">Choosed point</param>
        /// <param name="threshold">The range where we glue to figure bounds.</param>
        /// <returns>Value of <see cref="MoveDirection"/> that shows mouse hover position over figure.</returns>
        public override MoveDirection GetMoveDirection(Vertex point, Vertex threshold)
        {
            if (SavedDirection != MoveDirection.NONE)
                return SavedDirection;
            point = CorrectPoint(point);
            List<Vertex> vertices = Contour;
            int vertex = VertexHelper.FindVertex(vertices, point, threshold);
            if (vertex != -1)
            {
                if (vertex % 2 != 0)
                    return MoveDirection.UP_RIGHT;
                return MoveDirection.UP_LEFT;
            }
            // Rays are tested before edges, so where a ray meets the border the ray wins.
            int ray = findRay(point, threshold);
            if (ray != -1)
                return Vector2Direction(Rays[ray].Normal);
            int edge = VertexHelper.FindEdge(vertices, point, threshold);
            if (edge != -1)
            {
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
            {
                // A click inside a sector turns that sector and saves ALL as the direction.
                // Elsewhere inside the rectangle, the whole figure moves.
                if (findSector(point) != -1)
                {
                    addSectorDependency(point);
                    SavedDirection = direction;
                }
                else
                    AddMovingAll(point);
            }
            else if (direction != MoveDirection.NONE)
            {
                int ray = findRay(point, threshold);
                if (ray != -1)
                    Dependencies.Add((v) => setupRay(v, ray, threshold));
                else
                {
                    if (direction == MoveDirection.LEFT_RIGHT || direction == MoveDirection.UP_DOWN)
                        SavedDirection = direction;
                    addCoordDependencies(point, threshold);
                }
            }
            else
            {
                AddMovingPoint(point, true);
                correct();
            }
        }

        public override bool EndChange(bool accept)
        {
            base.EndChange(accept);
            correct();
            return true;
        }


        private void setupRay(Vertex point, int ray, Vertex threshold)
        {
            // Near the center the direction is undefined, so the ray keeps its angle.
            if (!VertexHelper.Near(point, Center, threshold))
            {
                // The ray may turn only to within 15° of each neighbour, and the indices wrap. For
                // example, neighbours at -45° and 135° allow -30° to 120°. A drag to 170° is 50°
                // past 120° but 160° short of -30°, so it clamps to 120°.
                double min = getRayAngle(Rays[(ray - 1 + RAY_COUNT) % RAY_COUNT]) + ANGLE_DELTA;
                double max = getRayAngle(Rays[(ray + 1) % RAY_COUNT]) - ANGLE_DELTA;
                double _angle = clampAngle(min, max, getRayAngle(getRay(point)));
                Vertex _ray = getRay(_angle);
                SavedDirection = Vector2Direction(_ray.Normal);
                // If that window has collapsed to a single angle, the ray stays, though
                // SavedDirection is still updated.
                if (!anglesNear(min, max))
                    Rays[ray].Set(_ray);
            }
        }

        private void addSectorDependency(Vertex point)
        {
            int sector = findSector(point);
            double angleMid = getRayAngle(getRay(point));
            int firstRay = sector * RAYS_PER_SECTOR;
            // delta1 and delta2 are the forward angles from the first ray to the grab point and
            // from the grab point to the second ray, so the sector keeps its width as it turns.
            double delta1 = sub(angleMid, getRayAngle(Rays[firstRay]));
            double delta2 = sub(getRayAngle(Rays[firstRay + 1]), angleMid);

            // The grab angle's range keeps each ray 15° from the ray beyond it. If the range is a
            // single angle, no dependency is added and the sector cannot turn.
            double angle1 = getRayAngle(Rays[(firstRay - 1 + RAY_COUNT) % RAY_COUNT]) + delta1 + ANGLE_DELTA;
            double angle2 = getRayAngle(Rays[(firstRay + 2)% RAY_COUNT]) - delta2 - ANGLE_DELTA;
            if (!anglesNear(angle1, angle2))
                Dependencies.Add((v) =>
                {
                    double _angle = clampAngle(angle1, angle2, getRayAngle(getRay(v)));
                    Rays[firstRay].Set(getRay(_angle - delta1));
                    Rays[firstRay + 1].Set(getRay(_angle + delta2));
                });
        }

        private void addCoordDependencies(Vertex point, Vertex threshold)
        {
            bool[] alreadyAdded = new bool[DIMENTIONS];
            foreach (Vertex vertex in Vertices)
                for (int i = 0; i < DIMENTIONS; i++)
                    if (!alreadyAdded[i] && VertexHelper.Near(vertex, point, i, threshold[i]))
                    {
                        addCoordDependency(vertex, i);
                        alreadyAdded[i] = true;
                    }
        }

        private void addCoordDependency(Vertex vertex, int coord)
        {
            Dependencies.Add((Vertex v) =>
            {
                vertex[coord] =  v[coord];
            });
        }

        private void correct()
        {
            Vertex min = new Vertex(Min);
            Vertex max = new Vertex(Max);
            Vertices[0].Set(min);
            Vertices[1].Set(max);
            // Appends four diagonal unit rays at -45°, 45°, 135° and -135° in getRayAngle's
            // measure when the ray entries are missing.
            if (Vertices.Count < 2 + RAY_COUNT)
            {
                Vertices.Add(new Vertex(-1, -1).Normalized);
                Vertices.Add(new Vertex(1, -1).Normalized);
                Vertices.Add(new Vertex(1, 1).Normalized);
                Vertices.Add(new Vertex(-1, 1).Normalized);
            }
        }

        private int findRay(Vertex point, Vertex threshold)
        {
            for (int i = 0; i < RAY_COUNT; ++i)
                if (VertexHelper.NearEdge(Center, RayPoints[i], point, threshold))
                    return i;
            return -1;
        }

        private int findSector(Vertex point)
        {
            for (int i = 0; i < SECTOR_COUNT; i++)
            {
                double angleMin = getRayAngle(Rays[i * RAYS_PER_SECTOR]);
                double angleMax = getRayAngle(Rays[i * RAYS_PER_SECTOR + 1]);
                if (between(angleMin, angleMax, getRayAngle(getRay(point))))
                    return i;
            }
            return -1;
        }

        private Vertex getRayPoint(Vertex ray)
        {
            return Center + VertexHelper.ProjectToRectangle(ray, Max - Center); 
        }

        private Vertex getRay(Vertex point)
        {
            return (point - Center).Normalized;
        }

        private double getRayAngle(Vertex ray)
        {
            // For example, (0,-1) gives 0 and (1,0) gives π/2; getRay(double) is the inverse.
            return Math.Atan2(ray.X, -ray.Y);
        }

        private Vertex getRay(double angle)
        {
            return new Vertex(Math.Sin(angle), -Math.Cos(angle)); 
        }

        private bool between(double angle1, double angle2, double angle)
        {
            // True when angle lies on the forward arc from angle1, with the start included and the
            // end excluded. For example, -45°, 45° and 0° give 90° > 45°, so true.
            return sub(angle2, angle1) > sub(angle, angle1);
        }

        private double sub(double angle2, double angle1)
        {
            // Gives the forward distance in [0, 2π). Adding 4π first keeps the operand positive
            // for C#'s sign-keeping % whenever the difference is above -4π.
            return ((angle2 - angle1) + 2 * CIRCLE)  % CIRCLE;
        }

        private double mid(double angle1, double angle2)
        {
            return angle1 + sub(angle2, angle1) / 2;
        }

        private double clampAngle(double min, double max, double angle)
        {
	        // Outside the arc, the angle snaps to whichever end is closer going around the circle.
	        if (!between(min, max, angle))
		        angle = sub(min, angle) < sub(angle, max)? min : max;
	        return angle;
        }

        private bool anglesNear(double angle1, double angle2)
        {
            // sub is never negative, so both orders are checked to catch a near-equal pair either
            // way.
            return sub(angle1, angle2) < 1e-8 || sub(angle2, angle1) < 1e-8;
        }
	}
}
