// Stand-in for the UI plug-in controls: the controls bound to a list of tags (TagBindings). Each
// shows the tag values it is given (its bound property TagValues) as "tag = value" lines.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using DalneTec.SST.Common;
using DalneTec.SST.DataLayer;
using DalneTec.SST.PresentationLayer.UIControlPlugins;

namespace UIPlugins
{
    public class TagList : PluginText
    {
        private Dictionary<string, string> _tagValues = new Dictionary<string, string>();

        public ObservableCollection<TagType> TagBindings { get; set; } = new ObservableCollection<TagType>();

        /// <summary>
        /// The values by tag name. The grid's values are changed in place by the runtime, which the
        /// text shows at the next set or update.
        /// </summary>
        public Dictionary<string, string> TagValues
        {
            get { return _tagValues; }
            set
            {
                _tagValues = value;
                ShowTagValues();
            }
        }

        protected void ShowTagValues()
        {
            Text = string.Join(Environment.NewLine, _tagValues.Select(tag => tag.Key + " = " + tag.Value));
        }
    }

    public class GridControl : TagList
    {
    }

    /// <summary>Reads its values once at load; holds the observer the runtime hands it.</summary>
    public class TrendControl : TagList
    {
        public TagObserver TagObserver { get; set; }
    }

    public class GaugeControl : TagList
    {
        public TagObserver TagObserver { get; set; }

        public string UserName { get; set; }
    }

    /// <summary>A tag list whose values the runtime updates one by one.</summary>
    public class UpdatedTagList : TagList
    {
        /// <summary>Called on the tag server's thread.</summary>
        public void UpdateTagsValues(string id, string value)
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                TagValues[id] = value;
                ShowTagValues();
            }));
        }
    }

    public class StatusLEDControl : UpdatedTagList
    {
    }

    public class DeviceOverviewControl : UpdatedTagList
    {
    }

    /// <summary>
    /// A device's tags: TagBindings Id give the tags "device_Id". The stand-in never sets device
    /// values, so TagValueSetEvent is not raised.
    /// </summary>
    public class DeviceControl : UpdatedTagList
    {
#pragma warning disable 67
        public event ControlTagValueSetEventHandler TagValueSetEvent;
#pragma warning restore 67

        public string UserName { get; set; }
    }

    public class System5Control : DeviceControl
    {
    }

    public class System5ControlOverview : DeviceControl
    {
    }

    public class LsphdDisplayControl : DeviceControl
    {
    }

    public class VideoDisplayControl : DeviceControl
    {
        /// <summary>The video source (the runtime sets the number 0); "CommonCamera" gets CameraTypeSDK.</summary>
        public object CameraType { get; set; } = 0;

        public string CameraTypeSDK { get; set; }

        public ControlSettingsConfiguration ControlSettings { get; set; } = new ControlSettingsConfiguration();
    }
}
