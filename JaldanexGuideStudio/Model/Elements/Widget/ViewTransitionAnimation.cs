using System.Collections.Generic;
using System.Linq;
using Jaldanex.Guide.Studio.Model.Elements.Templates;
using Jaldanex.Guide.Studio.TypeSystem;

namespace Jaldanex.Guide.Studio.Model.Elements.Widget
{
    /// <summary>
    /// A view transition animation (VTA); its parent is the configuration of its source.
    /// </summary>
    public interface IViewTransitionAnimation : INamedModelElement
    {
        /// <summary>
        /// The widget under the VTA that holds its curves.
        /// </summary>
        IWidget Animation { get; }
    }

    /// <summary>An animation run when the source enters.</summary>
    public interface IEntryAnimation : IViewTransitionAnimation
    {
    }

    /// <summary>An animation run when the source exits.</summary>
    public interface IExitAnimation : IViewTransitionAnimation
    {
    }

    /// <summary>An animation run when the source changes to a target.</summary>
    public interface IChangeAnimation : IViewTransitionAnimation
    {
        /// <summary>The target the source changes to, or null.</summary>
        WidgetOrTemplate Target { get; }
    }

    /// <summary>An animation run when a popup opens.</summary>
    public interface IPopupOnAnimation : IViewTransitionAnimation
    {
    }

    /// <summary>An animation run when a popup closes.</summary>
    public interface IPopupOffAnimation : IViewTransitionAnimation
    {
    }

    /// <summary>
    /// The VTAs of one source widget or template.
    /// </summary>
    public interface IViewTransitionAnimationConfiguration : IModelElement
    {
        /// <summary>
        /// The source's VTAs, of all kinds, in order; the collection notifies its changes.
        /// </summary>
        ModelCollection<IViewTransitionAnimation> Animations { get; }

        /// <summary>
        /// The animated source.
        /// </summary>
        WidgetOrTemplate ConvertSourceToWidgetOrTemplate();
    }

    /// <summary>
    /// The VTA element base: its animation widget is its child.
    /// </summary>
    public abstract class ViewTransitionAnimation : ModelElement, IViewTransitionAnimation
    {
        private readonly ModelCollection<IWidget> _widgets;

        /// <summary>
        /// Creates a VTA with an empty animation widget.
        /// </summary>
        protected ViewTransitionAnimation()
        {
            _widgets = CreateCollection<IWidget>("Widgets");
        }

        /// <summary>
        /// The animation widget; created on first use. It carries the VTA's name.
        /// </summary>
        public IWidget Animation
        {
            get
            {
                if (_widgets.Count == 0)
                {
                    _widgets.Add(new Widget(BuiltInTypes.Animation, Name));
                }

                return _widgets[0];
            }
        }

        /// <summary>
        /// A new name of the VTA is given to its animation widget too.
        /// </summary>
        protected internal override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == nameof(Name) && _widgets.FirstOrDefault() is Widget animation)
            {
                animation.Name = Name;
            }
        }
    }

    /// <summary>An entry animation.</summary>
    public class EntryAnimation : ViewTransitionAnimation, IEntryAnimation
    {
    }

    /// <summary>An exit animation.</summary>
    public class ExitAnimation : ViewTransitionAnimation, IExitAnimation
    {
    }

    /// <summary>A change animation.</summary>
    public class ChangeAnimation : ViewTransitionAnimation, IChangeAnimation
    {
        /// <inheritdoc />
        public WidgetOrTemplate Target
        {
            get { return WidgetOrTemplate.FromElement(GetValue("target") as INamedModelElement); }
            set { SetValue("target", value?.Element); }
        }
    }

    /// <summary>A popup-on animation.</summary>
    public class PopupOnAnimation : ViewTransitionAnimation, IPopupOnAnimation
    {
    }

    /// <summary>A popup-off animation.</summary>
    public class PopupOffAnimation : ViewTransitionAnimation, IPopupOffAnimation
    {
    }

    /// <summary>
    /// The configuration element of a source: refers to the source and holds its VTAs.
    /// </summary>
    public class ViewTransitionAnimationConfiguration : ModelElement, IViewTransitionAnimationConfiguration
    {
        /// <summary>
        /// Creates an empty configuration.
        /// </summary>
        public ViewTransitionAnimationConfiguration()
        {
            Animations = CreateCollection<IViewTransitionAnimation>(nameof(Animations));
        }

        /// <inheritdoc />
        public ModelCollection<IViewTransitionAnimation> Animations { get; }

        /// <summary>
        /// The animated widget or template.
        /// </summary>
        public INamedModelElement Source
        {
            get { return GetValue("source") as INamedModelElement; }
            set { SetValue("source", value); }
        }

        /// <inheritdoc />
        public WidgetOrTemplate ConvertSourceToWidgetOrTemplate()
        {
            return WidgetOrTemplate.FromElement(Source);
        }
    }

    /// <summary>
    /// Look-ups over VTA configurations.
    /// </summary>
    public static class ViewTransitionAnimationConfigurationExtensions
    {
        /// <summary>
        /// The configuration whose source is <paramref name="source"/>, or null.
        /// </summary>
        public static IViewTransitionAnimationConfiguration FindConfiguration(
            this IEnumerable<IViewTransitionAnimationConfiguration> configurations, WidgetOrTemplate source)
        {
            return configurations?.FirstOrDefault(c => source != null && Equals(c.ConvertSourceToWidgetOrTemplate(), source));
        }
    }
}
