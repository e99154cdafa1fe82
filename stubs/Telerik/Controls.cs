// Stand-in for Telerik UI for WPF: the simple controls (RadButton, RadWatermarkTextBox, Label,
// RadMenu, RadMenuItem, RadTabControl, RadTabItem) as the plain WPF controls they extend, and
// StyleManager with its theme object (no theming is applied).
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows;

namespace Telerik.Windows.Controls
{
    public class RadButton : Button
    {
    }

    public class Label : System.Windows.Controls.Label
    {
    }

    public class RadWatermarkTextBox : TextBox
    {
    }

    public class RadMenu : Menu
    {
    }

    /// <summary>
    /// A MenuItem whose Click is a RadRoutedEventHandler.
    /// </summary>
    public class RadMenuItem : MenuItem
    {
        public static new readonly RoutedEvent ClickEvent = EventManager.RegisterRoutedEvent("Click", RoutingStrategy.Bubble, typeof(RadRoutedEventHandler), typeof(RadMenuItem));

        public new event RadRoutedEventHandler Click
        {
            add { AddHandler(ClickEvent, value); }
            remove { RemoveHandler(ClickEvent, value); }
        }

        protected override void OnClick()
        {
            base.OnClick();
            RaiseEvent(new RadRoutedEventArgs(ClickEvent, this));
        }
    }

    public delegate void RadSelectionChangedEventHandler(object sender, RadSelectionChangedEventArgs e);

    public class RadSelectionChangedEventArgs : SelectionChangedEventArgs
    {
        public RadSelectionChangedEventArgs(RoutedEvent routedEvent, IList removedItems, IList addedItems)
            : base(routedEvent, removedItems, addedItems)
        {
        }

        protected override void InvokeEventHandler(System.Delegate genericHandler, object genericTarget)
        {
            ((RadSelectionChangedEventHandler)genericHandler)(genericTarget, this);
        }
    }

    /// <summary>
    /// A TabControl whose SelectionChanged reports only its own tab changes, with RadSelectionChangedEventArgs.
    /// </summary>
    public class RadTabControl : TabControl
    {
        public static new readonly RoutedEvent SelectionChangedEvent = EventManager.RegisterRoutedEvent("SelectionChanged", RoutingStrategy.Bubble, typeof(RadSelectionChangedEventHandler), typeof(RadTabControl));

        public new event RadSelectionChangedEventHandler SelectionChanged
        {
            add { AddHandler(SelectionChangedEvent, value); }
            remove { RemoveHandler(SelectionChangedEvent, value); }
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            RaiseEvent(new RadSelectionChangedEventArgs(SelectionChangedEvent, e.RemovedItems, e.AddedItems));
        }
    }

    public class RadTabItem : TabItem
    {
    }

    public class Expression_DarkTheme
    {
    }

    /// <summary>
    /// Holds the theme chosen for the application; the stand-in controls keep their WPF look.
    /// </summary>
    public static class StyleManager
    {
        public static object ApplicationTheme { get; set; }
    }
}
