/*
 * Tests the view transition animation panel, the animation editor, the project element list and
 * the asset part together, each opened as a part of one workbench. The parts come from a MEF
 * catalog plus two composed values, over a project whose module holds a haptic dialog state
 * showing the "Screen" view with one button. Each test publishes a navigation selection or runs a
 * command, then checks the model (the dialog's animation configuration), the panel's items or the
 * workbench's selection and active part. The constructor must finish its steps in order: the
 * container and its extra values, then the model, then the workbench that asks the container for
 * every part factory.
 */
using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Jaldanex.Guide.Studio.Animation.Controller;
using Jaldanex.Guide.Studio.Animation.Model;
using Jaldanex.Guide.Studio.Animation.ViewModel;
using Jaldanex.Guide.Studio.Controller;
using Jaldanex.Guide.Studio.Editor.Property.Editor;
using Jaldanex.Guide.Studio.Model.Actions;
using Jaldanex.Guide.Studio.Model.Actions.Service;
using Jaldanex.Guide.Studio.Model.Actions.Widget;
using Jaldanex.Guide.Studio.Model.Asset;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.StateMachine;
using Jaldanex.Guide.Studio.Model.Elements.StateMachine.Specialized;
using Jaldanex.Guide.Studio.Model.Elements.TargetTypes;
using Jaldanex.Guide.Studio.Model.Elements.Templates;
using Jaldanex.Guide.Studio.Model.Elements.Value;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Studio.Model.StandardTypes.Property;
using Jaldanex.Guide.Studio.Mvvm;
using Jaldanex.Guide.Studio.Photoshop.ViewModels;
using Jaldanex.Guide.Studio.TypeSystem;
using Jaldanex.Guide.Studio.Workbench;
using Jaldanex.Guide.Studio.Workbench.Controller;
using Jaldanex.Guide.Studio.Workbench.Selection;
using Jaldanex.Guide.Studio.Workbench.ViewModels;
using Jaldanex.Guide.Tests.Support;
using Jaldanex.Guide.Ui.Mvvm;
using Jaldanex.Guide.Ui.ViewModels;
using Jaldanex.Guide.Utilities;
using Xunit;

namespace Jaldanex.Guide.Tests.Animation
{
    /// <summary>
    /// The VTA panel and the animation editor, composed as the start composes them, over a project with
    /// a haptic dialog (its widget is the animated source).
    /// </summary>
    public class AnimationTests : IDisposable
    {
        private readonly ProjectFixture _project = new ProjectFixture();
        private readonly CompositionContainer _container;
        private readonly WorkbenchViewModel _workbench;
        /// <summary>
        /// The animated source: selecting it or any widget inside it shows its lists, and its
        /// configuration is what the tests inspect.
        /// </summary>
        private readonly Widget _dialog = new View { Name = "Screen" };
        /// <summary>
        /// A child of the dialog; selecting it resolves to the dialog as source element, as the
        /// first test asserts.
        /// </summary>
        private readonly Widget _button = new Widget(BuiltInTypes.Button, "Button");

        public AnimationTests()
        {
            // The catalog names exactly the parts the workbench needs. With
            // DisableSilentRejection, a part whose imports cannot be met makes composition throw
            // instead of quietly dropping that part from the exports.
            _container = new CompositionContainer(new TypeCatalog(typeof(VtaComponentFactory), typeof(VtaListViewModelFactory),
                typeof(VtaContextMenuProvider), typeof(AnimationEditorFactory), typeof(VtaService), typeof(NavigationController),
                typeof(ChangeAnimationOverlayController), typeof(RenameController), typeof(ModelElementService),
                typeof(CopyPasteService), typeof(MenuFactory), typeof(ValueEditorProvider), typeof(ProjectElementsFactory),
                typeof(AssetComponentFactory), typeof(AssetRegistry)), CompositionOptions.DisableSilentRejection);
            // The dispatcher and window manager are not in the catalog, so they are added as
            // values; this must happen before the factories are requested, since factories such as
            // ProjectElementsFactory import IDispatcher.
            _container.ComposeExportedValue<IDispatcher>(new ImmediateDispatcher());
            _container.ComposeExportedValue<IWindowManager>(new RecordingWindowManager());
            // The button goes into the dialog and the dialog into a state named "Dialog", which
            // gives the project list the path "Dialog/Screen" used later.
            _dialog.Widgets.Add(_button);
            _project.Module.StateMachines.Add(new DialogState<Haptic> { Name = "Dialog", Dialog = _dialog });
            // Every exported part factory is handed to the workbench, which opens parts by their
            // factory ids.
            _workbench = new WorkbenchViewModel(_project.Context, _container.GetExportedValues<IDockablePartFactory>(), null);
        }

        /// <summary>
        /// Tears down in reverse of creation: the workbench and its parts first, then the container
        /// that made the factories, then the project they were bound to.
        /// </summary>
        public void Dispose()
        {
            _workbench.Dispose();
            _container.Dispose();
            _project.Dispose();
        }

        /// <summary>
        /// The panel is opened before the selection is published so that it receives it; the
        /// returned properties reflect the published part.
        /// </summary>
        private VtaPropertyViewModel OpenPanelOn(IModelPart part)
        {
            var panel = (VtaComponentViewModel)_workbench.OpenPart("studio_vta_component");
            _workbench.PublishSelection(DefaultSelectionSources.Navigation, ModelSelection.FromParts(part));
            return panel.VtaProperties;
        }

        /// <summary>
        /// For a dialog the lists come in the order entry (0), exit (1), change (2); under a
        /// dynamic state machine two more follow, with index 4 the popup off list.
        /// </summary>
        private static IVtaListViewModel List(VtaPropertyViewModel properties, int index)
        {
            return properties.AnimationLists.ElementAt(index).Animations;
        }

        /// <summary>
        /// Read anew on each use, so it sees animations that commands added after the test started.
        /// </summary>
        private IViewTransitionAnimationConfiguration Configuration =>
            _project.Module.ViewTransitionAnimationConfigurations.FindConfiguration(WidgetOrTemplate.FromWidget(_dialog));

        /// <summary>
        /// For steps the panel finishes later, such as paste and reordering; it fails if the
        /// condition is still false after ten seconds.
        /// </summary>
        private static void WaitFor(Func<bool> condition)
        {
            Assert.True(SpinWait.SpinUntil(condition, TimeSpan.FromSeconds(10)));
        }

        [Fact]
        public void SelectingAWidgetShowsTheListsOfItsSourcePopupListsOnlyUnderADynamicStateMachine()
        {
            // Selecting the button shows the lists of its source, the dialog, not of the button.
            var properties = OpenPanelOn(_button);
            Assert.Same(_dialog, properties.SourceElement);
            Assert.Equal(new[] { "Entry animations", "Exit animations", "Change animations" },
                properties.AnimationLists.Select(l => (string)l.Animations.Header));

            // A view shown by a dialog state inside a dynamic state machine is a popup source and
            // gets two extra lists, five in all.
            var popup = new Widget(BuiltInTypes.View, "Popup");
            _project.Module.StateMachines.Add(new DynamicStateMachine<Haptic> { States = { new DialogState<Haptic> { Dialog = popup } } });
            _workbench.PublishSelection(DefaultSelectionSources.Navigation, ModelSelection.FromParts(popup));
            // The VTA panel is still the active part, so it is the one that followed the new
            // selection.
            var popupProperties = ((VtaComponentViewModel)_workbench.ActivePart).VtaProperties;
            Assert.Equal(5, popupProperties.AnimationLists.Count());
            Assert.Equal("Popup off animations", List(popupProperties, 4).Header);

            // A template that is not in the module leaves the panel with no properties at all.
            _workbench.PublishSelection(DefaultSelectionSources.Navigation, ModelSelection.FromParts(new ViewTemplate { Name = "Empty" }));
            Assert.Null(((VtaComponentViewModel)_workbench.ActivePart).VtaProperties);
        }

        [Fact]
        public void PickingAHapticDialogInTheProjectPartShowsItsListsAndMakesItTheImportTarget()
        {
            // All three parts are open at once, so a single selection published by the project
            // list reaches both the VTA panel and the asset part.
            var panel = (VtaComponentViewModel)_workbench.OpenPart("studio_vta_component");
            var assets = (AssetComponentViewModel)_workbench.OpenPart("studio_asset_component");
            var project = (ProjectElementsViewModel)_workbench.OpenPart("studio_project_elements");

            // Setting SelectedElement makes the project list publish the element through its own
            // selection producer; no navigation selection is published here.
            project.SelectedElement = project.Elements.Single(e => e.Path == "Dialog/Screen");

            Assert.Same(_dialog, panel.VtaProperties.SourceElement);
            // Three lists, because this dialog is not under a dynamic state machine.
            Assert.Equal(3, panel.VtaProperties.AnimationLists.Count());
            Assert.Same(_dialog, assets.Target);
        }

        [Fact]
        public void AddingAnAnimationCreatesItSelectsItStartsRenamingAndOpensTheEditor()
        {
            var properties = OpenPanelOn(_button);
            var panel = _workbench.ActivePart;

            // Index 1 is the exit list, so the new animation is an ExitAnimation and is the
            // configuration's only animation.
            List(properties, 1).AddCommand.Execute(null);

            var exit = Assert.IsType<ExitAnimation>(Assert.Single(Configuration.Animations));
            Assert.Same(exit, properties.SelectedItem.ViewTransitionAnimation);
            Assert.Equal(RenameMode.StartRenameInCenter, properties.SelectedItem.RenameMode);
            Assert.True(List(properties, 1).IsExpanded);
            // Adding opens an animation editor on the new animation, yet the panel stays the
            // active part.
            Assert.Same(exit, _workbench.Parts.OfType<AnimationEditorViewModel>().Single().Animation);
            Assert.Same(panel, _workbench.ActivePart);
            // The workbench selection is the new animation itself.
            Assert.Equal(new IModelPart[] { exit }, _workbench.Selection);

            // The cast reaches the rename members of the typed item; committing writes the name to
            // the model element and ends renaming.
            var item = (ViewTransitionAnimationViewModel<IExitAnimation>)properties.SelectedItem;
            item.NewName = "FadeOut";
            item.CommitRenameCommand.Execute(null);
            Assert.Equal("FadeOut", exit.Name);
            Assert.Equal("FadeOut", item.Name);
            Assert.Equal(RenameMode.None, item.RenameMode);
        }

        [Fact]
        public void DeleteSelectsTheNeighbourAndCopyPasteAddsACopy()
        {
            var properties = OpenPanelOn(_button);
            var entries = List(properties, 0);
            // Two entry animations, so after deleting the first there is a neighbour left to
            // select.
            entries.AddCommand.Execute(null);
            entries.AddCommand.Execute(null);
            var first = entries.Animations.First();
            var second = entries.Animations.Last();

            var changed = 0;
            // Counts CanExecuteChanged raises over the four selection-bound commands; selecting an
            // item raises each once, giving four.
            foreach (var command in new[] { properties.DeleteCommand, properties.CopyCommand, properties.PasteCommand, properties.ActivateRenameCommand })
            {
                command.CanExecuteChanged += (s, e) => changed++;
            }

            properties.SelectedItem = first;
            Assert.Equal(4, changed);
            // Deleting the selected first item selects the next one, and the model keeps only that
            // animation.
            properties.DeleteCommand.Execute(null);
            Assert.Same(second, properties.SelectedItem);
            Assert.Equal(new[] { second.ViewTransitionAnimation }, Configuration.Animations);

            properties.CopyCommand.Execute(null);
            // Paste becomes possible only after the copy has completed, so the test waits for it.
            WaitFor(() => properties.PasteCommand.CanExecute(null));
            properties.PasteCommand.Execute(null);
            WaitFor(() => Configuration.Animations.Count == 2);
            // The copy is named EntryAnimation1, not EntryAnimation3, and goes after the original
            // at index 1, where it is also the selected item.
            Assert.Equal(new[] { "EntryAnimation2", "EntryAnimation1" }, Configuration.Animations.Select(a => a.Name));
            Assert.Same(Configuration.Animations[1], properties.SelectedItem.ViewTransitionAnimation);
        }

        [Fact]
        public async Task SettingAnItemsOrderMovesItAmongItsKindInTheModel()
        {
            var properties = OpenPanelOn(_button);
            List(properties, 0).AddCommand.Execute(null);
            // Made through the service inside a project context call rather than through the
            // panel, so the model order becomes entry, change, entry.
            await _project.Context.Execute(s => new VtaService().CreateAnimation<IChangeAnimation>(s, _project.Context,
                WidgetOrTemplate.FromWidget(_dialog), WidgetOrTemplate.FromWidget(_button)));
            List(properties, 0).AddCommand.Execute(null);
            var last = (ViewTransitionAnimationViewModel<IEntryAnimation>)List(properties, 0).Animations.Last();
            // Order counts only animations of the item's kind: the second entry has order 1 though
            // it is third in the model.
            Assert.Equal(1, last.Order);
            // Cleared so that the wait below can see the item being selected again after the move.
            properties.SelectedItem = null;

            last.Order = 0;

            // The move runs later; the moved item is selected again once it is done.
            WaitFor(() => properties.SelectedItem == last);
            Assert.Equal(0, last.Order);
            // After the move the model reads second entry, first entry, change; the change
            // animation, now at index 2, still targets the button.
            Assert.Same(last.Animation, Configuration.Animations[0]);
            Assert.Equal(new[] { last.Animation }, List(properties, 0).Animations.Take(1).Select(i => i.ViewTransitionAnimation));
            Assert.Same(_button, Assert.IsType<ChangeAnimation>(Configuration.Animations[2]).Target.Element);
        }

        [Fact]
        public void ContextMenuHoldsTheSharedEntriesAndTheConditionEntries()
        {
            var properties = OpenPanelOn(_button);
            List(properties, 0).AddCommand.Execute(null);
            var item = (ViewTransitionAnimationViewModel<IEntryAnimation>)properties.SelectedItem;

            var menu = item.ContextMenu.ToList();
            // Assert.Subset checks that the second set lies within the first, so the six shared
            // entries must all be in the menu.
            Assert.Subset(menu.ToHashSet(), new[] { DefaultMenuItemViewModels.Delete, DefaultMenuItemViewModels.Copy,
                DefaultMenuItemViewModels.Paste, DefaultMenuItemViewModels.ReferenceSearch, DefaultMenuItemViewModels.Rename,
                DefaultMenuItemViewModels.RenameGlobal }.ToHashSet());
            // Everything after the first six menu items is exactly the add and delete condition
            // commands, in that order.
            Assert.Equal(new[] { item.AddCondition, item.DeleteCondition }, menu.Skip(6).Select(m => m.Command));
            // A new animation has no condition, so only adding one is possible.
            Assert.False(item.DeleteCondition.CanExecute(null));

            item.AddCondition.Execute(null);
            // Adding a condition writes the literal "true" into the animation's "condition" value,
            // which swaps which of the two commands is enabled.
            Assert.Equal("true", ((ModelElement)item.Animation).GetValue("condition"));
            Assert.True(item.DeleteCondition.CanExecute(null));
            Assert.False(item.AddCondition.CanExecute(null));
        }

        [Fact]
        public void SelectingAPartOfAnAnimationSelectsItsItemInThePanel()
        {
            var properties = OpenPanelOn(_button);
            List(properties, 1).AddCommand.Execute(null);
            List(properties, 1).AddCommand.Execute(null);
            properties.SelectedItem = null;
            // The first exit added; its inner animation element, not the configuration entry, is
            // published below.
            var exit = Configuration.Animations[0];

            _workbench.PublishSelection(DefaultSelectionSources.Navigation, ModelSelection.FromParts(exit.Animation));

            // The panel keeps the same properties object, so the lookup selects an item in place
            // rather than rebuilding the lists.
            Assert.Same(properties, ((VtaComponentViewModel)_workbench.Parts.First()).VtaProperties);
            Assert.Same(exit, properties.SelectedItem.ViewTransitionAnimation);
        }

        [Fact]
        public async Task EditorShowsOneRowPerTargetAndOneForGoneTargetsAndWritesDragsBack()
        {
            // The button needs an "x" property for a curve to target; "Gone" is never added to the
            // project, so its "y" property can only make a broken link.
            _button.SetPropertyValue("x", new ModelValue(BuiltInTypes.Int32, 0));
            var gone = new Widget(BuiltInTypes.Button, "Gone");
            gone.SetPropertyValue("y", new ModelValue(BuiltInTypes.Int32, 0));
            // Created directly with null where the other test passes the argument of the context
            // call.
            var vta = new VtaService().CreateAnimation<IEntryAnimation>(null, _project.Context, WidgetOrTemplate.FromWidget(_dialog));
            // Each curve is a linear curve widget that targets one property and is added to the
            // animation's widgets.
            Widget Curve(string name, IModelPart target)
            {
                var curve = new Widget("GtfLinearCurveS32", name);
                curve.SetAnimationTarget(target);
                vta.Animation.Widgets.Add(curve);
                return curve;
            }

            var moveIn = Curve("MoveIn", _button.FindProperty("x"));
            Curve("Bounce", _button.FindProperty("x"));
            Curve("Lost", gone.FindProperty("y"));

            // Opened by its editor id before publishing, so it is showing when the animation is
            // selected.
            var editor = (AnimationEditorViewModel)_workbench.OpenPart(AnimationEditorFactory.EditorId);
            _workbench.PublishSelection(DefaultSelectionSources.Navigation, ModelSelection.FromParts(vta));

            // Curves sharing a target form one row named after that target, and every curve whose
            // target cannot be found lands in one "Broken links" row after it.
            Assert.Equal(new[] { "Button.x", "Broken links" }, editor.Rows.Select(r => r.DisplayName));
            Assert.Equal(new[] { "MoveIn", "Bounce" }, editor.Rows[0].Curves.Select(c => c.DisplayName));
            Assert.IsType<AnimatedBrokenLinkPropertyViewModel>(editor.Rows[1]);
            Assert.Equal("Lost", editor.Rows[1].Curves.Single().DisplayName);

            var row = editor.Rows[0].Curves[0];
            // Selecting the broken-link row publishes the whole animation, while selecting a curve
            // row publishes that curve widget.
            editor.SelectedRow = editor.Rows[1];
            Assert.Equal(new IModelPart[] { vta }, _workbench.Selection);
            editor.SelectedRow = row;
            Assert.Equal(new IModelPart[] { moveIn }, _workbench.Selection);

            // The delay is a fraction; after Commit the curve's "delay" property holds the integer
            // 120.
            row.Delay = 120.4;
            row.Duration = 480;
            await row.Commit();
            Assert.Equal(120, moveIn.GetIntPropertyValue("delay"));
            Assert.Equal(480, moveIn.GetIntPropertyValue("duration"));
        }

        [Fact]
        public void CurveFunctionsGiveTheirValuesNegated()
        {
            // Each expected value is negative; the last argument compares to six decimal places.
            Assert.Equal(-6, new LinearCurveFunction(2).GetYValue(3), 6);
            Assert.Equal(-15, new LinearInterpolationCurveFunction(10, 20, 100).GetYValue(50), 6);
            Assert.Equal(-12, new QuadraticCurveFunction(2, 1).GetYValue(3), 6);
            Assert.Equal(-1, new SinusCurveFunction(1, 0).GetYValue(250), 6);
            Assert.Equal(-25, new SlowStartCurveFunction(0, 100, 10).GetYValue(5), 6);
        }
    }
}
