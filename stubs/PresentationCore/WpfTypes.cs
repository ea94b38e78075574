// Stand-in for the two WPF types that VehicleTracerCommon's interfaces name (IGuiMessage,
// IImageHolder), so that the classes implementing them load under Mono. Nothing here draws: WPF itself
// is not rebuilt, and a program that reaches for a WPF image under Mono gets none.
namespace System.Windows
{
    public enum FlowDirection
    {
        LeftToRight = 0,
        RightToLeft = 1
    }
}

namespace System.Windows.Media
{
    public abstract class ImageSource
    {
    }
}
