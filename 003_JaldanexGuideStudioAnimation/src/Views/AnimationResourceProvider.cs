using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using Jaldanex.Guide.Ui.Tools;

namespace Jaldanex.Guide.Studio.Animation.Views
{
    /// <summary>
    /// Gives the dictionary with the views of the VTA panel and the animation editor, merged into
    /// the application resources.
    /// </summary>
    [Export(typeof(IResourceProvider))]
    internal class AnimationResourceProvider : IResourceProvider
    {
        /// <inheritdoc />
        public IEnumerable<Uri> GetResourceUris()
        {
            // Relative: a pack URI cannot be built before WPF has registered the scheme.
            yield return new Uri("/Jaldanex.Guide.Studio.Animation;component/src/Views/AnimationViews.xaml", UriKind.Relative);
        }
    }
}
