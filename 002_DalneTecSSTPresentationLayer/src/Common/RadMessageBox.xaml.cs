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
        /// Shows the message modally and returns which button closed the box.
        /// </summary>
        /// <param name="message">The message.</param>
        public bool? DisplayDialog(string message)
        {
            txtMessage.Text = message;
            ShowDialog();
            return DialogResult;
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }
    }
}
