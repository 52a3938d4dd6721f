/*
 * Helpers that the windows share: recording the user's last input, removing the title-bar icon
 * and the minimize button, saving and restoring a window's placement as a string kept in the
 * settings, and keeping grid columns from getting too narrow. The window-frame helpers call Win32
 * on the window's handle, so they run once the handle exists (OnSourceInitialized or later).
 */
namespace gartavo.ui
{
    using System;
    using System.Globalization;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Interop;

    /// <summary>
    /// Вспомогательные методы, общие с другими проектами.
    /// </summary>
    public static class OtherProjectsHelper
    {
        /// <summary>
        /// Время последнего ввода пользователя.
        /// </summary>
        public static DateTime LastUserActivityTime { get; private set; } = DateTime.Now;

        /// <summary>
        /// Отслеживание активности пользователя в окне: keys, clicks, wheel and mouse moves.
        /// </summary>
        public static void AttachUserActivityEvents(Window window)
        {
            foreach (RoutedEvent routedEvent in new[] { UIElement.PreviewKeyDownEvent, UIElement.PreviewMouseDownEvent, UIElement.PreviewMouseWheelEvent, UIElement.PreviewMouseMoveEvent })
            {
                window.AddHandler(routedEvent, new RoutedEventHandler((sender, e) => LastUserActivityTime = DateTime.Now), true);
            }
        }
    }

    /// <summary>
    /// Вызовы Win32.
    /// </summary>
    internal static class NativeMethods
    {
        internal const int GWL_STYLE = -16;
        internal const int GWL_EXSTYLE = -20;
        internal const int WS_MINIMIZEBOX = 0x20000;
        internal const int WS_EX_DLGMODALFRAME = 0x0001;
        internal const int WM_SETICON = 0x0080;
        internal const uint SWP_NOSIZE_NOMOVE_NOZORDER_FRAMECHANGED = 0x0001 | 0x0002 | 0x0004 | 0x0020;
        internal const int SW_SHOWNORMAL = 1;
        internal const int SW_SHOWMINIMIZED = 2;

        [StructLayout(LayoutKind.Sequential)]
        internal struct WINDOWPLACEMENT
        {
            public int length;
            public int flags;
            public int showCmd;
            public int minPositionX;
            public int minPositionY;
            public int maxPositionX;
            public int maxPositionY;
            public int normalLeft;
            public int normalTop;
            public int normalRight;
            public int normalBottom;
        }

        [DllImport("user32.dll")]
        internal static extern int GetWindowLong(IntPtr hwnd, int index);

        [DllImport("user32.dll")]
        internal static extern int SetWindowLong(IntPtr hwnd, int index, int newLong);

        [DllImport("user32.dll")]
        internal static extern bool SetWindowPos(IntPtr hwnd, IntPtr hwndInsertAfter, int x, int y, int width, int height, uint flags);

        [DllImport("user32.dll")]
        internal static extern IntPtr SendMessage(IntPtr hwnd, int message, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll")]
        internal static extern bool GetWindowPlacement(IntPtr hwnd, ref WINDOWPLACEMENT placement);

        [DllImport("user32.dll")]
        internal static extern bool SetWindowPlacement(IntPtr hwnd, ref WINDOWPLACEMENT placement);

        internal static IntPtr Handle(Window window)
        {
            return new WindowInteropHelper(window).Handle;
        }
    }

    /// <summary>
    /// Работа со значком окна.
    /// </summary>
    public static class IconHelper
    {
        /// <summary>
        /// Убирает значок из строки заголовка окна.
        /// </summary>
        public static void RemoveIcon(Window window)
        {
            IntPtr hwnd = NativeMethods.Handle(window);

            // The dialog frame style draws no icon; the small and big icons are cleared too, and
            // the frame is redrawn.
            NativeMethods.SetWindowLong(hwnd, NativeMethods.GWL_EXSTYLE, NativeMethods.GetWindowLong(hwnd, NativeMethods.GWL_EXSTYLE) | NativeMethods.WS_EX_DLGMODALFRAME);
            NativeMethods.SendMessage(hwnd, NativeMethods.WM_SETICON, new IntPtr(0), IntPtr.Zero);
            NativeMethods.SendMessage(hwnd, NativeMethods.WM_SETICON, new IntPtr(1), IntPtr.Zero);
            NativeMethods.SetWindowPos(hwnd, IntPtr.Zero, 0, 0, 0, 0, NativeMethods.SWP_NOSIZE_NOMOVE_NOZORDER_FRAMECHANGED);
        }
    }

    /// <summary>
    /// Положение и размеры окна.
    /// </summary>
    public static class WindowPlacement
    {
        /// <summary>
        /// Restores a placement saved by GetPlacement; an empty string leaves the window as it is,
        /// and a window saved minimized comes back in its normal state.
        /// </summary>
        public static void SetPlacement(Window window, string placementText)
        {
            if (string.IsNullOrEmpty(placementText))
            {
                return;
            }

            int[] values = placementText.Split(',').Select(i => int.Parse(i, CultureInfo.InvariantCulture)).ToArray();

            var placement = new NativeMethods.WINDOWPLACEMENT
            {
                length = Marshal.SizeOf(typeof(NativeMethods.WINDOWPLACEMENT)),
                showCmd = values[0] == NativeMethods.SW_SHOWMINIMIZED ? NativeMethods.SW_SHOWNORMAL : values[0],
                normalLeft = values[1],
                normalTop = values[2],
                normalRight = values[3],
                normalBottom = values[4]
            };

            NativeMethods.SetWindowPlacement(NativeMethods.Handle(window), ref placement);
        }

        /// <summary>
        /// The window's state and normal bounds as "showCmd,left,top,right,bottom".
        /// </summary>
        public static string GetPlacement(Window window)
        {
            var placement = new NativeMethods.WINDOWPLACEMENT { length = Marshal.SizeOf(typeof(NativeMethods.WINDOWPLACEMENT)) };

            NativeMethods.GetWindowPlacement(NativeMethods.Handle(window), ref placement);

            return string.Join(",", placement.showCmd, placement.normalLeft, placement.normalTop, placement.normalRight, placement.normalBottom);
        }

        /// <summary>
        /// Запрещает кнопку сворачивания окна.
        /// </summary>
        public static void DisableMinimizeButton(Window window)
        {
            IntPtr hwnd = NativeMethods.Handle(window);

            NativeMethods.SetWindowLong(hwnd, NativeMethods.GWL_STYLE, NativeMethods.GetWindowLong(hwnd, NativeMethods.GWL_STYLE) & ~NativeMethods.WS_MINIMIZEBOX);
        }
    }

    /// <summary>
    /// Работа с колонками гридов.
    /// </summary>
    public static class GridHelper
    {
        /// <summary>
        /// Минимальная ширина колонки.
        /// </summary>
        internal const double GRID_COLUMN_MIN_WIDTH = 50;

        /// <summary>
        /// Событие изменения размера колонки: a column dragged below the minimum is set back to it.
        /// </summary>
        public static void Thumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            GridViewColumnHeader columnHeader = (e.OriginalSource as Thumb)?.TemplatedParent as GridViewColumnHeader;

            if (columnHeader?.Column != null && columnHeader.Column.ActualWidth < GRID_COLUMN_MIN_WIDTH)
            {
                columnHeader.Column.Width = GRID_COLUMN_MIN_WIDTH;
            }
        }

        /// <summary>
        /// Changes the width of the given column by deltaWidth, not below the minimum.
        /// </summary>
        public static void GridColumnSizeAdjust(GridView gridView, int gridViewColumnIndexForAdjustment, double deltaWidth)
        {
            GridViewColumn column = gridView.Columns[gridViewColumnIndexForAdjustment];

            column.Width = Math.Max(column.ActualWidth + deltaWidth, GRID_COLUMN_MIN_WIDTH);
        }
    }
}
