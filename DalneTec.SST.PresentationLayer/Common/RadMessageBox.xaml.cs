using System.Windows;
using Telerik.Windows.Controls;

namespace DalneTec.SST.PresentationLayer.Common
{
    /// <summary>
    /// Interaction logic for RadMessageBox.xaml
    /// </summary>
    public partial class RadMessageBox : RadWindow
    {
        public RadMessageBox()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gets or sets the visibility of the Cancel button; the About box collapses it.
        /// </summary>
        public Visibility CancelButtonVisibility
        {
            get { return btnCancel.Visibility; }
            set { btnCancel.Visibility = value; }
        }

        /// <summary>
        /// Shows the message modally.
        /// </summary>
        /// <param name="message">The message.</param>
        public void DisplayDialog(string message)
        {
            txtMessage.Text = message;
            ShowDialog();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
