/*
 * Wraps one user32 monitor as an immutable IScreen. The static members pick a monitor handle: the
 * primary one, or the one nearest a window or a device-pixel point. The private constructor then
 * asks GetMonitorInfo once for that handle and copies its bounds, working area, primary flag and
 * device name into read-only properties. Each call builds a new instance, so a value shows the
 * monitor layout at the moment it was created.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace Jaldanex.Guide.Ui.Tools
{
    /// <summary>
    /// A monitor as user32 reports it; bounds are in device pixels.
    /// </summary>
    public class WpfScreen : IScreen
    {
        /// <summary>
        /// These flags tell the MonitorFrom calls which monitor to return when no monitor holds the
        /// window or point.
        /// </summary>
        private const int MonitorDefaultToNearest = 2;
        private const int MonitorDefaultToPrimary = 1;
        /// <summary>
        /// This is the bit of MonitorInfoEx.Flags that user32 sets for the primary monitor.
        /// </summary>
        private const int MonitorInfoFPrimary = 1;

        [StructLayout(LayoutKind.Sequential)]
        private struct NativePoint
        {
            public int X;
            public int Y;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct NativeRect
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;
        }

        /// <summary>
        /// The fields follow the native extended monitor info structure one for one;
        /// CharSet.Unicode makes Device marshal as UTF-16.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct MonitorInfoEx
        {
            public int Size;
            public NativeRect Monitor;
            public NativeRect Work;
            public int Flags;
            /// <summary>
            /// The device name is a fixed 32-character buffer held inline in the structure, not a
            /// pointer.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string Device;
        }

        [DllImport("user32.dll")]
        private static extern IntPtr MonitorFromWindow(IntPtr hwnd, int flags);

        [DllImport("user32.dll")]
        private static extern IntPtr MonitorFromPoint(NativePoint point, int flags);

        /// <summary>
        /// CharSet.Unicode binds to the wide-character entry point, which matches the Unicode
        /// layout of MonitorInfoEx.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern bool GetMonitorInfo(IntPtr monitor, ref MonitorInfoEx info);

        /// <summary>
        /// The primary monitor.
        /// </summary>
        public static IScreen Primary => new WpfScreen(MonitorFromPoint(new NativePoint(), MonitorDefaultToPrimary));

        /// <summary>
        /// The monitor that shows most of <paramref name="window"/>.
        /// </summary>
        public static IScreen GetScreenFrom(Window window)
        {
            return new WpfScreen(MonitorFromWindow(new WindowInteropHelper(window).Handle, MonitorDefaultToNearest));
        }

        /// <summary>
        /// The monitor nearest to <paramref name="point"/> (device pixels).
        /// </summary>
        public static IScreen GetScreenFrom(Point point)
        {
            // The cast truncates toward zero, so the point (10.7, -0.5) asks for the monitor at
            // (10, 0).
            return new WpfScreen(MonitorFromPoint(new NativePoint { X = (int) point.X, Y = (int) point.Y }, MonitorDefaultToNearest));
        }

        private WpfScreen(IntPtr monitor)
        {
            // user32 reads Size to learn which structure it must fill, so Size is set before the
            // call.
            var info = new MonitorInfoEx { Size = Marshal.SizeOf<MonitorInfoEx>() };
            GetMonitorInfo(monitor, ref info);
            DeviceBounds = ToRect(info.Monitor);
            WorkingArea = ToRect(info.Work);
            IsPrimary = (info.Flags & MonitorInfoFPrimary) != 0;
            DeviceName = info.Device;
        }

        /// <inheritdoc />
        public Rect DeviceBounds { get; }

        /// <inheritdoc />
        public Rect WorkingArea { get; }

        /// <inheritdoc />
        public bool IsPrimary { get; }

        /// <inheritdoc />
        public string DeviceName { get; }

        /// <summary>
        /// Native rectangles store edges, not sizes: Left 1920 and Right 3840 give X 1920 and a
        /// width of 1920.
        /// </summary>
        private static Rect ToRect(NativeRect rect)
        {
            return new Rect(rect.Left, rect.Top, rect.Right - rect.Left, rect.Bottom - rect.Top);
        }
    }
}
