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
    /// The licence window's checks and the trial bookkeeping of the runtime. The licence library
    /// stand-in refuses every key, so no licence is ever accepted here.
    /// </summary>
    [Collection("Solution")]
    public class LicenseTests
    {
        [Fact]
        public void LicenceInformationIsCheckedFieldByFieldAndNoKeyMakesTheLicenceValid()
        {
            CommonDocumentTests.CopyExampleSolution();
            RunTimeViewModel runTime = RunTimeViewModel.GetInstance();
            // The view model is a singleton, so the user name is restored in finally.
            string licensedUserName = runTime.LicensedUserName;
            try
            {
                SolutionConfig.SolutionPath = Path.Combine("C:\\SoftwareSolutionToolkit", "Demo", "Demo.cfg");
                SolutionConfig.LoadSolutionConfiguration();
                LicenseViewModel viewModel = new LicenseViewModel();
                LicenseConfiguration config = viewModel.LicenseConfig;
                // The real machine code is kept so it can be put back after the wrong one.
                int machineCode = config.MachineCode;
                Action<string> refused = message =>
                {
                    viewModel.ValidateLicenseCode();
                    Assert.True(viewModel.ErrorStatus);
                    Assert.Equal(message, viewModel.ErrorString);
                    Assert.True(viewModel.LicenseErrorStatus);
                };

                // All three fields start wrong, and each check reports only the first failure.
                // Fixing the fields one at a time moves the error from description to version,
                // then to machine code, then to activation code.
                config.ProductDescription = "";
                config.ProductVersion = "";
                config.MachineCode = machineCode + 1;
                refused(SolutionRunTimeStrings.InvalidProductDescription);
                config.ProductDescription = "Demo";
                refused(SolutionRunTimeStrings.InvalidProductVersion);
                config.ProductVersion = "1.0.0.0";
                refused(SolutionRunTimeStrings.InvalidMachineCode);
                config.MachineCode = machineCode;
                // With the three fields right, the still-empty activation code is refused next.
                refused(SolutionRunTimeStrings.InvalidActivationCode);

                // A well-formed activation code is refused by the licence library,
                config.ActivationCode = "ABCDE FGHIJ KLMNO PQRST UVW";
                viewModel.ValidateActivationCode();
                Assert.True(viewModel.ActivationErrorStatus);
                refused(SolutionRunTimeStrings.InvalidActivationCode);
                // ...so with any licence key the check stops there and the licence stays invalid.
                config.LicenseCode = "ABCDE-FGHIJ-KLMNO-PQRST-UVWXY";
                refused(SolutionRunTimeStrings.InvalidActivationCode);
                Assert.False(runTime.IsLicenseValid);
            }
            finally
            {
                runTime.LicensedUserName = licensedUserName;
                CommonDocumentTests.DeleteExampleSolution();
            }
        }

        [Fact]
        public void TrialCountsAFirstUseAndEndsAfterTheAllowedHours()
        {
            // The trial file as the runtime builds its path.
            string appDataPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\Windows\";
            string trialFile = appDataPath + "appdata.xml";
            // The machine's own trial file and folder are recorded so that finally can put them
            // back as they were.
            bool folderExisted = Directory.Exists(appDataPath);
            string previous = File.Exists(trialFile) ? File.ReadAllText(trialFile) : null;
            RunTimeViewModel runTime = RunTimeViewModel.GetInstance();
            string solutionName = runTime.SolutionName;
            bool trialExpired = runTime.IsTrialExpired;
            ApplicationUsageConfiguration usage = runTime.ApplicationUsageConfig;
            // Removed so the first-run check finds no entry.
            File.Delete(trialFile);
            try
            {
                runTime.SolutionName = "Demo";
                // A fresh configuration makes the check read the file rather than memory.
                runTime.ApplicationUsageConfig = new ApplicationUsageConfiguration();
                Assert.True(runTime.CheckIfRunForFirstTime());
                runTime.CreateFileEntryForFirstTime();

                // Replaced again so the checks below read the entry written just above.
                runTime.ApplicationUsageConfig = new ApplicationUsageConfiguration();
                Assert.False(runTime.CheckIfRunForFirstTime());
                SSTApplicationUsageDataType entry = runTime.ApplicationUsageConfig.ApplicationUsageData.Single();
                Assert.Equal("Demo", entry.ApplicationName);
                Assert.Equal(0, entry.NoOfHoursRun);
                // Five minutes of slack between writing the entry and checking it.
                Assert.True((DateTime.Now - entry.FirstUsageDate).TotalMinutes < 5);
                Assert.True(runTime.CheckIfLicenseForCurrentSolutionExists());
                Assert.False(runTime.CheckIfTrialExpired());
                Assert.False(runTime.CheckIfHoursRunExpired());

                // The hour after the 100th ends the trial, and the file keeps it ended.
                entry.NoOfHoursRun = 99;
                Assert.False(runTime.CheckIfHoursRunExpired());
                entry.NoOfHoursRun = 100;
                Assert.True(runTime.CheckIfHoursRunExpired());
                // Reset so the assertions below show that the expiry comes back from the file.
                runTime.IsTrialExpired = false;
                runTime.ApplicationUsageConfig = new ApplicationUsageConfiguration();
                Assert.False(runTime.CheckIfRunForFirstTime());
                Assert.True(runTime.CheckIfTrialExpired());
                Assert.True(runTime.IsTrialExpired);

                // A solution with no entry in the file has no trial licence.
                runTime.SolutionName = "Other";
                Assert.False(runTime.CheckIfLicenseForCurrentSolutionExists());
            }
            finally
            {
                runTime.SolutionName = solutionName;
                runTime.IsTrialExpired = trialExpired;
                runTime.ApplicationUsageConfig = usage;
                File.Delete(trialFile);
                if (previous != null)
                {
                    File.WriteAllText(trialFile, previous);
                }
                // The folder is removed only when the test created it.
                if (!folderExisted && Directory.Exists(appDataPath))
                {
                    Directory.Delete(appDataPath);
                }
            }
        }
    }
}
