using System.Runtime.Serialization;
using PsrClientLayer.Models;
using PsrWpfClient.ViewModel.Wizard.OldMobileSyncWizard;
using Xunit;
using Resource = AlleLio.Language.OldMobileSyncWizardViewResource;

namespace Security.Tests.PsrWpfClient
{
    public class MobileSyncServerSettingsPageTests
    {
        [Fact]
        public void FileOrFolderLabelFollowsTheSyncMode()
        {
            // The model's constructor reads the last sync settings from a server session, whose
            // handlers hold WPF types that Mono can't load; the mode flag needs none of that.
            var model = (OldMobileSyncModel)FormatterServices.GetUninitializedObject(typeof(OldMobileSyncModel));
            var page = new MobileSyncServerSettingsPageViewModel(model);

            model.SyncWithExistingFile = true;
            Assert.Equal(Resource.FileSyncFilePath, page.FileOrFolderLabel);

            model.SyncWithExistingFile = false;
            Assert.Equal(Resource.FileSyncFolderPath, page.FileOrFolderLabel);
        }
    }
}
