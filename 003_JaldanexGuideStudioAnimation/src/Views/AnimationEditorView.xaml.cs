using System;
using System.Windows;
using System.Windows.Controls;
using Jaldanex.Guide.Studio.Animation.ViewModel;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Studio.Animation.Views
{
    /// <summary>
    /// The view of the animation editor: a tree grid of the animated properties and their curves.
    /// </summary>
    public partial class AnimationEditorView : UserControl
    {
        /// <summary>
        /// Creates the view.
        /// </summary>
        public AnimationEditorView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A drag of a curve's bar has ended: the bar's delay and duration go to the curve.
        /// </summary>
        private void OnCurveDragCompleted(object sender, EventArgs e)
        {
            if (((FrameworkElement)sender).DataContext is AnimationCurveViewModel curve)
            {
                curve.Commit().FireAndForget();
            }
        }
    }
}
