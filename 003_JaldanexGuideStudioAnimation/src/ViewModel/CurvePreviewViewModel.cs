using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Studio.Animation.ViewModel
{
    /// <summary>
    /// The sampled points of a curve, in the unit box, for a stretched polyline; sampled again
    /// when one of the observed properties of the curve changes.
    /// </summary>
    internal class CurvePreviewViewModel : Ui.Mvvm.ViewModel, ICurvePreviewViewModel
    {
        private readonly IWidget _curve;
        private readonly Func<IWidget, IEnumerable<Point>> _sampler;
        private readonly IDispatcher _dispatcher;
        private readonly string[] _observedPropertyNames;
        private PointCollection _points;

        /// <summary>
        /// Samples <paramref name="curve"/> with <paramref name="sampler"/> and follows the
        /// properties named.
        /// </summary>
        public CurvePreviewViewModel(IWidget curve, Func<IWidget, IEnumerable<Point>> sampler, IDispatcher dispatcher,
            params string[] observedPropertyNames)
        {
            _curve = curve;
            _sampler = sampler;
            _dispatcher = dispatcher;
            _observedPropertyNames = observedPropertyNames;
            Sample();
            _curve.PropertyChanged += OnCurvePropertyChanged;
        }

        /// <summary>The points of the curve (frozen).</summary>
        public PointCollection Points
        {
            get { return _points; }
            private set { SetProperty(ref _points, value); }
        }

        private void Sample()
        {
            var points = new PointCollection(_sampler(_curve));
            points.Freeze();
            Points = points;
        }

        private void OnCurvePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (_observedPropertyNames.Contains(e.PropertyName))
            {
                _dispatcher.InvokeAsync(Sample);
            }
        }

        /// <summary>
        /// Lets the curve go.
        /// </summary>
        public void Dispose()
        {
            _curve.PropertyChanged -= OnCurvePropertyChanged;
        }
    }
}
