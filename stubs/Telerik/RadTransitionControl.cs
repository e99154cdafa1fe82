// Stand-in for Telerik UI for WPF: RadTransitionControl, a ContentControl that fades new content
// in over Duration and reports when the transition has finished.
using System;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Telerik.Windows.Controls.TransitionControl;

namespace Telerik.Windows.Controls
{
    public class RadTransitionControl : ContentControl
    {
        public TimeSpan Duration { get; set; } = TimeSpan.FromSeconds(0.3);

        public event EventHandler<TransitionStatusChangedEventArgs> TransitionStatusChanged;

        protected override void OnContentChanged(object oldContent, object newContent)
        {
            base.OnContentChanged(oldContent, newContent);
            DoubleAnimation fadeIn = new DoubleAnimation(0, 1, new System.Windows.Duration(Duration));
            fadeIn.Completed += delegate
            {
                if (TransitionStatusChanged != null)
                    TransitionStatusChanged(this, new TransitionStatusChangedEventArgs());
            };
            BeginAnimation(OpacityProperty, fadeIn);
        }
    }
}

namespace Telerik.Windows.Controls.TransitionControl
{
    public class TransitionStatusChangedEventArgs : EventArgs
    {
    }
}
