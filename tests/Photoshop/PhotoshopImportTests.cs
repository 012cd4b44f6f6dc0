/*
 * Composes the Photoshop import controller, reader, widget tree builder, asset registry, asset
 * list and menu parts in a MEF container. The dispatcher and window manager are added by hand, and
 * import and image generation run on a layered file that the constructor writes into the project's
 * Resources/Screens folder. Tests read results back through widget properties, the first pixel row
 * of each generated PNG, the single log file and the single recorded dialog. Failed reads must
 * leave no image folder, or keep the earlier one. The last test reaches the same commands through
 * a workbench's asset list, where the published selection decides the import target.
 */
using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using Jaldanex.Guide.Studio.Model.Asset;
using Jaldanex.Guide.Studio.Model.Elements.Templates;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Studio.Photoshop;
using Jaldanex.Guide.Studio.Photoshop.ViewModels;
using Jaldanex.Guide.Studio.Workbench;
using Jaldanex.Guide.Studio.Workbench.Selection;
using Jaldanex.Guide.Studio.Workbench.ViewModels;
using Jaldanex.Guide.Tests.Support;
using Jaldanex.Guide.Ui.Mvvm;
using Jaldanex.Guide.Ui.ViewModels;
using Jaldanex.Guide.Utilities;
using Xunit;

namespace Jaldanex.Guide.Tests.Photoshop
{
    /// <summary>
    /// The import, the image generation and the asset list, composed as the program composes them,
    /// on a project whose Resources/Screens/ui.psd the test writes.
    /// </summary>
    public class PhotoshopImportTests : IDisposable
    {
        private readonly ProjectFixture _project = new ProjectFixture();
        private readonly RecordingWindowManager _windows = new RecordingWindowManager();
        /// <summary>
        /// Owns every part it composes; Dispose releases it before the project fixture.
        /// </summary>
        private readonly CompositionContainer _container;
        private readonly IPsdImportController _controller;
        /// <summary>
        /// The absolute Resources/Screens folder of the project; generated images go to its "ui"
        /// subfolder, named after ui.psd without its extension.
        /// </summary>
        private readonly string _screens;

        public PhotoshopImportTests()
        {
            // DisableSilentRejection makes a part with an unmet import throw during composition
            // instead of being dropped, so a missing export surfaces in this constructor.
            _container = new CompositionContainer(new TypeCatalog(typeof(PsdImportController), typeof(PsdReader),
                typeof(WidgetTreeBuilder), typeof(FileService), typeof(PhotoshopAssetDescription), typeof(AssetRegistry),
                typeof(AssetComponentFactory), typeof(PsdAssetMenuProvider), typeof(MenuFactory)), CompositionOptions.DisableSilentRejection);
            // Neither the dispatcher nor the window manager is in the catalog, so both are added
            // before the first GetExportedValue, letting parts that import them compose.
            _container.ComposeExportedValue<IDispatcher>(new ImmediateDispatcher());
            _container.ComposeExportedValue<IWindowManager>(_windows);
            _controller = _container.GetExportedValue<IPsdImportController>();
            _screens = Path.Combine(_project.Context.GetResourceDirectory(), "Screens");
            Directory.CreateDirectory(_screens);
            // Writes the 8 x 6 layered file at the path that the Asset property names relative to
            // the project folder.
            TestPsd.Write(Path.Combine(_screens, "ui.psd"));
        }

        public void Dispose()
        {
            _container.Dispose();
            _project.Dispose();
        }

        /// <summary>
        /// The path is relative to the project folder, not the resource folder; each access makes a
        /// new Asset.
        /// </summary>
        private IAsset Asset => new Asset(Path.Combine("Resources", "Screens", "ui.psd"), PhotoshopAssetDescription.Psd);

        /// <summary>
        /// Single throws unless the logs folder holds exactly one file, so each read also checks
        /// that one log was written.
        /// </summary>
        private string Log => File.ReadAllText(Directory.GetFiles(_project.Context.GetLogsDirectory()).Single());

        /// <summary>
        /// Single likewise checks that exactly one dialog was shown; the message content sits two
        /// levels down, inside the dialog content.
        /// </summary>
        private MessageDialogContentViewModel Dialog => (MessageDialogContentViewModel) ((DialogContentViewModel) _windows.Dialogs.Single().Dialog.Content).Content;

        /// <summary>
        /// Casts to the concrete Widget to reach FindProperty and reads the value as an int.
        /// </summary>
        private static int Int(IWidget widget, string property) => ((Widget) widget).FindProperty(property).Value.Get<int>();

        private static string Image(IWidget widget) => ((Widget) widget).FindProperty(WidgetTreeBuilder.ImageProperty).Value.Get<string>();

        /// <summary>
        /// The filter byte and RGBA pixels of the first row, from the IDAT chunk that follows IHDR.
        /// </summary>
        private byte[] FirstPngRow(string file, int width)
        {
            var png = File.ReadAllBytes(Path.Combine(_screens, "ui", file));
            // Offset 37 is the type of the second chunk: 8 signature bytes, IHDR's 25 bytes
            // (length 4, type 4, data 13, CRC 4), then the next chunk's 4-byte length. This
            // asserts that IDAT directly follows IHDR.
            Assert.Equal("IDAT", Encoding.ASCII.GetString(png, 37, 4));
            // The stream starts at the IDAT data, offset 41, and runs to the file end; only one
            // row's worth of bytes is read from it.
            using var zlib = new ZLibStream(new MemoryStream(png, 41, png.Length - 41), CompressionMode.Decompress);
            // One filter byte plus four bytes per pixel: for width 3 that is 13 bytes.
            var row = new byte[1 + width * 4];
            // Throws if the data decompress to fewer bytes than one row.
            zlib.ReadExactly(row);
            return row;
        }

        [Fact]
        public void ImportBuildsTheWidgetTreeWritesTheImagesAndShowsTheSuccessDialog()
        {
            // Imports at (10, 20); the returned root is not attached anywhere, as its null Parent
            // shows below.
            var root = _controller.Import(_project.Context, Asset, 10, 20);

            // The root sits at the requested position and takes the canvas size, 8 x 6.
            Assert.Equal(new[] { 10, 20, 8, 6 }, new[] { Int(root, "x"), Int(root, "y"), Int(root, "width"), Int(root, "height") });
            // Children follow the file's layer order, bottom layer first: Blue, then the group.
            Assert.Equal(new[] { "Blue", "Group" }, root.Widgets.Select(w => w.Name));
            var blue = root.Widgets[0];
            // Blue's record bounds (top 0, left 4, bottom 2, right 7) give x 4, y 0, width 7 - 4 =
            // 3 and height 2.
            Assert.Equal(new[] { 4, 0, 3, 2 }, new[] { Int(blue, "x"), Int(blue, "y"), Int(blue, "width"), Int(blue, "height") });
            // Inside the resource folder the image path is relative to it.
            Assert.Equal(Path.Combine("Screens", "ui", "Blue.png"), Image(blue));
            var red = root.Widgets[1].Widgets.Single();
            // The group record has empty bounds, yet the group sits at (1, 1), Red's canvas
            // position; Red is then placed at (0, 0) relative to the group.
            Assert.Equal(new[] { 1, 1 }, new[] { Int(root.Widgets[1], "x"), Int(root.Widgets[1], "y") });
            Assert.Equal(new[] { "Red", "0", "0", "2", "2" }, new[] { red.Name, Int(red, "x").ToString(), Int(red, "y").ToString(), Int(red, "width").ToString(), Int(red, "height").ToString() });
            Assert.Equal(Path.Combine("Screens", "ui", "Red.png"), Image(red));
            Assert.Null(root.Parent);

            // Blue's channels 0, 1, 2 and -1 hold 10, 20, 255 and 128, so after filter byte 0 each
            // pixel reads R 10, G 20, B 255, A 128.
            Assert.Equal(new byte[] { 0, 10, 20, 255, 128, 10, 20, 255, 128, 10, 20, 255, 128 }, FirstPngRow("Blue.png", 3));
            // Red has no alpha channel, so its pixels come out opaque: 255, 0, 0, 255.
            Assert.Equal(new byte[] { 0, 255, 0, 0, 255, 255, 0, 0, 255 }, FirstPngRow("Red.png", 2));
            // Formats the message with "*" as its first argument and splits on it, giving the text
            // before and after that argument, so a log line matches whatever the import wrote
            // there.
            var moved = string.Format(Resources.Import_Moved_Resources, "*", Path.Combine(_screens, "ui")).Split('*');
            Assert.Contains(Log.Split(Environment.NewLine), line => line.StartsWith(moved[0]) && line.EndsWith(moved[1]));
            Assert.Contains(Resources.Import_Success, Log);
            Assert.Equal(MessageType.Information, Dialog.Type);
            // No folder besides Logs and Resources appears in the project folder.
            Assert.Equal(new[] { "Logs", "Resources" }, Directory.GetDirectories(_project.Folder).Select(Path.GetFileName).OrderBy(d => d));
        }

        [Fact]
        public void AnAssetOutsideTheResourceFolderRefersToItsImagesByFullPath()
        {
            // Moves the file under the project folder but outside Resources.
            var artwork = Path.Combine(_project.Folder, "Artwork", "Screens");
            Directory.CreateDirectory(artwork);
            File.Move(Path.Combine(_screens, "ui.psd"), Path.Combine(artwork, "ui.psd"));

            var root = _controller.Import(_project.Context, new Asset(Path.Combine("Artwork", "Screens", "ui.psd"), PhotoshopAssetDescription.Psd), 0, 0);

            // Outside the resource folder the image path is absolute, still in a "ui" folder
            // beside the file.
            Assert.Equal(Path.Combine(artwork, "ui", "Blue.png"), Image(root.Widgets[0]));
        }

        [Fact]
        public void GenerateImagesReplacesTheEarlierImageFolder()
        {
            // An older image folder holding a file that no layer produces.
            Directory.CreateDirectory(Path.Combine(_screens, "ui"));
            File.WriteAllText(Path.Combine(_screens, "ui", "Old.png"), "old");

            Assert.True(_controller.GenerateImages(_project.Context, Asset));

            // Old.png is gone; only pixel layers give images, and the group and its divider give
            // none.
            Assert.Equal(new[] { "Blue.png", "Red.png" }, Directory.GetFiles(Path.Combine(_screens, "ui")).Select(Path.GetFileName).OrderBy(f => f));
            Assert.Equal(string.Format(Resources.Dialog_Generate_Success_Content, "ui.psd", Path.Combine(_screens, "ui"), Directory.GetFiles(_project.Context.GetLogsDirectory()).Single()), Dialog.Description);
        }

        [Theory]
        [InlineData(false, "signature 8BPS missing")]
        [InlineData(true, "  Version 2 is not supported")]
        public void AFileThatCannotBeReadIsLoggedAndGivesNoWidget(bool unsupportedHeader, string logged)
        {
            var bytes = File.ReadAllBytes(Path.Combine(_screens, "ui.psd"));
            if (unsupportedHeader)
            {
                // Offset 5 is the low byte of the big-endian version and offset 23 the low byte of
                // the bit depth, so the header claims version 2 and 16 bits; the expected message
                // is the version one.
                bytes[5] = 2;
                bytes[23] = 16;
            }
            // Without the flag, the whole file becomes plain text and the signature check fails.
            File.WriteAllBytes(Path.Combine(_screens, "ui.psd"), unsupportedHeader ? bytes : Encoding.ASCII.GetBytes("plain text, not an image"));

            Assert.Null(_controller.Import(_project.Context, Asset, 0, 0));

            Assert.Contains(logged, Log);
            Assert.Contains(Resources.Import_Fail, Log);
            Assert.Equal(MessageType.Error, Dialog.Type);
            // A failed read creates no image folder.
            Assert.False(Directory.Exists(Path.Combine(_screens, "ui")));
        }

        [Fact]
        public void AFileWithoutLayersFailsAndKeepsTheEarlierImages()
        {
            var bytes = File.ReadAllBytes(Path.Combine(_screens, "ui.psd"));
            // Offset 34 holds the layer-and-mask section length, after the 26-byte header and the
            // two empty section lengths; zeroing it leaves the reader with no layers.
            Array.Clear(bytes, 34, 4);
            File.WriteAllBytes(Path.Combine(_screens, "ui.psd"), bytes);
            Directory.CreateDirectory(Path.Combine(_screens, "ui"));
            File.WriteAllText(Path.Combine(_screens, "ui", "Old.png"), "old");

            Assert.False(_controller.GenerateImages(_project.Context, Asset));

            Assert.Contains("no layers", Log);
            Assert.Equal(MessageType.Error, Dialog.Type);
            Assert.True(File.Exists(Path.Combine(_screens, "ui", "Old.png")));
        }

        [Fact]
        public void TheAssetListOffersThePsdCommandsAndImportsIntoTheSelectedView()
        {
            // A file of no known type, which the asset list skips, as Single below shows.
            File.WriteAllText(Path.Combine(_screens, "notes.txt"), "not an asset");
            var view = new View { Name = "Main" };
            _project.Module.Views.Add(view);
            var template = new WidgetTemplate { Name = "Tile", Root = new Widget() };
            _project.Module.Templates.Add(template);
            // The workbench gets the container's dockable part factories and no search launcher.
            var workbench = new WorkbenchViewModel(_project.Context, _container.GetExportedValues<IDockablePartFactory>(), null);
            var part = (AssetComponentViewModel) workbench.OpenPart("studio_asset_component");

            var asset = part.Assets.Single();
            Assert.Equal(new[] { "ui.psd", Resources.AssetDescription_Type_PSD, "Icon.PS-S" }, new[] { asset.Name, asset.TypeName, asset.Icon });
            // The first command, import, is disabled while there is no target.
            Assert.False(asset.MenuItems.First().Command.CanExecute(null));

            workbench.PublishSelection(DefaultSelectionSources.Navigation, ModelSelection.FromParts(template.Root));
            Assert.Same(template.Root, part.Target);
            // A template without a root clears the target.
            workbench.PublishSelection(DefaultSelectionSources.Navigation, ModelSelection.FromParts(new WidgetTemplate { Name = "Empty" }));
            Assert.Null(part.Target);
            // An empty selection after the view leaves the view as the target.
            workbench.PublishSelection(DefaultSelectionSources.Navigation, ModelSelection.FromParts(view));
            workbench.PublishSelection(DefaultSelectionSources.Navigation, ModelSelection.Empty);
            Assert.Same(view, part.Target);

            var version = _project.Context.DatabaseView.CheckedOutVersion;
            asset.MenuItems.First().Command.Execute(null);
            // The import adds one widget to the view, named after the file without its extension,
            // and changes the checked-out database version.
            Assert.Equal("ui", view.Widgets.Single().Name);
            Assert.NotEqual(version, _project.Context.DatabaseView.CheckedOutVersion);

            // The last command generates images and shows a second dialog after the import's.
            asset.MenuItems.Last().Command.Execute(null);
            Assert.Equal(2, _windows.Dialogs.Count);
            workbench.Dispose();
        }
    }
}
