using System.Windows;

namespace DalneTec.SST.PresentationLayer
{
    /// <summary>
    /// Asks whether a saved layout becomes the default; the caller reads chkDefaultUILayout and
    /// DialogResult.
    /// </summary>
    public partial class SaveUILayoutWindow : Window
    {
        public SaveUILayoutWindow()
        {
            InitializeComponent();
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
