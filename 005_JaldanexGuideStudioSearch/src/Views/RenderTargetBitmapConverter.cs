/*
 * Converts any bound value into a bitmap snapshot for WPF bindings. The value is wrapped in a
 * ContentPresenter, measured at its natural size and arranged, then rendered into a
 * RenderTargetBitmap while temporarily hosted as the root visual of an HwndSource. Converting back
 * is not supported.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Jaldanex.Guide.Studio.Search.Views
{
    public class RenderTargetBitmapConverter : System.Windows.Data.IValueConverter
    {
        /// <summary>
        /// At 96 DPI, one device-independent unit maps to one bitmap pixel, so the layout size is
        /// used directly as pixel dimensions.
        /// </summary>
        private const int DPI = 96;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var contentPresenter = new ContentPresenter()
            {
                Content = value
            };
            // Measuring against infinite space gives the content's natural size, which then sets
            // both the arrange rectangle and the bitmap size.
            contentPresenter.Measure(
                new System.Windows.Size(double.PositiveInfinity, double.PositiveInfinity));
            contentPresenter.Arrange(
                new System.Windows.Rect(new System.Windows.Point(0, 0), contentPresenter.DesiredSize));
            contentPresenter.UpdateLayout();

            // The presenter is hosted in a window source only while it is rendered, and the using
            // block disposes that source afterwards.
            using (GetHwndSource(contentPresenter))
            {
                // The desired size is truncated to whole pixels, and is at least one pixel in each
                // direction, so empty content gives an empty image.
                var bitmap = new RenderTargetBitmap(Math.Max(1, (int)contentPresenter.DesiredSize.Width),
                    Math.Max(1, (int)contentPresenter.DesiredSize.Height),
                    DPI, DPI,
                    PixelFormats.Default);

                bitmap.Render(contentPresenter);
                return bitmap;
            }
        }

        private static HwndSource GetHwndSource(ContentPresenter contentPresenter)
        {
            return new HwndSource(new HwndSourceParameters())
            {
                RootVisual = contentPresenter
            };
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Returning UnsetValue tells the binding that no value is produced in the reverse
            // direction.
            return System.Windows.DependencyProperty.UnsetValue;
        }
    }
}
