/*
 * Places one animation curve on a timeline as a bar whose left edge sits at Delay times Scaling on
 * the parent Canvas and whose width is Duration times Scaling. Delay and Duration are kept in
 * timeline units; any change to them or to Scaling goes through coercion to zero or above and then
 * a change callback that recomputes Width and Canvas.Left. Three template thumbs let the user edit
 * the bar. Each thumb converts its pixel drag back into timeline units by dividing by Scaling,
 * updates Delay and/or Duration, and raises the class's own events so listeners can react.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Jaldanex.Guide.Studio.Animation.Controls
{
    public class CurveTrack : ContentControl
    {
        /// <summary>
        /// Besides this control, the parent's measure and arrange are invalidated too, so a panel
        /// that sizes itself from child positions and sizes, such as TrackCanvas, grows or shrinks
        /// when a track moves or resizes.
        /// </summary>
        private const FrameworkPropertyMetadataOptions OPTIONS = FrameworkPropertyMetadataOptions.AffectsMeasure
                                               | FrameworkPropertyMetadataOptions.AffectsArrange
                                               | FrameworkPropertyMetadataOptions.AffectsParentMeasure
                                               | FrameworkPropertyMetadataOptions.AffectsParentArrange;

        /// <summary>
        /// Raised only after a thumb drag has changed Delay or Duration, not when layout resizes
        /// the control or a property is set directly.
        /// </summary>
        public event EventHandler SizeChanged;
        public event EventHandler DragStarted;
        public event EventHandler DragCompleted;

        /// <summary>
        /// Start of the curve in timeline units, never below zero after coercion; OnDelayChanged
        /// turns it into the pixel offset Canvas.Left.
        /// </summary>
        public static readonly DependencyProperty DelayProperty =
            DependencyProperty.Register(
                nameof(Delay),
                typeof(double),
                typeof(CurveTrack),
                new FrameworkPropertyMetadata(
                    default(double),
                    OPTIONS,
                    OnDelayChanged,
                    CoerceProperty));

        /// <summary>
        /// Length of the curve in timeline units, never below zero after coercion;
        /// OnDurationChanged turns it into the pixel Width.
        /// </summary>
        public static readonly DependencyProperty DurationProperty =
           DependencyProperty.Register(
               nameof(Duration),
               typeof(double),
               typeof(CurveTrack),
               new FrameworkPropertyMetadata(
                   default(double),
                   OPTIONS,
                   OnDurationChanged,
                   CoerceProperty));

        /// <summary>
        /// Pixels per timeline unit, defaulting to 1.0; both Width and Canvas.Left are multiplied
        /// by it, and drag deltas are divided by it.
        /// </summary>
        public static readonly DependencyProperty ScalingProperty =
            DependencyProperty.Register(
                nameof(Scaling),
                typeof(double),
                typeof(CurveTrack),
                new FrameworkPropertyMetadata(
                    1.0,
                    OPTIONS,
                    OnScalingChanged,
                    CoerceProperty));

        /// <summary>
        /// Template parts, resolved in SubscribeDragDelta; each stays null when the template lacks
        /// it, and every use checks for null.
        /// </summary>
        private Thumb _thumbLeft;
        private Thumb _thumbRigth;
        private Thumb _thumbCenter;

        public double Delay
        {
            get => (double)GetValue(DelayProperty);
            set => SetValue(DelayProperty, value);
        }

        public double Duration
        {
            get => (double)GetValue(DurationProperty);
            set => SetValue(DurationProperty, value);
        }

        public double Scaling
        {
            get => (double)GetValue(ScalingProperty);
            set => SetValue(ScalingProperty, value);
        }

        static CurveTrack()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(CurveTrack), new FrameworkPropertyMetadata(typeof(CurveTrack)));
        }

        /// <summary>
        /// The event carries the already coerced value, so with Duration 2 and Scaling 50 the Width
        /// becomes 100.
        /// </summary>
        private static void OnDurationChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var curveTrack = (CurveTrack) d;
            curveTrack.Width = GetCurvePropertyValue(e, curveTrack.Scaling);
        }

        /// <summary>
        /// A new scale moves both edges, so Width and Canvas.Left are both recomputed from the
        /// current Delay and Duration, e.g. Delay 1.5, Duration 2, Scaling 50 gives Left 75 and
        /// Width 100.
        /// </summary>
        private static void OnScalingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var curveTrack = (CurveTrack)d;
            var newScaling = (double)e.NewValue;
            curveTrack.Width = curveTrack.Duration * newScaling;
            Canvas.SetLeft(curveTrack, curveTrack.Delay * newScaling);
        }

        private static void OnDelayChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var curveTrack = (CurveTrack) d;
            Canvas.SetLeft(curveTrack, GetCurvePropertyValue(e, curveTrack.Scaling));
        }

        private static double GetCurvePropertyValue(DependencyPropertyChangedEventArgs e, double scaling)
        {
            return (double) e.NewValue * scaling;
        }

        /// <summary>
        /// Shared by all three properties: a negative value such as -0.3 is stored as 0, while NaN
        /// is passed on unchanged by Math.Max.
        /// </summary>
        private static object CoerceProperty(DependencyObject d, object value)
        {
            return Math.Max(0, (double) value);
        }

        private void RaiseDragStarted()
        {
            DragStarted?.Invoke(this, EventArgs.Empty);
        }

        private void RaiseSizeChanged()
        {
            SizeChanged?.Invoke(this, EventArgs.Empty);
        }

        private void RaiseDragCompleted()
        {
            DragCompleted?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Handlers are removed from the old thumbs before the new template parts are looked up, so
        /// a re-templated control does not keep old thumbs alive or react to them.
        /// </summary>
        public override void OnApplyTemplate()
        {
            UnsubscribeDragDelta();
            base.OnApplyTemplate();
            SubscribeDragDelta();
        }

        private void UnsubscribeDragDelta()
        {
            if (_thumbLeft != null)
            {
                _thumbLeft.DragStarted -= OnDragStarted;
                _thumbLeft.DragDelta -= OnLeftChanged;
                _thumbLeft.DragCompleted -= OnDragCompleted;
            }

            if (_thumbRigth != null)
            {
                _thumbRigth.DragStarted -= OnDragStarted;
                _thumbRigth.DragDelta -= OnRightChanged;
                _thumbRigth.DragCompleted -= OnDragCompleted;
            }

            if(_thumbCenter != null)
            {
                _thumbCenter.DragStarted -= OnDragStarted;
                _thumbCenter.DragDelta -= OnCenterChanged;
                _thumbCenter.DragCompleted -= OnDragCompleted;
            }
        }

        private void OnDragStarted(object sender, DragStartedEventArgs e)
        {
            RaiseDragStarted();
        }

        private void OnDragCompleted(object sender, DragCompletedEventArgs e)
        {
            RaiseDragCompleted();
        }

        /// <summary>
        /// A part missing from the template yields null and simply gets no handlers; all thumbs
        /// share the same start and completed forwarding.
        /// </summary>
        private void SubscribeDragDelta()
        {
            _thumbLeft = GetTemplateChild("PART_LeftThumb") as Thumb;
            _thumbCenter = GetTemplateChild("PART_CenterThumb") as Thumb;
            _thumbRigth = GetTemplateChild("PART_RigthThumb") as Thumb;

            if (_thumbLeft != null)
            {
                _thumbLeft.DragStarted += OnDragStarted;
                _thumbLeft.DragDelta += OnLeftChanged;
                _thumbLeft.DragCompleted += OnDragCompleted;
            }

            if (_thumbRigth != null)
            {
                _thumbRigth.DragStarted += OnDragStarted;
                _thumbRigth.DragDelta += OnRightChanged;
                _thumbRigth.DragCompleted += OnDragCompleted;
            }

            if (_thumbCenter != null)
            {
                _thumbCenter.DragStarted += OnDragStarted;
                _thumbCenter.DragDelta += OnCenterChanged;
                _thumbCenter.DragCompleted += OnDragCompleted;
            }
        }

        /// <summary>
        /// Moves the left edge while the right edge stays put: with Scaling 50, a 10 px drag is 0.2
        /// units, so Delay 1 becomes 1.2 and Duration 2 becomes 1.8. The drag step is dropped when
        /// it would make either value negative.
        /// </summary>
        private void OnLeftChanged(object sender, DragDeltaEventArgs e)
        {
            var horizontalChange = e.HorizontalChange / Scaling;
            if (IsPositiveValue(Delay, horizontalChange) && IsPositiveValue(Duration, -horizontalChange))
            {
                Delay += horizontalChange;
                Duration -= horizontalChange;

                RaiseSizeChanged();
            }
        }

        /// <summary>
        /// Shifts the whole bar by changing Delay alone, so Duration and thus the width stay the
        /// same; only Delay is checked against going below zero.
        /// </summary>
        private void OnCenterChanged(object sender, DragDeltaEventArgs e)
        {
            var horizontalChange = e.HorizontalChange / Scaling;
            if (IsPositiveValue(Delay, horizontalChange))
            {
                Delay += horizontalChange;
                RaiseSizeChanged();
            }
        }

        /// <summary>
        /// Moves the right edge only, by changing Duration; a step that would take Duration below
        /// zero is ignored.
        /// </summary>
        private void OnRightChanged(object sender, DragDeltaEventArgs e)
        {
            var horizontalChange = e.HorizontalChange / Scaling;
            if (IsPositiveValue(Duration, horizontalChange))
            {
                Duration += horizontalChange;
                RaiseSizeChanged();
            }
        }

        /// <summary>
        /// Despite the name, a sum of exactly zero passes, so an edge can be dragged right to zero.
        /// </summary>
        private bool IsPositiveValue(double property, double horizontalChangeScaled)
        {
            return property + horizontalChangeScaled >= 0;
        }
    }
}
