/*
 * Declares three WPF routed UI commands (Open, Exit, Run), each with a keyboard shortcut; they do
 * nothing until a CommandBinding supplies their handlers.
 */
using System.Windows.Input;

namespace DormeRex
{
    public static class CustomCommands
    {
        /// <summary>
        /// The first two arguments are the display text and the command name, and
        /// typeof(CustomCommands) is the owner type; Ctrl+O invokes it.
        /// </summary>
        public static readonly RoutedUICommand Open = new RoutedUICommand(
            "Open",
            "Open",
            typeof(CustomCommands),
            new InputGestureCollection()
            {
                new KeyGesture(Key.O, ModifierKeys.Control)
            });

        /// <summary>
        /// Bound to Alt+F4.
        /// </summary>
        public static readonly RoutedUICommand Exit = new RoutedUICommand(
            "Exit",
            "Exit",
            typeof(CustomCommands),
            new InputGestureCollection()
            {
                new KeyGesture(Key.F4, ModifierKeys.Alt)
            });

        /// <summary>
        /// Bound to Ctrl+R.
        /// </summary>
        public static readonly RoutedUICommand Run = new RoutedUICommand(
            "Run",
            "Run",
            typeof(CustomCommands),
            new InputGestureCollection()
            {
                new KeyGesture(Key.R, ModifierKeys.Control)
            });
    }
}
