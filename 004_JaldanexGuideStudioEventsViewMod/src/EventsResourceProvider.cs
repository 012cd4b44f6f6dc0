using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;

using Jaldanex.Guide.Ui.Tools;

namespace Jaldanex.Guide.Studio.Events.ViewModels
{
    /// <summary>
    /// Gives the dictionary with the views of the events panel, merged into the application resources.
    /// </summary>
    [Export(typeof(IResourceProvider))]
    internal class EventsResourceProvider : IResourceProvider
    {
        /// <summary>
        /// Gives the uri of the panel's resource dictionary.
        /// </summary>
        public IEnumerable<Uri> GetResourceUris()
        {
            // Relative: a pack URI cannot be built before WPF has registered the scheme.
            yield return new Uri("/Jaldanex.Guide.Studio.Events;component/src/Views/EventsView.xaml", UriKind.Relative);
        }
    }
}
