// Stand-in for Telerik UI for WPF: RadDocking and its parts over plain WPF. Split containers are
// docked at their InitialPosition around the DocumentHost, pane groups are tab controls whose
// title bar shows the selected pane's Title (with pin, float and close buttons), floating panes
// live in a ToolWindow, and the layout is saved and loaded as XML of the panes' Title, Header
// and SerializationTag.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Xml.Linq;
using Telerik.Windows.Controls.Docking;

namespace Telerik.Windows.Controls
{
    public enum DockPosition
    {
        Center,
        Bottom
    }

    public enum DockState
    {
        DockedLeft,
        DockedBottom
    }

    [ContentProperty("Items")]
    public class RadDocking : DockPanel
    {
        public static readonly DependencyProperty SerializationTagProperty = DependencyProperty.RegisterAttached("SerializationTag", typeof(string), typeof(RadDocking));

        public static readonly RoutedEvent PreviewCloseEvent = EventManager.RegisterRoutedEvent("PreviewClose", RoutingStrategy.Bubble, typeof(EventHandler<StateChangeEventArgs>), typeof(RadDocking));

        public static readonly RoutedEvent CloseEvent = EventManager.RegisterRoutedEvent("Close", RoutingStrategy.Bubble, typeof(EventHandler<StateChangeEventArgs>), typeof(RadDocking));

        public static readonly RoutedEvent PaneStateChangeEvent = EventManager.RegisterRoutedEvent("PaneStateChange", RoutingStrategy.Bubble, typeof(RadRoutedEventHandler), typeof(RadDocking));

        private RadSplitContainer _documentHost;

        internal readonly List<RadPane> FloatingPanes = new List<RadPane>();

        public RadDocking()
        {
            Items = new ObservableCollection<RadSplitContainer>();
            Items.CollectionChanged += delegate { ArrangeContainers(); };
        }

        /// <summary>
        /// The split containers docked around the document host.
        /// </summary>
        public ObservableCollection<RadSplitContainer> Items { get; private set; }

        /// <summary>
        /// The container that fills the space the other containers leave.
        /// </summary>
        public RadSplitContainer DocumentHost
        {
            get { return _documentHost; }
            set
            {
                _documentHost = value;
                ArrangeContainers();
            }
        }

        /// <summary>
        /// All panes: those in the pane groups, then the floating ones.
        /// </summary>
        public IEnumerable<RadPane> Panes
        {
            get
            {
                List<RadPane> panes = Groups.SelectMany(group => group.Items.OfType<RadPane>()).ToList();
                panes.AddRange(FloatingPanes);
                return panes;
            }
        }

        private IEnumerable<RadPaneGroup> Groups
        {
            get
            {
                IEnumerable<RadSplitContainer> containers = _documentHost == null ? Items : new[] { _documentHost }.Concat(Items);
                return containers.SelectMany(container => container.Items.OfType<RadPaneGroup>()).ToList();
            }
        }

        public event EventHandler<StateChangeEventArgs> PreviewClose
        {
            add { AddHandler(PreviewCloseEvent, value); }
            remove { RemoveHandler(PreviewCloseEvent, value); }
        }

        public event EventHandler<StateChangeEventArgs> Close
        {
            add { AddHandler(CloseEvent, value); }
            remove { RemoveHandler(CloseEvent, value); }
        }

        public event RadRoutedEventHandler PaneStateChange
        {
            add { AddHandler(PaneStateChangeEvent, value); }
            remove { RemoveHandler(PaneStateChangeEvent, value); }
        }

        public static void SetSerializationTag(DependencyObject element, string value)
        {
            element.SetValue(SerializationTagProperty, value);
        }

        public static string GetSerializationTag(DependencyObject element)
        {
            return (string)element.GetValue(SerializationTagProperty);
        }

        /// <summary>
        /// Writes the pane groups in order, each with its panes' SerializationTag, Title, Header and
        /// IsPinned. Floating panes are written as docked panes of the group they left.
        /// </summary>
        public void SaveLayout(Stream destination)
        {
            XElement root = new XElement("RadDocking");
            foreach (RadPaneGroup group in Groups)
            {
                XElement groupElement = new XElement("RadPaneGroup");
                foreach (RadPane pane in group.Items.OfType<RadPane>().Concat(FloatingPanes.Where(floating => floating.LastGroup == group)))
                {
                    groupElement.Add(new XElement(pane is RadDocumentPane ? "RadDocumentPane" : "RadPane",
                        new XAttribute("SerializationTag", GetSerializationTag(pane) ?? string.Empty),
                        new XAttribute("Title", Convert.ToString(pane.Title)),
                        new XAttribute("Header", Convert.ToString(pane.Header)),
                        new XAttribute("IsPinned", pane.IsPinned)));
                }
                root.Add(groupElement);
            }
            root.Save(destination);
        }

        /// <summary>
        /// Fills the pane groups, in order, with the panes of a saved layout. A pane whose
        /// SerializationTag is already in the docking is moved there; the others are created.
        /// Panes of the docking that the layout does not name are removed. Groups the docking
        /// lacks are created in a new split container.
        /// </summary>
        public void LoadLayout(Stream source)
        {
            XElement root = XElement.Load(source);
            Dictionary<string, RadPane> knownPanes = new Dictionary<string, RadPane>();
            foreach (RadPane pane in Panes)
            {
                string tag = GetSerializationTag(pane);
                if (!string.IsNullOrEmpty(tag) && !knownPanes.ContainsKey(tag))
                    knownPanes.Add(tag, pane);
                pane.RemoveFromParent();
            }

            List<RadPaneGroup> groups = Groups.ToList();
            RadSplitContainer newContainer = null;
            int groupIndex = 0;
            foreach (XElement groupElement in root.Descendants("RadPaneGroup"))
            {
                if (groupIndex == groups.Count)
                {
                    if (newContainer == null)
                        Items.Add(newContainer = new RadSplitContainer());
                    groups.Add(new RadPaneGroup());
                    newContainer.Items.Add(groups[groupIndex]);
                }
                RadPaneGroup group = groups[groupIndex++];

                foreach (XElement paneElement in groupElement.Descendants().Where(element => element.Name.LocalName.EndsWith("Pane")))
                {
                    string tag = (string)paneElement.Attribute("SerializationTag");
                    RadPane pane;
                    if (string.IsNullOrEmpty(tag) || !knownPanes.TryGetValue(tag, out pane))
                        pane = paneElement.Name == "RadDocumentPane" ? new RadDocumentPane() : new RadPane();
                    else
                        knownPanes.Remove(tag);
                    SetSerializationTag(pane, tag);
                    pane.Title = (string)paneElement.Attribute("Title");
                    pane.Header = (string)paneElement.Attribute("Header");
                    group.AddItem(pane, DockPosition.Center);
                    pane.IsPinned = (bool?)paneElement.Attribute("IsPinned") ?? true;
                }
            }
        }

        /// <summary>
        /// Raises PreviewClose and, unless a handler set Handled, Close for the pane.
        /// </summary>
        internal bool ClosePane(RadPane pane)
        {
            List<RadPane> panes = new List<RadPane> { pane };
            StateChangeEventArgs previewArgs = new StateChangeEventArgs(PreviewCloseEvent, this, panes);
            RaiseEvent(previewArgs);
            if (previewArgs.Handled)
                return false;
            RaiseEvent(new StateChangeEventArgs(CloseEvent, this, panes));
            return true;
        }

        internal void OnPaneStateChange(RadPane pane)
        {
            RaiseEvent(new RadRoutedEventArgs(PaneStateChangeEvent, pane));
        }

        internal static RadDocking FindDocking(DependencyObject element)
        {
            while (element != null && !(element is RadDocking))
            {
                element = LogicalTreeHelper.GetParent(element);
            }
            return (RadDocking)element;
        }

        private void ArrangeContainers()
        {
            // The document host goes last, so it fills the remaining space.
            Children.Clear();
            foreach (RadSplitContainer container in Items)
            {
                SetDock(container, container.InitialPosition == DockState.DockedBottom ? Dock.Bottom : Dock.Left);
                Children.Add(container);
            }
            if (_documentHost != null)
                Children.Add(_documentHost);
        }
    }

    /// <summary>
    /// Holds pane groups side by side.
    /// </summary>
    public class RadSplitContainer : ItemsControl
    {
        private static readonly ItemsPanelTemplate SideBySide = (ItemsPanelTemplate)XamlReader.Parse(
            "<ItemsPanelTemplate xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation'><UniformGrid Rows='1' /></ItemsPanelTemplate>");

        public RadSplitContainer()
        {
            ItemsPanel = SideBySide;
        }

        public DockState InitialPosition { get; set; } = DockState.DockedLeft;
    }

    /// <summary>
    /// The panes as tabs under a title bar for the selected pane: its Title in its TitleTemplate,
    /// a pin toggle (an unpinned pane shows only its tab) and a close button.
    /// A group without panes is collapsed.
    /// </summary>
    public class RadPaneGroup : TabControl
    {
        private static readonly ControlTemplate GroupTemplate = (ControlTemplate)XamlReader.Parse(
            "<ControlTemplate TargetType='TabControl' xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation' xmlns:x='http://schemas.microsoft.com/winfx/2006/xaml'>" +
            "<ControlTemplate.Resources><BooleanToVisibilityConverter x:Key='Visible' /></ControlTemplate.Resources>" +
            "<DockPanel>" +
            "<DockPanel DockPanel.Dock='Top' Background='LightGray'>" +
            "<Button Name='PART_Close' DockPanel.Dock='Right' Content='X' Width='20' />" +
            "<ToggleButton DockPanel.Dock='Right' Content='Pin' IsChecked='{Binding SelectedItem.IsPinned, RelativeSource={RelativeSource TemplatedParent}}' />" +
            "<ContentPresenter Margin='4,2' VerticalAlignment='Center' Content='{Binding SelectedItem.Title, RelativeSource={RelativeSource TemplatedParent}}'" +
            " ContentTemplate='{Binding SelectedItem.TitleTemplate, RelativeSource={RelativeSource TemplatedParent}}' />" +
            "</DockPanel>" +
            "<TabPanel DockPanel.Dock='Bottom' IsItemsHost='True' />" +
            "<Border BorderBrush='Gray' BorderThickness='1' Visibility='{Binding SelectedItem.IsPinned, RelativeSource={RelativeSource TemplatedParent}, Converter={StaticResource Visible}}'>" +
            "<ContentPresenter ContentSource='SelectedContent' />" +
            "</Border>" +
            "</DockPanel>" +
            "</ControlTemplate>");

        public RadPaneGroup()
        {
            Template = GroupTemplate;
            Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Adds the pane to this group as a tab and selects it; at the Center it is also pinned.
        /// The stand-in does not split groups, so every position adds to this group.
        /// </summary>
        public void AddItem(RadPane pane, DockPosition dockPosition)
        {
            Items.Add(pane);
            SelectedItem = pane;
            if (dockPosition == DockPosition.Center)
                pane.IsPinned = true;
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            ((Button)GetTemplateChild("PART_Close")).Click += delegate
            {
                RadPane pane = SelectedItem as RadPane;
                RadDocking docking = RadDocking.FindDocking(this);
                if (pane != null && (docking == null || docking.ClosePane(pane)))
                    pane.RemoveFromParent();
            };
        }

        protected override void OnItemsChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsChanged(e);
            Visibility = Items.Count == 0 ? Visibility.Collapsed : Visibility.Visible;
        }
    }

    /// <summary>
    /// A tab of a RadPaneGroup (Header on the tab, Title in the group's title bar), or the content
    /// of a ToolWindow while floating.
    /// </summary>
    public class RadPane : TabItem
    {
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(object), typeof(RadPane));

        public static readonly DependencyProperty TitleTemplateProperty = DependencyProperty.Register("TitleTemplate", typeof(DataTemplate), typeof(RadPane));

        public static readonly DependencyProperty IsPinnedProperty = DependencyProperty.Register("IsPinned", typeof(bool), typeof(RadPane),
            new PropertyMetadata(true, (d, e) => ((RadPane)d).OnStateChange(RadDocking.FindDocking(d))));

        private RadDocking _floatingDocking;

        public object Title
        {
            get { return GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        public DataTemplate TitleTemplate
        {
            get { return (DataTemplate)GetValue(TitleTemplateProperty); }
            set { SetValue(TitleTemplateProperty, value); }
        }

        public bool IsPinned
        {
            get { return (bool)GetValue(IsPinnedProperty); }
            set { SetValue(IsPinnedProperty, value); }
        }

        public bool IsFloating
        {
            get { return ToolWindow != null; }
        }

        internal ToolWindow ToolWindow { get; private set; }

        internal RadPaneGroup LastGroup { get; private set; }

        /// <summary>
        /// Takes the pane out of its group, or closes its ToolWindow when it floats.
        /// </summary>
        public void RemoveFromParent()
        {
            RadPaneGroup group = Parent as RadPaneGroup;
            if (group != null)
                group.Items.Remove(this);
            if (_floatingDocking != null)
            {
                _floatingDocking.FloatingPanes.Remove(this);
                _floatingDocking = null;
            }
            if (ToolWindow != null)
            {
                ToolWindow window = ToolWindow;
                ToolWindow = null;
                window.Close();
            }
        }

        /// <summary>
        /// Moves the pane from its group into a ToolWindow over the docking's window. The tool
        /// window's Dock button puts it back into that group; closing the tool window closes the
        /// pane through the docking's PreviewClose and Close.
        /// </summary>
        public void MakeFloatingDockable()
        {
            RadPaneGroup group = Parent as RadPaneGroup;
            RadDocking docking = RadDocking.FindDocking(group);
            if (group == null || docking == null)
                return;
            group.Items.Remove(this);

            ContentPresenter presenter = new ContentPresenter { Content = Content };
            Button dockButton = new Button { Content = "Dock", HorizontalAlignment = HorizontalAlignment.Right };
            DockPanel.SetDock(dockButton, Dock.Top);
            DockPanel panel = new DockPanel();
            panel.Children.Add(dockButton);
            panel.Children.Add(presenter);
            ToolWindow window = new ToolWindow { Title = Convert.ToString(Title), Content = panel, Owner = Window.GetWindow(docking) };

            dockButton.Click += delegate
            {
                RemoveFromParent();
                group.AddItem(this, DockPosition.Center);
                OnStateChange(docking);
            };
            window.Closing += (sender, e) =>
            {
                // RemoveFromParent lets go of the window before closing it, so only a close by
                // the user goes on from here.
                if (ToolWindow != window)
                    return;
                ToolWindow = null;
                if (docking.ClosePane(this))
                    RemoveFromParent();
                else
                {
                    ToolWindow = window;
                    e.Cancel = true;
                }
            };
            window.Closed += delegate { presenter.Content = null; };

            ToolWindow = window;
            LastGroup = group;
            _floatingDocking = docking;
            docking.FloatingPanes.Add(this);
            OnStateChange(docking);
            window.Show();
        }

        private void OnStateChange(RadDocking docking)
        {
            if (docking != null)
                docking.OnPaneStateChange(this);
        }
    }

    public class RadDocumentPane : RadPane
    {
    }
}

namespace Telerik.Windows.Controls.Docking
{
    public class StateChangeEventArgs : RadRoutedEventArgs
    {
        public StateChangeEventArgs(RoutedEvent routedEvent, object source, IEnumerable<RadPane> panes)
            : base(routedEvent, source)
        {
            Panes = panes;
        }

        /// <summary>
        /// The panes whose state changes.
        /// </summary>
        public IEnumerable<RadPane> Panes { get; private set; }
    }

    /// <summary>
    /// The window a floating pane is shown in.
    /// </summary>
    public class ToolWindow : Window
    {
    }

    public static class DockingLogicalTreeHelper
    {
        /// <summary>
        /// The ToolWindow of a floating pane; null otherwise.
        /// </summary>
        public static ToolWindow GetParentToolWindow(DependencyObject element)
        {
            return ((RadPane)element).ToolWindow;
        }
    }
}
