/*
 * Lets the user pick an account and sign in, copying that account's name and level into the shared
 * runtime view model on success. The constructor hands the runtime model to a new access view
 * model that becomes the data context, and keystrokes feed the typed password into it. Enter or
 * the login button runs the check, and cancel closes with false; setting DialogResult requires the
 * window to be shown with ShowDialog.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Telerik.Windows.Controls.TransitionControl;

namespace DalneTec.SST.PresentationLayer
{  
   public partial class UserAccessWindow : Window
   {       
      #region Private instance variables   
      private UserAccessViewModel _viewModel;
      private RunTimeViewModel _runTimeVM;
      #endregion    
   
      #region Define classes and object properties
      public RunTimeViewModel RunTimeVM
      {
         get
         {
            return _runTimeVM;
         }
         set
         {
            _runTimeVM = value;
         }
      }
      #endregion
   
      #region Define constructors and finalizers
      public UserAccessWindow(RunTimeViewModel runTimeVM)
      {
         InitializeComponent();
         RunTimeVM = runTimeVM;

         //Initialize viewmodel
         _viewModel = new UserAccessViewModel();
         _viewModel.Initialize(RunTimeVM);

         //Set Datacontext
         DataContext = _viewModel;
      }  
      #endregion

      #region Event Handlers     
      private void RadButton_Click(object sender, RoutedEventArgs e)
      {   
         DialogResult = false;   
         Close();
      }

      private void RadButton_Click_1(object sender, RoutedEventArgs e)
      {
         LoginUser();
      }

      private void LoginPasswordBox_LostFocus(object sender, RoutedEventArgs e)
      {
         (sender as PasswordBox).Password = string.Empty;
      }

      private void LoginPasswordBox_KeyUp(object sender, KeyEventArgs e)
      {
            // Return submits the value stored by earlier key-ups, and any other key copies the
            // box's current text into the view model for LoginUser to compare.
            if (e.Key == Key.Return) 
               LoginUser();
            else
               _viewModel.EnteredPassword = (sender as PasswordBox).Password;
      }
         
      private void LoginUser()
      {
         //Try to change user
         if (_viewModel.SelectedUser.Name == "SST Guest" || _viewModel.EnteredPassword == _viewModel.SelectedUser.Password)
         {
            RunTimeVM.UserName = _viewModel.SelectedUser.Name;
            RunTimeVM.UserLevel = _viewModel.SelectedUser.UserLevel;
            DialogResult = true;
            Close();
         }
         else
         {
            // A failed attempt flags the selected user and leaves the window open.
            _viewModel.SelectedUser.LoginError = true;
         }
      }

      private void Transition_PreviewMouseDown(object sender, MouseButtonEventArgs e)
      {
         LoginTransitionControl.Duration = new TimeSpan(0,0,1);
      }

      private void LoginTransitionControl_TransitionStatusChanged(object sender, TransitionStatusChangedEventArgs e)
      {
         // After a transition changes status, focus moves to the password box found by name in the
         // visual tree.
         foreach (var pBox in _viewModel.FindVisualChildren<PasswordBox>(this))
         {
            if (pBox.Name == "LoginPasswordBox")
            {
               pBox.Focus();
            }
         }
      }
      #endregion
   }
}
