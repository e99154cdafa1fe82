/*
 * Validates a new view's name and its binding to a device, a tag or a set of tags, then asks the
 * owning RunTimeWindow to add a view under that name. Assigning ViewModel resets the view model's
 * bound tag and tag list. ValidateAddView both checks the input and writes the chosen tag into
 * BoundTag, and OkButton_Click calls AddNewView only after that has happened. The search box and
 * the add and remove buttons forward to the view model, which holds the filtered and bound tag
 * lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Linq.Expressions;
using DalneTec.SST.Common;
using Telerik.Windows.Controls;
using System.Text.RegularExpressions;
using DalneTec.SST.PresentationLayer.Resources;

namespace DalneTec.SST.PresentationLayer
{
    /// <summary>
    /// Interaction logic for AddViewWindow.xaml
    /// </summary>
    public partial class AddViewWindow
    {
        /// <summary>
        /// The view model
        /// </summary>
        private RunTimeViewModel _viewModel;

        /// <summary>
        /// Gets or sets the view model.
        /// </summary>
        /// <value>The view model.</value>
        public RunTimeViewModel ViewModel
        {
            get
            {
                return this._viewModel;
            }

            set
            {
                this._viewModel = value;
                this.DataContext = this._viewModel;
                // Clearing here drops any tag or tag list left on the view model from earlier use,
                // because validation only overwrites BoundTag for the binding type in use.
                this._viewModel.BoundTag = null;
                this._viewModel.BoundTags.Clear();
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AddViewWindow" /> class.
        /// </summary>
        public AddViewWindow()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Handles the Click event of the OkButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs" /> instance containing the event data.</param>
        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            bool result = ValidateAddView();
            if (result)
            {
                ((Owner as RunTimeWindow)).AddNewView(this.txtName.Text);
                Close();
            }
            else
            {                
                this.txtErrorStatus.Visibility = Visibility.Visible;
            }
        }
        /// <summary>
        /// Besides checking input, validation sets BoundTag as a side effect according to
        /// SelectedControlType.Binding. A binding type other than Device, Tag or MultiBind passes
        /// without touching BoundTag.
        /// </summary>
        private bool ValidateAddView()
        {
            bool result = false;

            var regexString = "^[a-zA-Z0-9]*$";
            var regex = new Regex(regexString);

            // Only ASCII letters and digits pass. The empty test is needed because the pattern
            // alone accepts an empty string.
            if (string.IsNullOrEmpty(this.txtName.Text)
                || string.IsNullOrWhiteSpace(this.txtName.Text)
                || !regex.IsMatch(this.txtName.Text))
            {
                this.txtErrorStatus.Text = SolutionRunTimeStrings.InvalidNameUseAlphanumericString;
                return result;
            }

            // Titles compare with ==, which is case-sensitive, so "Main" is rejected when a window
            // titled "Main" exists, but "main" is accepted.
            var existingWindow = DalneTec.SST.Common.Settings.SolutionConfig.SolutionWindows.FirstOrDefault(w => w.Title == this.txtName.Text);
            if (existingWindow != null)
            {                
                this.txtErrorStatus.Text = SolutionRunTimeStrings.NameAlreadyExist;
                return result;
            }

            if (this._viewModel.SelectedControlType.Binding == BindingType.Device)
            {
                if (this._viewModel.SelectedDeviceBinding == null)
                {
                    this.txtErrorStatus.Text = SolutionRunTimeStrings.InvalidBindingSelectADevice;
                    return result;
                }
                var deviceTags = this._viewModel.TagsForBinding.FirstOrDefault(d => d.DeviceName == this._viewModel.SelectedDeviceBinding.Name);
                // For a device binding, the bound tag is the tag whose Id is "IPAddress" within
                // that device's entry in TagsForBinding, matched by device name.
                this._viewModel.BoundTag = deviceTags.Tag.FirstOrDefault(t => t.Id == "IPAddress");
            }
            else if (this._viewModel.SelectedControlType.Binding == BindingType.Tag)
            {
                // The search walks FilteredTagsForBinding rather than TagsForBinding, so only tags
                // in that list count as selected.
                bool tagExists = false;
                TagType tag = null;
                // Only the first selected tag across the filtered devices is taken; the nested loop
                // stops as soon as one is found.
                foreach (var deviceTag in this._viewModel.FilteredTagsForBinding)
                {
                    foreach (var t in deviceTag.Tag)
                    {
                        if (t.IsSelect)
                        {
                            tagExists = true;
                            tag = t;
                            break;
                        }
                    }
                    if (tagExists)
                    {
                        break;
                    }
                }
                if (!tagExists)
                {
                    this.txtErrorStatus.Text = SolutionRunTimeStrings.InvalidBindingSelectATag;
                    return result;
                }
                this._viewModel.BoundTag = tag;
            }
            else if (this._viewModel.SelectedControlType.Binding == BindingType.MultiBind)
            {
                // A multi-binding needs at least one entry in BoundTags, and the last entry
                // becomes BoundTag; for example, bound tags [A, B, C] give C.
                if (this._viewModel.BoundTags.Count < 1)
                {
                    this.txtErrorStatus.Text = SolutionRunTimeStrings.InvalidBindingAddTags;
                    return result;
                }
                this._viewModel.BoundTag = this._viewModel.BoundTags[this._viewModel.BoundTags.Count - 1];
            }
            result = true;
            this.txtErrorStatus.Text = "";
            return result;
        }

        /// <summary>
        /// Handles the Click event of the CancelButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs" /> instance containing the event data.</param>
        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void RadWatermarkTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Each text change asks the view model to refilter; the dialog keeps no filter state
            // itself.
            this._viewModel.SearchedFilterText();
        }

        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {
            // Adding and removing bound tags are handled by the view model, and ValidateAddView
            // reads the resulting BoundTags.
            this._viewModel.AddToBoundTags();
        }

        private void btnRemove_Click(object sender, RoutedEventArgs e)
        {
            this._viewModel.RemoveFromBoundTags();
        }
    }
}
