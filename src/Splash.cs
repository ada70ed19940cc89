/*
 * Shows one modeless please-wait window at a time, centered on its owner. BeginDisplayOwner closes
 * any earlier window and opens a new one, Loading sets its text, and EndDisplay closes it. The
 * window and its text block are static, so all callers share them.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace DormeRex
{
    /// <summary>
    /// The small please-wait window that long operations show.
    /// </summary>
    public static class Splash
    {
        private static Window m_winSplash;
        private static TextBlock m_txtMessage;

        public static void BeginDisplayOwner(Window owner)
        {
            EndDisplay();
            m_txtMessage = new TextBlock();
            m_txtMessage.Margin = new Thickness(20);
            m_txtMessage.TextWrapping = TextWrapping.Wrap;
            m_txtMessage.TextAlignment = TextAlignment.Center;

            m_winSplash = new Window();
            m_winSplash.Owner = owner;
            m_winSplash.Title = "DormeRex";
            m_winSplash.Content = m_txtMessage;
            m_winSplash.Width = 360;
            m_winSplash.SizeToContent = SizeToContent.Height;
            m_winSplash.WindowStyle = WindowStyle.ToolWindow;
            m_winSplash.ResizeMode = ResizeMode.NoResize;
            m_winSplash.ShowInTaskbar = false;
            m_winSplash.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            m_winSplash.Show();
        }

        public static void Loading(string text)
        {
            // Calling Loading before BeginDisplayOwner, or after EndDisplay, does nothing.
            if (m_winSplash == null)
                return;
            m_txtMessage.Text = text;
            // let the window draw before the long operation holds the thread
            m_winSplash.Dispatcher.Invoke(DispatcherPriority.Background, new Action(delegate { }));
        }

        public static void EndDisplay()
        {
            if (m_winSplash != null)
                m_winSplash.Close();
            // Setting the field to null lets a second EndDisplay, or the one at the start of
            // BeginDisplayOwner, pass without closing the window twice.
            m_winSplash = null;
        }
    }
}
