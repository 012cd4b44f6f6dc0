// Stand-in for the scene editor's change-animation overlay (the overlay that shows a change
// animation's source and target in the scene); the animation part only imports and hands it on.
using System.ComponentModel.Composition;

namespace Jaldanex.Guide.Studio.Animation.Controller
{
    /// <summary>
    /// Controls the overlay of change animations in the scene.
    /// </summary>
    public interface IChangeAnimationOverlayController
    {
    }

    /// <summary>
    /// The overlay controller; the stand-in scene has no overlay to drive.
    /// </summary>
    [Export(typeof(IChangeAnimationOverlayController))]
    public class ChangeAnimationOverlayController : IChangeAnimationOverlayController
    {
    }
}
