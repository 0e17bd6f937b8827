// Stands in for WPFTaskbarNotifier.NotifyIcon (outside code, not served): a WPF element that hands on to
// the WinForms tray icon.
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Forms = System.Windows.Forms;

namespace WPFTaskbarNotifier
{
    public class NotifyIcon : FrameworkElement
    {
        private readonly Forms.NotifyIcon m_icon = new Forms.NotifyIcon();
        private readonly Dictionary<ImageSource, System.Drawing.Icon> m_icons = new Dictionary<ImageSource, System.Drawing.Icon>();
        private ImageSource m_image;

        public NotifyIcon()
        {
            m_icon.MouseDoubleClick += (s, e) =>
            {
                if (MouseDoubleClick != null)
                    MouseDoubleClick(this, new MouseButtonEventArgs(Mouse.PrimaryDevice, Environment.TickCount, MouseButton.Left));
            };
            // The right button opens the WPF ContextMenu set on this element.
            m_icon.MouseUp += (s, e) =>
            {
                if (e.Button == Forms.MouseButtons.Right && ContextMenu != null)
                {
                    ContextMenu.Placement = PlacementMode.MousePoint;
                    ContextMenu.IsOpen = true;
                }
            };
            Dispatcher.ShutdownStarted += (s, e) => m_icon.Dispose();
        }

        public event MouseButtonEventHandler MouseDoubleClick;

        public Forms.ToolTipIcon BalloonTipIcon { get; set; } = Forms.ToolTipIcon.Info;

        /// <summary>
        /// Any BitmapSource; it is turned into a tray icon (once per image), and the icon shows once one is set.
        /// </summary>
        public ImageSource Icon
        {
            get { return m_image; }
            set
            {
                m_image = value;
                var source = value as BitmapSource;
                if (source == null)
                    return;
                System.Drawing.Icon icon;
                if (!m_icons.TryGetValue(source, out icon))
                    m_icons[source] = icon = ToIcon(source);
                m_icon.Icon = icon;
                m_icon.Visible = true;
            }
        }

        private static System.Drawing.Icon ToIcon(BitmapSource source)
        {
            var encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(source));
            using (var stream = new MemoryStream())
            {
                encoder.Save(stream);
                using (var bitmap = new System.Drawing.Bitmap(stream))
                    return System.Drawing.Icon.FromHandle(bitmap.GetHicon());
            }
        }

        /// <summary>
        /// The tray tooltip; WinForms takes at most 63 characters, so longer text is cut.
        /// </summary>
        public string Text
        {
            get { return m_icon.Text; }
            set { m_icon.Text = value != null && value.Length > 63 ? value.Substring(0, 63) : value; }
        }

        public void ShowBalloonTip(int timeout, string title, string text, Forms.ToolTipIcon icon)
        {
            m_icon.ShowBalloonTip(timeout, title, text, icon);
        }
    }
}
