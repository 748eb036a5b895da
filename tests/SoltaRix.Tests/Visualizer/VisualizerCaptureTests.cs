/*
 * Tests three helpers. CreateOutputFile builds a snapshot's path from a ServiceModel's folder,
 * prefix, name format and output format, stores it in DstPath and returns its folder-list entry.
 * SwitchCaptureType publishes a mode change through the shared EventAggregator. PathHelper.Valid
 * checks a prefix.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using LanleVel.MVVM.Framework;
using SoltaRix.Enums;
using SoltaRix.Enums.VP;
using SoltaRix.EventHandlers.Folder;
using SoltaRix.EventHandlers.VisualizerPanel;
using SoltaRix.Helpers;
using SoltaRix.Models.Services;
using SoltaRix.Services;
using SoltaRix.Services.Windows.SubWindows.TakingPictures;
using SoltaRix.ViewModels.Services.NavigationBar;
using Xunit;

namespace SoltaRix.Tests.Visualizer
{
    /// <summary>
    /// The rules of the visualizer's capture bar that stay off WPF: the file a snapshot is saved
    /// as, its folder-list entry, and the capture-mode switch.
    /// </summary>
    public class VisualizerCaptureTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so every test gets its own folder name under
        /// the temp path.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "SoltaRixVisualizerTests", Guid.NewGuid().ToString("N"));

        public VisualizerCaptureTests()
        {
            // Registered in the constructor so the mapping is in place before each test runs.
            IocContainer.Register<IFileExtension, FileExtension>();
        }

        private ServiceModel Snapshot(string prefix, NameFormatEnum nameFormat, OutputFormatEnum outputFormat)
        {
            return new ServiceModel
            {
                CurrentNavigationFolderPath = folder,
                OutputInfo = new ServiceOutputImageModel { Prefix = prefix, NameFormat = nameFormat, OutputFormat = outputFormat }
            };
        }

        [Fact]
        public void NumberedSnapshotIsThePrefixAndFirstNumberInTheFolderWithTheFormatsExtension()
        {
            ServiceModel service = Snapshot("IMG_", NameFormatEnum.Number, OutputFormatEnum.PNG);
            VisualizerNavigationViewModelService.CreateOutputFile(service, true);
            // Number naming appends a four-digit counter starting at 0001, and a backslash joins
            // the name to the folder, so the prefix IMG_ with PNG output gives IMG_0001.png.
            Assert.Equal(folder + "\\IMG_0001.png", service.DstPath);
        }

        [Fact]
        public void DateTimeSnapshotIsNamedByTheSecondItWasTaken()
        {
            ServiceModel service = Snapshot("IMG_", NameFormatEnum.DateTime, OutputFormatEnum.JPG);
            VisualizerNavigationViewModelService.CreateOutputFile(service, true);
            // The name is checked only by its pattern of eight digits, an underscore and six
            // digits, because the exact time depends on when the test runs.
            Assert.Matches(new Regex(@"\\IMG_\d{8}_\d{6}\.jpg$"), service.DstPath);
        }

        [Fact]
        public void SnapshotIsListedAsAPictureInProcessAtItsFile()
        {
            ServiceModel service = Snapshot("IMG_", NameFormatEnum.Number, OutputFormatEnum.JPG);
            FolderAddItemEventArg entry = VisualizerNavigationViewModelService.CreateOutputFile(service, true);
            Assert.Equal(service.DstPath, entry.ItemPath);
            Assert.True(entry.IsImage);
            Assert.True(entry.IsProcess);
            Assert.False(string.IsNullOrEmpty(entry.ItemKey));
        }

        [Fact]
        public void PrefixWithAReservedCharacterOrOverThirtyCharactersIsRefused()
        {
            // UpdateServiceModel shows the invalid-name warning and takes nothing when this fails.
            Assert.True(PathHelper.Valid("IMG_", 30));
            // The colon is refused as a reserved character, and 31 characters exceed the limit of
            // 30 given as the second argument.
            Assert.False(PathHelper.Valid("IMG:", 30));
            Assert.False(PathHelper.Valid(new string('a', 31), 30));
        }

        [Fact]
        public void ChoosingAnotherModePublishesIt()
        {
            CaptureType? published = null;
            Action<object, CaptureTypeChangedEventArg> handler = (s, e) => published = e.CaptureType;
            // The aggregator is a process-wide singleton, so the handler is removed in finally to
            // keep it from outliving the test even when the assertion throws.
            EventAggregator<CaptureTypeChangedEventArg>.Instance.Event += handler;
            try
            {
                Assert.True(VisualizerNavigationViewModelService.SwitchCaptureType(this, CaptureType.Normal, CaptureType.StopMotion));
            }
            finally
            {
                EventAggregator<CaptureTypeChangedEventArg>.Instance.Event -= handler;
            }
            // Checked after unsubscribing, which works because the handler already ran during the
            // call itself.
            Assert.Equal(CaptureType.StopMotion, published);
        }

        [Fact]
        public void ChoosingTheModeInUsePublishesNothing()
        {
            bool isPublished = false;
            Action<object, CaptureTypeChangedEventArg> handler = (s, e) => isPublished = true;
            EventAggregator<CaptureTypeChangedEventArg>.Instance.Event += handler;
            try
            {
                // Old and new mode are the same, so the method returns false and raises nothing.
                Assert.False(VisualizerNavigationViewModelService.SwitchCaptureType(this, CaptureType.StopMotion, CaptureType.StopMotion));
            }
            finally
            {
                EventAggregator<CaptureTypeChangedEventArg>.Instance.Event -= handler;
            }
            Assert.False(isPublished);
        }
    }
}
