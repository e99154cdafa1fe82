/*
 * View model for the user management screens. Initialize reads the per-solution user configuration
 * XML, copying a template file there first if it is missing. It also creates the navigation
 * commands. The add, update, delete and auto-login methods then change the shared Users collection
 * and SelectedUser, and write the whole Users collection back to that same file. The logged-in
 * user's name and level come from the RunTimeViewModel passed to Initialize, and they decide which
 * edits and deletions are allowed. Initialize must run before anything else, because until then
 * the path is empty and Users, the run-time model and every command are null.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using DalneTec.SST.Common;
using DalneTec.SST.Common.Settings;
using DalneTec.SST.PresentationLayer.Resources;
using Telerik.Windows.Controls;

namespace DalneTec.SST.PresentationLayer
{
    /// <summary>
    /// Shared by the user list views. All edits go through SelectedUser, and every successful
    /// change rewrites the configuration file from Users.
    /// </summary>
    class UserAccessViewModel : INotifyPropertyChanged
    {

        #region Constructor
        public UserAccessViewModel() { }
        #endregion

        #region Private Members

        /// <summary>
        /// Holds the logged-in user's name and level. Update and delete read it for permission
        /// checks, and UpdateExistingUser can also overwrite it.
        /// </summary>
        private RunTimeViewModel _runTimeVM;

        /// <summary>
        /// Stays empty until Initialize builds the solution's SystemConfiguration path, which every
        /// load and save then uses.
        /// </summary>
        private string _solutionUAMConfigPath = string.Empty;
        /// <summary>
        /// Template copied into place when the solution file does not exist yet. Being a field
        /// initializer, it reads SolutionConfig.SolutionName when the object is constructed.
        /// </summary>
        private string _sstUAMConfigPath = Path.Combine(
            "C:\\SoftwareSolutionToolkit", SolutionConfig.SolutionName,
            "XML", "UserAcessConfiguration.xml");

        private ObservableCollection<UserType> _users;
        /// <summary>
        /// Filled only by UpdateAutoLoginUsers, so that method must run before the auto-login
        /// commands or ApplySelectedUserAsAutoLoginUser use this list.
        /// </summary>
        private ObservableCollection<UserType> _autoLoginUsers;
        private UserType _selectedUser;
        private string _newUserName;
        private string _newUserPassword = string.Empty;
        private string _newUserConfirmPassword = string.Empty;
        /// <summary>
        /// Default level for the add form, restored after each successful add.
        /// </summary>
        private string _newUserUserLevel = "Operator";
        /// <summary>
        /// Built-in resource image used as the default photo. AddNewUser compares against this
        /// exact text to decide whether a file needs copying.
        /// </summary>
        private string _newUserPhoto = "/DalneTec.SST.PresentationLayer.SolutionRunTime;component/Images/LoginAsUser.png";
        private string _newUserErrorString = string.Empty;
        private bool _isNewUserError;

        private string _updateUserOldPassword;
        private string _updateUserNewPassword;
        private string _updateUserNewConfirmPassword;
        private string _enteredPassword = string.Empty;
        private string _currentUserLevel;

        private ICommand _SelectNextUser;
        private ICommand _SelectPreviousUser;

        private ICommand _SelectNextAutoLoginUser;
        private ICommand _SelectPreviousAutoLoginUser;

        #endregion

        #region Public Properties

        public ObservableCollection<UserType> Users
        {
            get { return _users; }
            set
            {
                _users = value;
                OnPropertyChanged("Users");
            }
        }

        public ObservableCollection<UserType> AutoLoginUsers
        {
            get { return _autoLoginUsers; }
            set
            {
                _autoLoginUsers = value;
                OnPropertyChanged("AutoLoginUsers");
            }
        }

        /// <summary>
        /// Changing the selection clears the new user's LoginError flag and the typed password, so
        /// an error or password from the previous user does not carry over. Null is accepted, for
        /// example when the list is empty.
        /// </summary>
        public UserType SelectedUser
        {
            get { return _selectedUser; }
            set
            {
                _selectedUser = value;
                if (_selectedUser != null)
                {
                    _selectedUser.LoginError = false;
                }
                EnteredPassword = string.Empty;
                OnPropertyChanged("SelectedUser");
            }
        }

        public string NewUserName
        {
            get { return _newUserName; }
            set
            {
                _newUserName = value;
                OnPropertyChanged("NewUserName");
            }
        }

        /// <summary>
        /// No PropertyChanged is raised here, so the view is not told when code resets this value.
        /// The same holds for the other password properties below.
        /// </summary>
        public string NewUserPassword
        {
            get { return _newUserPassword; }
            set
            {
                _newUserPassword = value;
            }
        }

        public string NewUserConfirmPassword
        {
            get { return _newUserConfirmPassword; }
            set
            {
                _newUserConfirmPassword = value;
            }
        }


        public string NewUserUserLevel
        {
            get { return _newUserUserLevel; }
            set
            {
                _newUserUserLevel = value;
                OnPropertyChanged("NewUserUserLevel");
            }
        }

        public string NewUserPhoto
        {
            get { return _newUserPhoto; }
            set
            {
                _newUserPhoto = value;
                OnPropertyChanged("NewUserPhoto");
            }
        }

        public string NewUserErrorString
        {
            get { return _newUserErrorString; }
            set
            {
                _newUserErrorString = value;
                OnPropertyChanged("NewUserErrorString");
            }
        }

        public bool IsNewUserError
        {
            get { return _isNewUserError; }
            set
            {
                _isNewUserError = value;
                OnPropertyChanged("IsNewUserError");
            }
        }

        public string UpdateUserOldPassword
        {
            get { return _updateUserOldPassword; }
            set
            {
                _updateUserOldPassword = value;

            }
        }

        public string UpdateUserNewPassword
        {
            get { return _updateUserNewPassword; }
            set
            {
                _updateUserNewPassword = value;
            }
        }

        public string UpdateUserNewConfirmPassword
        {
            get { return _updateUserNewConfirmPassword; }
            set
            {
                _updateUserNewConfirmPassword = value;
            }
        }

        public string EnteredPassword
        {
            get { return _enteredPassword; }
            set
            {
                _enteredPassword = value;
            }
        }

        public string CurrentUserLevel
        {
            get { return _currentUserLevel; }
            set
            {
                _currentUserLevel = value;
                OnPropertyChanged("CurrentUserLevel");
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Must be called once, before any other member is used. It stores the run-time model,
        /// resolves the configuration path, loads Users, creates the commands and selects the first
        /// user.
        /// </summary>
        public void Initialize(RunTimeViewModel runTimeVM)
        {
            _runTimeVM = runTimeVM;
            CurrentUserLevel = _runTimeVM.UserLevel;

          
            _solutionUAMConfigPath = Path.Combine("C:\\SoftwareSolutionToolkit", 
                SolutionConfig.SolutionName, "SystemConfiguration",
                "UserAcessConfiguration.xml");

            // The template is copied only when the solution file is absent, so an existing user
            // list is never overwritten.
            if (!File.Exists(_solutionUAMConfigPath))
            {
                File.Copy(_sstUAMConfigPath, _solutionUAMConfigPath);
            }
            var userAccessConfiguration = UserAccessConfiguration.LoadFromFile(_solutionUAMConfigPath);
            // Users is the collection object returned by the loader. Later saves wrap this same
            // instance.
            Users = userAccessConfiguration.User;

          
            // commands
            _SelectNextUser = new DelegateCommand(SelectNextUserAction);
            _SelectPreviousUser = new DelegateCommand(SelectePreviousUserAction);

            _SelectNextAutoLoginUser = new DelegateCommand(SelectNextAutoLoginUserAction);
            _SelectPreviousAutoLoginUser = new DelegateCommand(SelectePreviousAutoLoginUserAction);

            // Gives null when the file holds no users.
            SelectedUser = Users.FirstOrDefault();
        }

        /// <summary>
        /// Moves forward and wraps around. With 3 users and the third selected, the index becomes
        /// 3, which is at least Count, so the first user is chosen. If the selection is not in the
        /// list, IndexOf gives -1, the index becomes 0, and the first user is chosen too.
        /// </summary>
        private void SelectNextUserAction(object param)
        {
            var selectedIndex = Users.IndexOf(SelectedUser) + 1;
            if (selectedIndex >= Users.Count())
            {
                SelectedUser = Users.FirstOrDefault();
            }
            else
            {
                SelectedUser = Users[selectedIndex];
            }
        }

        /// <summary>
        /// Moves backward and wraps around. From the first user the index becomes -1, so the last
        /// user is chosen. A selection not in the list gives -2 and also lands on the last user.
        /// </summary>
        private void SelectePreviousUserAction(object param)
        {
            var selectedIndex = Users.IndexOf(SelectedUser) - 1;
            if (selectedIndex < 0)
            {
                SelectedUser = Users.LastOrDefault();
            }
            else
            {
                SelectedUser = Users[selectedIndex];
            }
        }

        /// <summary>
        /// Shares SelectedUser with the full list. When the current selection is not among the
        /// auto-login users (for example an administrator), IndexOf gives -1, so this lands on the
        /// first entry.
        /// </summary>
        private void SelectNextAutoLoginUserAction(object param)
        {
            var selectedIndex = AutoLoginUsers.IndexOf(SelectedUser) + 1;
            if (selectedIndex >= AutoLoginUsers.Count())
            {
                SelectedUser = AutoLoginUsers.FirstOrDefault();
            }
            else
            {
                SelectedUser = AutoLoginUsers[selectedIndex];
            }
        }

        /// <summary>
        /// Same wrap-around as the full-list version. A selection not found here gives -2, which
        /// lands on the last auto-login user.
        /// </summary>
        private void SelectePreviousAutoLoginUserAction(object param)
        {
            var selectedIndex = AutoLoginUsers.IndexOf(SelectedUser) - 1;
            if (selectedIndex < 0)
            {
                SelectedUser = AutoLoginUsers.LastOrDefault();
            }
            else
            {
                SelectedUser = AutoLoginUsers[selectedIndex];
            }
        }

        public ICommand SelectNextUser
        {
            get { return _SelectNextUser; }
        }

        public ICommand SelectPreviousUser
        {
            get { return _SelectPreviousUser; }
        }

        public ICommand SelectNextAutoLoginUser
        {
            get { return _SelectNextAutoLoginUser; }
        }

        public ICommand SelectPreviousAutoLoginUser
        {
            get { return _SelectPreviousAutoLoginUser; }
        }

        #endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Does nothing when no handler is attached.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        #region private methods

        /// <summary>
        /// Checks run in a fixed order: name present, name not the reserved "LAND", password
        /// present, name not already taken, confirmation matching. The first failing check sets the
        /// error text and flag and returns false, leaving Users and the file unchanged.
        /// </summary>
        internal bool AddNewUser()
        {
            if (string.IsNullOrEmpty(NewUserName))
            {
                NewUserErrorString = SolutionRunTimeStrings.EnterUserName;
                IsNewUserError = true;
                return false;
            }

            // Exact, case-sensitive comparison.
            if (NewUserName == "LAND")
            {
                NewUserErrorString = SolutionRunTimeStrings.LANDUserNameNotAllowed;
                IsNewUserError = true;
                return false;
            }

            if (string.IsNullOrEmpty(NewUserPassword))
            {
                NewUserErrorString = SolutionRunTimeStrings.EnterPassword;
                IsNewUserError = true;
                return false;
            }

            foreach (var user in Users)
            {
                // Ignores case, so "Bob" and "bob" clash.
                if (NewUserName.Equals(user.Name, StringComparison.InvariantCultureIgnoreCase))
                {
                    NewUserErrorString = SolutionRunTimeStrings.UserAlreadyExist;
                    IsNewUserError = true;
                    return false;
                }
            }
            
            if (NewUserConfirmPassword != NewUserPassword)
            {
                NewUserErrorString = SolutionRunTimeStrings.WrongPassword;
                IsNewUserError = true;
                return false;
            }

            // Only a photo chosen by the user is copied. The extension is the text after the last
            // dot: for "me.face.png" and the name "Anna", the file becomes Anna.png in the
            // solution's Users folder.
            if (NewUserPhoto != "/DalneTec.SST.PresentationLayer.SolutionRunTime;component/Images/LoginAsUser.png")
            {
                string[] photoPath = NewUserPhoto.Split('.');
                if (!Directory.Exists(Path.Combine(
                    "C:\\SoftwareSolutionToolkit", 
                    SolutionConfig.SolutionName, 
                    "Users")))
                {
                    Directory.CreateDirectory(Path.Combine(
                        "C:\\SoftwareSolutionToolkit",
                        SolutionConfig.SolutionName,
                        "Users"));
                }

                var destPath = Path.Combine("C:\\SoftwareSolutionToolkit", 
                    SolutionConfig.SolutionName,
                     "Users",
                    NewUserName + "." + photoPath[photoPath.Length - 1]);

                // Overwrites any existing file with the same name, and the stored photo then
                // points at the copy.
                File.Copy(NewUserPhoto, destPath, true);
                NewUserPhoto = destPath;


            }

            // Each new user gets a fresh GUID as Id. Update, restore and auto-login match users by
            // this Id.
            var newUser = new UserType
            {
                Id = Guid.NewGuid().ToString(),
                Name = NewUserName,
                UserLevel = NewUserUserLevel,
                Password = NewUserPassword,
                PasswordVisibility = true,
                LoginError = false,
                Photo = NewUserPhoto
            };

            // The user is added in memory first, because the save writes the whole collection.
            Users.Add(newUser);
            var userAccessConfiguration = new UserAccessConfiguration
            {
                User = Users
            };
            userAccessConfiguration.SaveToFile(_solutionUAMConfigPath);

            // Resets the form to its defaults for the next entry. This happens only after the save
            // has gone through.
            NewUserName = "";
            NewUserUserLevel = "Operator";
            NewUserPassword = string.Empty;
            NewUserConfirmPassword = string.Empty;
            NewUserPhoto = "/DalneTec.SST.PresentationLayer.SolutionRunTime;component/Images/LoginAsUser.png";
            NewUserErrorString = string.Empty;
            IsNewUserError = false;

            return true;
        }

        /// <summary>
        /// SelectedUser has already been edited in place by the view. Each refusal sets LoginError
        /// and calls RestoreSelectedUser to put back the stored name, level and photo. A null
        /// selection returns false with no flag.
        /// </summary>
        internal bool UpdateExistingUser()
        {
            if (SelectedUser == null)
            {
                return false;
            }
            
            if (string.IsNullOrEmpty(SelectedUser.Name))
            {
                SelectedUser.LoginError = true;
                RestoreSelectedUser();
                return false;
            }

            if (string.IsNullOrEmpty(UpdateUserOldPassword) ||
                string.IsNullOrEmpty(UpdateUserNewPassword))
            {
                SelectedUser.LoginError = true;
                RestoreSelectedUser();
                return false;
            }
            
            // Compares against the password held on the selected object, which this method changes
            // only after every check has passed.
            if (UpdateUserOldPassword != SelectedUser.Password)
            {
                SelectedUser.LoginError = true;
                RestoreSelectedUser();
                return false;
            }
            
            if (UpdateUserNewPassword != UpdateUserNewConfirmPassword)
            {
                SelectedUser.LoginError = true;
                RestoreSelectedUser();
                return false;
            }

            // The reserved accounts cannot be changed, even with correct passwords.
            if (SelectedUser.Name == "SST Guest" || SelectedUser.Name == "LAND")
            {
                SelectedUser.LoginError = true;
                RestoreSelectedUser();
                return false;
            }

            // Reloads the file to compare with the stored names rather than the unsaved edits.
            // userNameQuery is evaluated each time it is used and gives the stored name for the
            // selected Id. ElementAt(0) throws if that Id is not in the file.
            UserAccessConfiguration userAccessConfiguration = UserAccessConfiguration.LoadFromFile(_solutionUAMConfigPath);
            ObservableCollection<UserType> users = userAccessConfiguration.User;

            IEnumerable<string> userNameQuery =
                from user in users
                where user.Id == SelectedUser.Id
                select user.Name;

            foreach (var user in users)
            {
                if (user.Id != SelectedUser.Id)
                {
                    // The edited name clashes, ignoring case, with another user's stored name. The
                    // stored name is put back before refusing.
                    if (user.Name.Equals(SelectedUser.Name, StringComparison.InvariantCultureIgnoreCase))
                    {
                        SelectedUser.Name = userNameQuery.ElementAt(0);
                        SelectedUser.LoginError = true;
                        RestoreSelectedUser();
                        return false;
                    }
                }
            }

            // TryParse leaves the enum's default value when the text does not parse. The
            // comparisons below use the enum's numeric order.
            UserLevelEnum selectedUserLevelEnum;
            Enum.TryParse(SelectedUser.UserLevel, out selectedUserLevelEnum);

            UserLevelEnum loggedInUserLevelEnum;
            Enum.TryParse(_runTimeVM.UserLevel, out loggedInUserLevelEnum);


            // The stored name decides whether this is a self-edit. You may keep or lower your own
            // level but not raise it above your current one. Other users may only be edited while
            // their level stays strictly below yours. With your level at value 2, editing yourself
            // at 2 passes, while editing another user at 2 is refused.
            if (_runTimeVM.UserName == userNameQuery.ElementAt(0))
            {               
                if (selectedUserLevelEnum > loggedInUserLevelEnum)
                {
                    SelectedUser.LoginError = true;
                    RestoreSelectedUser();
                    return false;
                }
            }
            else
            {
                if (selectedUserLevelEnum >= loggedInUserLevelEnum)
                {
                    SelectedUser.LoginError = true;
                    RestoreSelectedUser();
                    return false;
                }
            }

            // Skips the built-in resource images. The target file is the user's name plus the old
            // extension. No copy is made when the photo is already at that path.
            if (!SelectedUser.Photo.Contains("/DalneTec.SST.PresentationLayer.SolutionRunTime;component/Images/"))
            {
                string[] photoPath = SelectedUser.Photo.Split('.');                
                var destPath = Path.Combine("C:\\SoftwareSolutionToolkit", 
                    SolutionConfig.SolutionName,  "Users",
                    SelectedUser.Name + "." + photoPath[photoPath.Length - 1]);

                if (SelectedUser.Photo != destPath)
                {
                    // If another file already holds the target name, a GUID is appended to it, so
                    // "Anna.png" becomes "Anna<guid>.png" and the existing file is kept.
                    if (File.Exists(destPath))
                    {
                        destPath = Path.Combine("C:\\SoftwareSolutionToolkit", 
                    SolutionConfig.SolutionName, "Users",
                    SelectedUser.Name + Guid.NewGuid().ToString() + "." + photoPath[photoPath.Length - 1]);

                    }
                    File.Copy(SelectedUser.Photo, destPath, true);
                }
                SelectedUser.Photo = destPath;


            }

            // The new password is applied only after every check has passed, which is why
            // RestoreSelectedUser does not have to restore it.
            SelectedUser.Password = UpdateUserNewPassword;

            // If no in-memory user still carries the logged-in name, as after the logged-in user
            // renames themselves, the run-time name and level are switched to the edited user's
            // values.
            bool loggedInUserStillListed = false;
            foreach (var user in Users)
            {
                if (user.Name == _runTimeVM.UserName)
                {
                    loggedInUserStillListed = true;
                    break;
                }
            }

            if (!loggedInUserStillListed)
            {
                _runTimeVM.UserName = SelectedUser.Name;
                _runTimeVM.UserLevel = SelectedUser.UserLevel;
                CurrentUserLevel = _runTimeVM.UserLevel;
            }

            // Saves the in-memory Users, including the edits on SelectedUser. The reloaded list
            // above was used only for the checks.
            userAccessConfiguration = new UserAccessConfiguration
            {
                User = Users
            };
            userAccessConfiguration.SaveToFile(_solutionUAMConfigPath);
            SelectedUser.LoginError = false;

            UpdateUserOldPassword = string.Empty;
            UpdateUserNewPassword = string.Empty;
            UpdateUserNewConfirmPassword = string.Empty;
            return true;
        }

        /// <summary>
        /// Puts the stored name, level and photo back on the selected user after a refused update,
        /// so that no later save writes the refused edits.
        /// </summary>
        private void RestoreSelectedUser()
        {
            // Matches by Id in a fresh read of the file. If the user is not found there, the
            // selection is left as it is.
            UserType storedUser = UserAccessConfiguration.LoadFromFile(_solutionUAMConfigPath).User.FirstOrDefault(user => user.Id == SelectedUser.Id);
            if (storedUser != null)
            {
                SelectedUser.Name = storedUser.Name;
                SelectedUser.UserLevel = storedUser.UserLevel;
                SelectedUser.Photo = storedUser.Photo;
            }
        }

        /// <summary>
        /// Refuses with LoginError for an empty name, the reserved accounts, the logged-in user,
        /// and any user whose level is not strictly below the logged-in level. Unlike update, it
        /// restores nothing, because no edits are saved here.
        /// </summary>
        internal bool DeleteSelectedUser()
        {
            if (SelectedUser == null)
            {
                return false;
            }
            
            if (string.IsNullOrEmpty(SelectedUser.Name))
            {
                SelectedUser.LoginError = true;
                return false;
            }

            if (SelectedUser.Name == "SST Guest" || SelectedUser.Name == "LAND")
            {
                SelectedUser.LoginError = true;
                return false;
            }

            if (_runTimeVM.UserName == SelectedUser.Name)
            {
                SelectedUser.LoginError = true;
                return false;
            }

            UserLevelEnum selectedUserLevelEnum;
            Enum.TryParse(SelectedUser.UserLevel, out selectedUserLevelEnum);

            UserLevelEnum loggedInUserLevelEnum;
            Enum.TryParse(_runTimeVM.UserLevel, out loggedInUserLevelEnum);

            if (selectedUserLevelEnum >= loggedInUserLevelEnum)
            {
                SelectedUser.LoginError = true;
                return false;
            }

            // Removed in memory and then saved, so the file and the list stay the same.
            Users.Remove(SelectedUser);
            var userAccessConfiguration = new UserAccessConfiguration
            {
                User = Users
            };
            userAccessConfiguration.SaveToFile(_solutionUAMConfigPath);

            UpdateUserOldPassword = string.Empty;
            UpdateUserNewPassword = string.Empty;
            UpdateUserNewConfirmPassword = string.Empty;
            return true;
        }

        /// <summary>
        /// Builds the auto-login list from a fresh read of the file, so it reflects the last save
        /// rather than unsaved edits. Users whose level is exactly "Administrator" are left out.
        /// </summary>
        internal void UpdateAutoLoginUsers()
        {
            List<UserType> removedUsers = new List<UserType>();

            UserAccessConfiguration userAccessConfiguration = UserAccessConfiguration.LoadFromFile(_solutionUAMConfigPath);
            AutoLoginUsers = userAccessConfiguration.User;

            foreach (var user in AutoLoginUsers)
            {
                if (user.UserLevel == "Administrator")
                {
                    removedUsers.Add(user);
                }
            }

            // Removal happens in a second pass because changing the collection while enumerating
            // it in the first loop would throw.
            foreach (var user in removedUsers)
            {
                AutoLoginUsers.Remove(user);
            }
        }


        /// <summary>
        /// Clears AutoLogin on every entry in both lists, then sets it on the Users entry with the
        /// selected Id and on the selected object, so only one user is marked. Only Users is saved,
        /// and it is saved even when nothing is selected.
        /// </summary>
        internal void ApplySelectedUserAsAutoLoginUser()
        {
            if (SelectedUser != null)
            {

                foreach (var user in AutoLoginUsers)
                {
                    user.AutoLogin = false;
                }

                foreach (var user in Users)
                {
                    user.AutoLogin = false;

                    if (user.Id == SelectedUser.Id)
                    {
                        user.AutoLogin = true;
                    }
                }

                SelectedUser.AutoLogin = true;
            }

            var userAccessConfiguration = new UserAccessConfiguration
            {
                User = Users
            };
            userAccessConfiguration.SaveToFile(_solutionUAMConfigPath);
        }

        /// <summary>
        /// Clears the flag on the selected object and on the Users entry with the same Id, then
        /// saves Users. Other users' flags are left unchanged.
        /// </summary>
        internal void RemoveSelectedUserAsAutoLoginUser()
        {
            if (SelectedUser != null)
            {
                SelectedUser.AutoLogin = false;

                foreach (var user in Users)
                {
                    if (user.Id == SelectedUser.Id)
                    {
                        user.AutoLogin = false;
                    }
                }
            }

            var userAccessConfiguration = new UserAccessConfiguration
            {
                User = Users
            };
            userAccessConfiguration.SaveToFile(_solutionUAMConfigPath);
        }

        /// <summary>
        /// Lazily walks the visual tree depth-first and yields every descendant of type T: each
        /// child before that child's own descendants, in child order. A null root yields nothing.
        /// </summary>
        internal IEnumerable<T> FindVisualChildren<T>(DependencyObject depObj) where T : DependencyObject
        {
            if (depObj != null)
            {
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(depObj); i++)
                {
                    DependencyObject child = VisualTreeHelper.GetChild(depObj, i);
                    if (child != null && child is T)
                    {
                        yield return (T)child;
                    }

                    foreach (T childOfChild in FindVisualChildren<T>(child))
                    {
                        yield return childOfChild;
                    }
                }
            }
        }

        #endregion
    }
}
