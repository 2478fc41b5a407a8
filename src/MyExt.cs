using System;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace WelneNia
{
    /// <summary>
    /// Extension methods shared by the windows.
    /// </summary>
    public static class MyExt
    {
        /// <summary>
        /// Clicks the element from code: a button gets its Click event, any other element (an
        /// image, a border) gets a left MouseDown, which is what its XAML handler listens to.
        /// A null element throws, as a real click on nothing cannot happen.
        /// </summary>
        public static void PerformClick(this UIElement element)
        {
            if (element is ButtonBase button)
            {
                button.RaiseEvent(new RoutedEventArgs(ButtonBase.ClickEvent, button));
                return;
            }
            element.RaiseEvent(new MouseButtonEventArgs(Mouse.PrimaryDevice, Environment.TickCount, MouseButton.Left)
            {
                RoutedEvent = UIElement.MouseDownEvent,
                Source = element
            });
        }
    }
}
