using System;
using System.ComponentModel;
using System.Threading.Tasks;
using Jaldanex.Guide.Studio.Model.Actions;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.TargetTypes;
using Jaldanex.Guide.Studio.Model.Elements.Value;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Studio.Model.StandardTypes.Property;
using Jaldanex.Guide.Studio.TypeSystem;
using Jaldanex.Guide.Studio.Workbench.Selection;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Studio.Animation.ViewModel
{
    /// <summary>
    /// The row of one curve: its name, its bar in the timeline (delay and duration in ms) and its
    /// preview. A drag changes the bar; <see cref="Commit"/> writes it to the curve.
    /// </summary>
    internal class AnimationCurveViewModel : AnimationTreeGridRowViewModel, IDisposable
    {
        /// <summary>The curve property holding the start in ms after the animation starts.</summary>
        internal const string DelayProperty = "delay";

        /// <summary>The curve property holding the length in ms.</summary>
        internal const string DurationProperty = "duration";

        private readonly IDispatcher _dispatcher;
        private double _delay;
        private double _duration;

        /// <summary>
        /// Creates the row of <paramref name="curve"/>, with the preview of
        /// <paramref name="previewFactory"/> when one is given.
        /// </summary>
        public AnimationCurveViewModel(IWidget curve, IProjectContext projectContext, IDispatcher dispatcher,
            ICurvePreviewFactory previewFactory)
        {
            Curve = curve;
            ProjectContext = projectContext;
            _dispatcher = dispatcher;
            ReadTiming();
            Preview = previewFactory?.CreatePreview(curve);
            Curve.PropertyChanged += OnCurvePropertyChanged;
        }

        /// <summary>The curve.</summary>
        public IWidget Curve { get; }

        /// <summary>The project the curve belongs to.</summary>
        public IProjectContext ProjectContext { get; }

        /// <summary>The curve's name.</summary>
        public string DisplayName => Curve.Name;

        /// <summary>The preview of the curve, or null when no factory draws its type.</summary>
        public ICurvePreviewViewModel Preview { get; }

        /// <summary>The property the curve animates, or null.</summary>
        public ModelValue Target => Curve.GetAnimationTarget();

        /// <summary>True when the curve's target is gone (deleted, or never set).</summary>
        public bool IsBrokenLink => Target.IsGone();

        /// <summary>The start of the curve in ms after the animation starts.</summary>
        public double Delay
        {
            get { return _delay; }
            set { SetProperty(ref _delay, value); }
        }

        /// <summary>The length of the curve in ms.</summary>
        public double Duration
        {
            get { return _duration; }
            set { SetProperty(ref _duration, value); }
        }

        /// <inheritdoc />
        internal override ModelSelection GetSelection()
        {
            return ModelSelection.FromParts(Curve);
        }

        /// <summary>
        /// Writes <see cref="Delay"/> and <see cref="Duration"/> to the curve as whole ms, in one
        /// model action.
        /// </summary>
        public Task Commit()
        {
            var delay = (int)Math.Round(Delay);
            var duration = (int)Math.Round(Duration);
            return ModelAction.Execute(ProjectContext, session =>
            {
                var curve = (Widget)Curve;
                curve.SetPropertyValue(DelayProperty, new ModelValue(BuiltInTypes.Int32, delay));
                curve.SetPropertyValue(DurationProperty, new ModelValue(BuiltInTypes.Int32, duration));
            });
        }

        private void ReadTiming()
        {
            Delay = Curve.GetIntPropertyValue(DelayProperty) ?? 0;
            Duration = Curve.GetIntPropertyValue(DurationProperty) ?? 0;
        }

        private void OnCurvePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == DelayProperty || e.PropertyName == DurationProperty)
            {
                _dispatcher.InvokeAsync(ReadTiming);
            }
        }

        /// <summary>
        /// Stops following the curve and lets the preview go.
        /// </summary>
        public void Dispose()
        {
            Curve.PropertyChanged -= OnCurvePropertyChanged;
            Preview?.Dispose();
            Parent = null;
        }
    }
}
