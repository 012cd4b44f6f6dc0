using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Jaldanex.Guide.Studio.Model.Actions.Service;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Studio.Model.Session;

namespace Jaldanex.Guide.Studio.Model.Actions.Widget
{
    /// <summary>
    /// Creates and orders the view transition animations (VTAs) of widgets and templates.
    /// </summary>
    public interface IVtaService
    {
        /// <summary>
        /// Adds a VTA of kind <typeparamref name="T"/> (IEntryAnimation, IExitAnimation, IChangeAnimation,
        /// IPopupOnAnimation or IPopupOffAnimation) to the configuration of <paramref name="source"/>, adding the
        /// configuration to the module when the source has none. A change animation gets <paramref name="target"/>.
        /// </summary>
        T CreateAnimation<T>(IWriteSession session, IProjectContext projectContext, WidgetOrTemplate source,
            WidgetOrTemplate target = null) where T : class, IViewTransitionAnimation;

        /// <summary>
        /// Moves <paramref name="animation"/> to position <paramref name="order"/> among the VTAs of its kind in its
        /// configuration (clamped to the first and last position).
        /// </summary>
        void ChangeOrderForAnimation(IWriteSession session, IProjectContext projectContext,
            IViewTransitionAnimation animation, int order);
    }

    /// <summary>
    /// The VTA service; it changes the model of the session's project.
    /// </summary>
    [Export(typeof(IVtaService))]
    public class VtaService : IVtaService
    {
        private static readonly Dictionary<Type, Func<ViewTransitionAnimation>> Kinds =
            new Dictionary<Type, Func<ViewTransitionAnimation>>
            {
                { typeof(IEntryAnimation), () => new EntryAnimation() },
                { typeof(IExitAnimation), () => new ExitAnimation() },
                { typeof(IChangeAnimation), () => new ChangeAnimation() },
                { typeof(IPopupOnAnimation), () => new PopupOnAnimation() },
                { typeof(IPopupOffAnimation), () => new PopupOffAnimation() }
            };

        /// <inheritdoc />
        public T CreateAnimation<T>(IWriteSession session, IProjectContext projectContext, WidgetOrTemplate source,
            WidgetOrTemplate target = null) where T : class, IViewTransitionAnimation
        {
            var configurations = projectContext.Project.Model.ViewTransitionAnimationConfigurations;
            var configuration = configurations.FindConfiguration(source);
            if (configuration == null)
            {
                configuration = new ViewTransitionAnimationConfiguration { Source = source.Element };
                configurations.Add(configuration);
            }

            var animation = Kinds[typeof(T)]();
            animation.Name = ElementNames.GetFreeName(animation.GetType().Name,
                configuration.Animations.Select(a => a.Name));
            if (animation is ChangeAnimation changeAnimation)
            {
                changeAnimation.Target = target;
            }

            configuration.Animations.Add(animation);
            return (T)(object)animation;
        }

        /// <inheritdoc />
        public void ChangeOrderForAnimation(IWriteSession session, IProjectContext projectContext,
            IViewTransitionAnimation animation, int order)
        {
            var animations = ((IViewTransitionAnimationConfiguration)animation.Parent).Animations;
            var sameKind = animations.Where(a => a.GetType() == animation.GetType()).ToList();
            var target = sameKind[Math.Max(0, Math.Min(order, sameKind.Count - 1))];
            animations.Move(animations.IndexOf(animation), animations.IndexOf(target));
        }
    }
}
