/*
 * Correction info plus the corner held fixed during a rectangle resize.
 */
namespace Figures.Implementation
{
    public class RectangleCorrectionInfo : StandartCorrectionInfo
    {
        public Vertex StableVertex;
    }
}
