/*
 * Code-behind of a user-management dialog with tabs to add, update and delete users, log in, and
 * choose auto-login users, all delegating to a UserAccessViewModel that becomes the DataContext.
 * The caller must set RunTimeVM before the window loads, because Window_Loaded passes it to the
 * view model and reads its UserLevel. The view model is created only then, so every handler
 * depends on Loaded having run. PasswordBox text is pushed into the view model on each key-up, and
 * the update-tab boxes are captured from the event sender so later handlers can wipe them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using DalneTec.SST.Common;
using DalneTec.SST.PresentationLayer.Common;
using DalneTec.SST.PresentationLayer.Resources;
using Microsoft.Win32;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.TransitionControl;

namespace DalneTec.SST.PresentationLayer
{
    /// <summary>
    /// Interaction logic for UserManagementWindow.xaml
    /// </summary>
    public partial class UserManagementWindow : RadWindow
    {
        public UserManagementWindow()
        {
            InitializeComponent();
        }

        #region Properties
        /// <summary>
        /// Created in Window_Loaded and null before it.
        /// </summary>
        private UserAccessViewModel _viewModel;
        private RunTimeViewModel _runTimeVM;

        public RunTimeViewModel RunTimeVM
        {
            get { return _runTimeVM; }
            set { _runTimeVM = value; }
        }

        #endregion

        #region Add UserMENT Methods

        /// <summary>
        /// Opens a file picker for .jpg and .png images and stores the chosen path as the new
        /// user's photo. Cancelling leaves the photo unchanged.
        /// </summary>
        private void Label_MouseDown(object sender, MouseButtonEventArgs e)
        {

            OpenFileDialog fileDialog = new OpenFileDialog();
            fileDialog.FileName = "";
            fileDialog.DefaultExt = ".jpg";
            fileDialog.Filter = "Iamge Files (.jpg, *.png)|*.jpg;*.png";

            bool? result = fileDialog.ShowDialog();

            if (result == true)
            {
                _viewModel.NewUserPhoto = fileDialog.FileName;
            }
        }

        /// <summary>
        /// Both password boxes are emptied whatever AddNewUser returns, so after a failed add both
        /// passwords must be typed again. The success message appears only when it returns true.
        /// </summary>
        private void RadButton_Click(object sender, RoutedEventArgs e)
        {
            bool result = _viewModel.AddNewUser();

            pswrdNewUser.Password = String.Empty;
            pswrdNewUserConfirm.Password = String.Empty;

            if (result)
            {
                RadMessageBox radMessageBox = new RadMessageBox();
                radMessageBox.Owner = this;
                radMessageBox.WindowStartupLocation = WindowStartupLocation.CenterOwner;

                radMessageBox.DisplayDialog(SolutionRunTimeStrings.NewUserIsAddedSuccessfully);
            }
        }

        /// <summary>
        /// PasswordBox.Password is not a bindable dependency property, so each key-up copies the
        /// box's current text into the view model.
        /// </summary>
        private void pswrdNewUser_KeyUp(object sender, KeyEventArgs e)
        {
            _viewModel.NewUserPassword = pswrdNewUser.Password;
        }
        private void pswrdNewUserConfirm_KeyUp(object sender, KeyEventArgs e)
        {
            _viewModel.NewUserConfirmPassword = pswrdNewUserConfirm.Password;
        }
        #endregion

        #region UPDATE USER METHODS

        /// <summary>
        /// Resets state by tab index: 0 clears the add-user boxes, 1 selects the first user and
        /// clears any captured update boxes, 3 refreshes the auto-login list and selects its first
        /// entry, and any other index (such as 2) selects the first user. Reordering the tabs in
        /// the markup changes which branch runs.
        /// </summary>
        private void RadTabControl_SelectionChanged(object sender, Telerik.Windows.Controls.RadSelectionChangedEventArgs e)
        {
            if ((sender as RadTabControl).SelectedIndex == 0) // ADD USER tab
            {
                pswrdNewUser.Password = String.Empty;
                pswrdNewUserConfirm.Password = String.Empty;
            }
            else if ((sender as RadTabControl).SelectedIndex == 1) // UPDATE tab
            {
                _viewModel.SelectedUser = _viewModel.Users.FirstOrDefault();

                // The update boxes are captured only after something has been typed in them, so
                // each may still be null here.
                if (_dummyUpdateUserOldPassword != null)
                    _dummyUpdateUserOldPassword.Password = "";
                if (_dummyUpdateUserNewPassword != null)
                    _dummyUpdateUserNewPassword.Password = "";
                if (_dummyUpdateUserNewConfirmPassword != null)
                    _dummyUpdateUserNewConfirmPassword.Password = "";
            }
            else if ((sender as RadTabControl).SelectedIndex == 3) // Auto Login users
            {
                 _viewModel.UpdateAutoLoginUsers();
                _viewModel.SelectedUser = _viewModel.AutoLoginUsers.FirstOrDefault();
            }
            else // other tabs
            {
                _viewModel.SelectedUser = _viewModel.Users.FirstOrDefault();
            }
        }

        /// <summary>
        /// Same picker as for a new user, but it writes to the selected user's photo, so
        /// SelectedUser must be non-null.
        /// </summary>
        private void Label_MouseDown_1(object sender, MouseButtonEventArgs e)
        {
            OpenFileDialog fileDialog = new OpenFileDialog();
            fileDialog.FileName = "";
            fileDialog.DefaultExt = ".jpg";
            fileDialog.Filter = "Iamge Files (.jpg, *.png)|*.jpg;*.png";

            bool? result = fileDialog.ShowDialog();

            if (result == true)
            {
                _viewModel.SelectedUser.Photo = fileDialog.FileName;
            }
        }
        /// <summary>
        /// References to the update-tab password boxes, taken from the sender of their key-up
        /// events. They let the tab, list, button and delete handlers clear those boxes.
        /// </summary>
        PasswordBox _dummyUpdateUserOldPassword;
        PasswordBox _dummyUpdateUserNewPassword;
        PasswordBox _dummyUpdateUserNewConfirmPassword;
        /// <summary>
        /// Stores the sender before copying its text so that the box can be cleared later.
        /// </summary>
        private void pswrdOld_KeyUp(object sender, KeyEventArgs e)
        {
            _dummyUpdateUserOldPassword = sender as PasswordBox;
            _viewModel.UpdateUserOldPassword = (sender as PasswordBox).Password;
        }
        private void pswrdNew_KeyUp(object sender, KeyEventArgs e)
        {
            _dummyUpdateUserNewPassword = sender as PasswordBox;
            _viewModel.UpdateUserNewPassword = (sender as PasswordBox).Password;
        }
        private void pswrdNewConfirm_KeyUp(object sender, KeyEventArgs e)
        {
            _dummyUpdateUserNewConfirmPassword = sender as PasswordBox;
            _viewModel.UpdateUserNewConfirmPassword = (sender as PasswordBox).Password;
        }

        /// <summary>
        /// The captured boxes are cleared after the update whether or not it succeeded.
        /// </summary>
        private void RadButton_Click_1(object sender, RoutedEventArgs e)
        {
            bool result = _viewModel.UpdateExistingUser();

            if (result)
            {
                RadMessageBox radMessageBox = new RadMessageBox();
                radMessageBox.Owner = this;
                radMessageBox.WindowStartupLocation = WindowStartupLocation.CenterOwner;

                radMessageBox.DisplayDialog(SolutionRunTimeStrings.UserIsUpdatedSuccessfully);
            }
            if (_dummyUpdateUserOldPassword != null)
                _dummyUpdateUserOldPassword.Password = "";
            if (_dummyUpdateUserNewPassword != null)
                _dummyUpdateUserNewPassword.Password = "";
            if (_dummyUpdateUserNewConfirmPassword != null)
                _dummyUpdateUserNewConfirmPassword.Password = "";
        }

        #endregion

        #region LOGIN METHODS
        /// <summary>
        /// Return starts the login without copying the box again, because EnteredPassword already
        /// holds the text from the previous key-up. Any other key copies the current text.
        /// </summary>
        private void LoginPasswordBox_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
                LoginUser();
            else
                _viewModel.EnteredPassword = (sender as PasswordBox).Password;
        }

        /// <summary>
        /// A user named exactly "SST Guest" logs in without a password check, and anyone else needs
        /// EnteredPassword equal to their stored Password. On success the run-time model gets the
        /// name and level, the view model's CurrentUserLevel mirrors the level, and DialogResult
        /// true closes the dialog. On failure LoginError is set on the user and the window stays
        /// open.
        /// </summary>
        private void LoginUser()
        {
            if (_viewModel.SelectedUser.Name == "SST Guest" || _viewModel.EnteredPassword == _viewModel.SelectedUser.Password)
            {
                RunTimeVM.UserName = _viewModel.SelectedUser.Name;
                RunTimeVM.UserLevel = _viewModel.SelectedUser.UserLevel;
                _viewModel.CurrentUserLevel = _runTimeVM.UserLevel;
                this.DialogResult = true;
                Close();
            }
            else
            {
                _viewModel.SelectedUser.LoginError = true;
            }
        }

        /// <summary>
        /// Clears the visible text when focus leaves. No key-up fires here, so nothing new is
        /// copied to EnteredPassword.
        /// </summary>
        private void LoginPasswordBox_LostFocus(object sender, RoutedEventArgs e)
        {
            (sender as PasswordBox).Password = String.Empty;
        }

        private void RadButton_Click_2(object sender, RoutedEventArgs e)
        {
            LoginUser();
        }
        #endregion

        /// <summary>
        /// Deletes the selected user only after confirmation, since isConfirmed stays false unless
        /// the dialog's Closed callback sees a true result. After a successful delete the first
        /// remaining user is selected, and the update boxes are cleared in either case.
        /// </summary>
        private void RadButton_Click_3(object sender, RoutedEventArgs e)
        {
            bool isConfirmed = false;
            RadWindow.Confirm(new DialogParameters()
            {
                Header = SolutionRunTimeStrings.Confirm,
                OkButtonContent=SolutionRunTimeStrings.Ok,
                CancelButtonContent=SolutionRunTimeStrings.Cancel,
                DialogStartupLocation=WindowStartupLocation.CenterOwner,
                Owner=this,
                Content = SolutionRunTimeStrings.WantTodeleteTheSelectedUser,
                Closed = delegate(object s, WindowClosedEventArgs args)
                {
                    // A null DialogResult leaves isConfirmed false.
                    if (args.DialogResult != null)
                        isConfirmed = (bool)args.DialogResult;
                }
            });

            if (!isConfirmed)
                return;

            bool result = _viewModel.DeleteSelectedUser();

            if (result)
                _viewModel.SelectedUser = _viewModel.Users.FirstOrDefault();
            if (_dummyUpdateUserOldPassword != null)
                _dummyUpdateUserOldPassword.Password = "";
            if (_dummyUpdateUserNewPassword != null)
                _dummyUpdateUserNewPassword.Password = "";
            if (_dummyUpdateUserNewConfirmPassword != null)
                _dummyUpdateUserNewConfirmPassword.Password = "";
        }

        /// <summary>
        /// The view model is built here rather than in the constructor, so a RunTimeVM assigned
        /// after construction is available to Initialize.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            _viewModel = new UserAccessViewModel();
            _viewModel.Initialize(RunTimeVM);
            this.DataContext = _viewModel;

            // The auto-login tab stays visible only for the exact level string "Administrator".
            // Hidden, unlike Collapsed, keeps its layout space.
            if (RunTimeVM.UserLevel != "Administrator")
                AutoLoginTab.Visibility = Visibility.Hidden;
        }


        /// <summary>
        /// Auto-login add and remove act on whichever user is selected, which the auto-login tab
        /// sets to its first entry when opened.
        /// </summary>
        private void RadButton_Click_4(object sender, RoutedEventArgs e)
        {
            _viewModel.ApplySelectedUserAsAutoLoginUser();
        }

        private void RadButton_Click_5(object sender, RoutedEventArgs e)
        {
            _viewModel.RemoveSelectedUserAsAutoLoginUser();
        }

        /// <summary>
        /// Clears any captured update-tab password boxes, skipping those never typed in.
        /// </summary>
        private void RadButton_Click_6(object sender, RoutedEventArgs e)
        {
                if (_dummyUpdateUserOldPassword != null)
                    _dummyUpdateUserOldPassword.Password = "";
                if (_dummyUpdateUserNewPassword != null)
                    _dummyUpdateUserNewPassword.Password = "";
                if (_dummyUpdateUserNewConfirmPassword != null)
                    _dummyUpdateUserNewConfirmPassword.Password = "";
        }

        private void RadButton_Click_7(object sender, RoutedEventArgs e)
        {
                if (_dummyUpdateUserOldPassword != null)
                    _dummyUpdateUserOldPassword.Password = "";
                if (_dummyUpdateUserNewPassword != null)
                    _dummyUpdateUserNewPassword.Password = "";
                if (_dummyUpdateUserNewConfirmPassword != null)
                    _dummyUpdateUserNewConfirmPassword.Password = "";
        }


        /// <summary>
        /// Changing the selected user wipes the captured update-tab boxes so that typed passwords
        /// do not carry over to another user.
        /// </summary>
        private void ListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_dummyUpdateUserOldPassword != null)
                _dummyUpdateUserOldPassword.Password = "";
            if (_dummyUpdateUserNewPassword != null)
                _dummyUpdateUserNewPassword.Password = "";
            if (_dummyUpdateUserNewConfirmPassword != null)
                _dummyUpdateUserNewConfirmPassword.Password = "";
        }

        /// <summary>
        /// On each transition status change, searches the window's PasswordBox descendants and
        /// focuses the one named LoginPasswordBox, so the login box gets keyboard focus without a
        /// click.
        /// </summary>
        private void LoginTransitionControl_TransitionStatusChanged(object sender, TransitionStatusChangedEventArgs e)
        {
            IEnumerable<PasswordBox> controls = _viewModel.FindVisualChildren<PasswordBox>(this);

            foreach (var control in controls)
            {
                if (control.Name == "LoginPasswordBox")
                    control.Focus();
            }
           
        }
    }
}
