/*
 * Tests UserAccessViewModel's add, update, delete and auto-login work on the user file of a copied
 * example solution. The constructor saves the shared RunTimeViewModel's signed-in name and level,
 * and Dispose restores them, because the tests change them. SignIn writes the user file from the
 * template plus three users, two PlantEngineers and one Operator, then opens the screen as the
 * given user. StoredUser reads the file again, so the asserts check what was saved rather than the
 * in-memory list.
 */
using System;
using System.IO;
using System.Linq;
using DalneTec.SST.Common;
using DalneTec.SST.Common.Settings;
using DalneTec.SST.PresentationLayer;
using DalneTec.SST.PresentationLayer.Resources;
using Xunit;

namespace DalneTec.SST.Tests
{
    /// <summary>
    /// The user management screen's work on the solution's user file, in the example solution.
    /// </summary>
    [Collection("Solution")]
    public class UserAccessViewModelTests : IDisposable
    {
        /// <summary>
        /// The photo value NewUserPhoto is reset to after a successful add; the extra users in
        /// SignIn carry it as well.
        /// </summary>
        private const string DefaultPhoto = "/DalneTec.SST.PresentationLayer.SolutionRunTime;component/Images/LoginAsUser.png";
        /// <summary>
        /// The solution's user file, absent from the fresh copy until Initialize or SignIn writes
        /// it.
        /// </summary>
        private static readonly string UsersFile = Path.Combine("C:\\SoftwareSolutionToolkit", "Demo", "SystemConfiguration", "UserAcessConfiguration.xml");
        private readonly RunTimeViewModel _runTime = RunTimeViewModel.GetInstance();
        private readonly string _userName;
        private readonly string _userLevel;

        public UserAccessViewModelTests()
        {
            // Captured before any test changes them, so Dispose can hand the singleton back
            // unchanged.
            _userName = _runTime.UserName;
            _userLevel = _runTime.UserLevel;
            CommonDocumentTests.CopyExampleSolution();
            SolutionConfig.SolutionPath = Path.Combine("C:\\SoftwareSolutionToolkit", "Demo", "Demo.cfg");
            SolutionConfig.LoadSolutionConfiguration();
        }

        public void Dispose()
        {
            _runTime.UserName = _userName;
            _runTime.UserLevel = _userLevel;
            CommonDocumentTests.DeleteExampleSolution();
        }

        /// <summary>
        /// Writes the solution's user file with the template's users and three more, then opens
        /// the screen for the signed-in user.
        /// </summary>
        private UserAccessViewModel SignIn(string name, string level)
        {
            // Starts from the template in the XML folder, which holds SST Guest and Administrator,
            // and saves to the SystemConfiguration path the screen uses.
            UserAccessConfiguration configuration = UserAccessConfiguration.LoadFromFile(Path.Combine("C:\\SoftwareSolutionToolkit", "Demo", "XML", "UserAcessConfiguration.xml"));
            configuration.User.Add(new UserType { Id = "3", Name = "Sam", UserLevel = "PlantEngineer", Password = "sam", Photo = DefaultPhoto });
            configuration.User.Add(new UserType { Id = "4", Name = "Pat", UserLevel = "PlantEngineer", Password = "pat", Photo = DefaultPhoto });
            configuration.User.Add(new UserType { Id = "5", Name = "Jane", UserLevel = "Operator", Password = "jane", Photo = DefaultPhoto });
            configuration.SaveToFile(UsersFile);
            // The signed-in name and level are set before Initialize, which takes them from the
            // runtime.
            _runTime.UserName = name;
            _runTime.UserLevel = level;
            UserAccessViewModel viewModel = new UserAccessViewModel();
            viewModel.Initialize(_runTime);
            return viewModel;
        }

        private static UserType StoredUser(string name)
        {
            // Returns null when the name is absent, which the add and delete asserts rely on.
            return UserAccessConfiguration.LoadFromFile(UsersFile).User.SingleOrDefault(u => u.Name == name);
        }

        [Fact]
        public void InitializeCopiesTheUserTemplateWhenTheSolutionHasNone()
        {
            _runTime.UserLevel = "Administrator";
            // The fresh copy has no user file, so Initialize must create it from the template.
            Assert.False(File.Exists(UsersFile));

            UserAccessViewModel viewModel = new UserAccessViewModel();
            viewModel.Initialize(_runTime);

            Assert.True(File.Exists(UsersFile));
            Assert.Equal(new[] { "SST Guest", "Administrator" }, viewModel.Users.Select(u => u.Name));
            // After loading, the first user is selected.
            Assert.Same(viewModel.Users[0], viewModel.SelectedUser);
            Assert.Equal("Administrator", viewModel.CurrentUserLevel);
        }

        [Fact]
        public void AddNewUserRefusesBadInputInOrderAndStoresAGoodUser()
        {
            UserAccessViewModel viewModel = SignIn("Administrator", "Administrator");
            // Each refusal returns false, raises the error flag and shows the given message; the
            // steps below fill one field at a time, so the messages trace the order of the checks.
            Action<string> refused = message =>
            {
                Assert.False(viewModel.AddNewUser());
                Assert.True(viewModel.IsNewUserError);
                Assert.Equal(message, viewModel.NewUserErrorString);
            };

            refused(SolutionRunTimeStrings.EnterUserName);
            viewModel.NewUserName = "LAND";
            refused(SolutionRunTimeStrings.LANDUserNameNotAllowed);
            // jANE fails first on the missing password, so that check comes before the
            // duplicate-name check.
            viewModel.NewUserName = "jANE";
            refused(SolutionRunTimeStrings.EnterPassword);
            viewModel.NewUserPassword = "secret";
            // jANE clashes with the stored Jane even though the case differs.
            refused(SolutionRunTimeStrings.UserAlreadyExist);
            viewModel.NewUserName = "Ann";
            // The confirmation differs only in case and is still refused.
            viewModel.NewUserConfirmPassword = "Secret";
            refused(SolutionRunTimeStrings.WrongPassword);
            // None of the refused attempts wrote Ann to the file.
            Assert.Null(StoredUser("Ann"));

            string photo = Path.GetTempFileName();
            try
            {
                viewModel.NewUserConfirmPassword = "secret";
                viewModel.NewUserUserLevel = "Supervisor";
                // The chosen photo is a temp file; its stored copy is expected in the Users folder
                // under the user's name with the file's extension, giving Ann.tmp.
                viewModel.NewUserPhoto = photo;
                Assert.True(viewModel.AddNewUser());

                string storedPhoto = Path.Combine("C:\\SoftwareSolutionToolkit", "Demo", "Users", "Ann.tmp");
                UserType ann = StoredUser("Ann");
                Assert.Equal("Supervisor", ann.UserLevel);
                Assert.Equal("secret", ann.Password);
                Assert.Equal(storedPhoto, ann.Photo);
                Assert.True(File.Exists(storedPhoto));
                // A successful add clears the error, empties the name and resets the photo.
                Assert.False(viewModel.IsNewUserError);
                Assert.Equal("", viewModel.NewUserName);
                Assert.Equal(DefaultPhoto, viewModel.NewUserPhoto);
            }
            finally
            {
                File.Delete(photo);
            }
        }

        [Fact]
        public void UpdateExistingUserKeepsTheLevelAndNameRulesAndStoresANewPassword()
        {
            // Sam, a PlantEngineer, edits Jane, an Operator ranked below him.
            UserAccessViewModel viewModel = SignIn("Sam", "PlantEngineer");
            UserType jane = viewModel.Users.Single(u => u.Name == "Jane");
            // Each refused update returns false and flags LoginError on the edited user.
            Action<UserType> refused = user =>
            {
                viewModel.SelectedUser = user;
                viewModel.UpdateUserOldPassword = user.Password;
                viewModel.UpdateUserNewPassword = viewModel.UpdateUserNewConfirmPassword = "new";
                Assert.False(viewModel.UpdateExistingUser());
                Assert.True(user.LoginError);
            };

            // A reserved name, and an existing name written in a different case, are both refused,
            // and the name reverts to Jane.
            jane.Name = "SST Guest";
            refused(jane);
            jane.Name = "sam";
            refused(jane);
            Assert.Equal("Jane", jane.Name);
            // Raising Jane to the editor's own level is refused.
            jane.UserLevel = "PlantEngineer";
            refused(jane);
            jane.UserLevel = "Supervisor";
            viewModel.SelectedUser = jane;
            // Supervisor is an allowed level, but a wrong old password refuses the update, and the
            // file keeps Operator.
            viewModel.UpdateUserOldPassword = "wrong";
            viewModel.UpdateUserNewPassword = viewModel.UpdateUserNewConfirmPassword = "new";
            Assert.False(viewModel.UpdateExistingUser());
            Assert.Equal("Operator", StoredUser("Jane").UserLevel);
            // A refused edit is taken back, so a later save does not store it.
            Assert.Equal("Operator", jane.UserLevel);
            // This call writes the file again, and Jane stays Operator there because the refused
            // edit was undone in memory.
            viewModel.RemoveSelectedUserAsAutoLoginUser();
            Assert.Equal("Operator", StoredUser("Jane").UserLevel);

            // With the right old password, the new level and password are stored and the error
            // flag is cleared.
            jane.UserLevel = "Supervisor";
            viewModel.UpdateUserOldPassword = "jane";
            Assert.True(viewModel.UpdateExistingUser());
            Assert.Equal("Supervisor", StoredUser("Jane").UserLevel);
            Assert.Equal("new", StoredUser("Jane").Password);
            Assert.False(jane.LoginError);

            // The signed-in user may keep his own level; renaming himself renames the signed-in user.
            UserType sam = viewModel.Users.Single(u => u.Name == "Sam");
            viewModel.SelectedUser = sam;
            sam.Name = "Samuel";
            viewModel.UpdateUserOldPassword = "sam";
            viewModel.UpdateUserNewPassword = viewModel.UpdateUserNewConfirmPassword = "sam2";
            Assert.True(viewModel.UpdateExistingUser());
            // The runtime's signed-in name follows Sam's rename.
            Assert.Equal("Samuel", _runTime.UserName);
            Assert.Equal("sam2", StoredUser("Samuel").Password);
        }

        [Fact]
        public void DeleteSelectedUserRefusesTheSignedInUserAndEqualOrHigherLevels()
        {
            UserAccessViewModel viewModel = SignIn("Sam", "PlantEngineer");
            // Refused in turn: the guest account, Sam himself, and Pat at Sam's own level.
            foreach (string name in new[] { "SST Guest", "Sam", "Pat" })
            {
                viewModel.SelectedUser = viewModel.Users.Single(u => u.Name == name);
                Assert.False(viewModel.DeleteSelectedUser());
                Assert.True(viewModel.SelectedUser.LoginError);
            }
            Assert.NotNull(StoredUser("Jane"));

            viewModel.SelectedUser = viewModel.Users.Single(u => u.Name == "Jane");
            // Jane, below Sam, can be deleted; the file keeps the other four users.
            Assert.True(viewModel.DeleteSelectedUser());

            Assert.Null(StoredUser("Jane"));
            Assert.DoesNotContain(viewModel.Users, u => u.Name == "Jane");
            Assert.Equal(4, UserAccessConfiguration.LoadFromFile(UsersFile).User.Count);
        }

        [Fact]
        public void AutoLoginListLeavesOutAdministratorsAndTheChoiceIsStored()
        {
            UserAccessViewModel viewModel = SignIn("Administrator", "Administrator");

            viewModel.UpdateAutoLoginUsers();
            // Administrator is left out, and the other users keep their file order.
            Assert.Equal(new[] { "SST Guest", "Sam", "Pat", "Jane" }, viewModel.AutoLoginUsers.Select(u => u.Name));

            viewModel.SelectedUser = viewModel.AutoLoginUsers.Single(u => u.Name == "Jane");
            // Applying Pat after Jane leaves only Pat flagged, in the file and in the list, so
            // there is a single auto-login user.
            viewModel.ApplySelectedUserAsAutoLoginUser();
            viewModel.SelectedUser = viewModel.AutoLoginUsers.Single(u => u.Name == "Pat");
            viewModel.ApplySelectedUserAsAutoLoginUser();
            Assert.Equal(new[] { "Pat" }, UserAccessConfiguration.LoadFromFile(UsersFile).User.Where(u => u.AutoLogin).Select(u => u.Name));
            Assert.Equal(new[] { "Pat" }, viewModel.AutoLoginUsers.Where(u => u.AutoLogin).Select(u => u.Name));

            // SelectedUser is still Pat, so removing it clears the only flag.
            viewModel.RemoveSelectedUserAsAutoLoginUser();
            Assert.DoesNotContain(UserAccessConfiguration.LoadFromFile(UsersFile).User, u => u.AutoLogin);
        }
    }
}
