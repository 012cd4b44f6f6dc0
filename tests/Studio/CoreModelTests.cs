/*
 * Tests opening, editing and saving a project through ProjectFixture, which writes the JSON below
 * into a temporary folder and opens it. The tests read the loaded model, make changes through the
 * context's Execute, and check both the checked-out database version and a reopened copy of the
 * project to see what was committed. They also cover an empty folder, reference lookup and what
 * happens to a reference when its target is removed, the four ways to run a model action, and
 * rollback when an action throws.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Jaldanex.Guide.Studio.Model.Actions;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Event;
using Jaldanex.Guide.Studio.Model.Elements.Widget;
using Jaldanex.Guide.Studio.Model.StandardTypes.Property;
using Jaldanex.Guide.Tests.Support;
using Xunit;

namespace Jaldanex.Guide.Tests.CoreModel
{
    public class CoreModelTests
    {
        /// <summary>
        /// Sample project: one event group, two events of which Pressed refers to the group by the
        /// path EventGroups/0, and a view holding a Button widget whose x property is a typed Int32
        /// value of 12.
        /// </summary>
        private const string ProjectJson = @"{
  ""kind"": ""Module"", ""name"": ""Main"",
  ""children"": {
    ""EventGroups"": [ { ""kind"": ""EventGroup"", ""name"": ""Keys"" } ],
    ""Events"": [
      { ""kind"": ""Event"", ""name"": ""Pressed"", ""values"": { ""group"": { ""$ref"": ""EventGroups/0"" } } },
      { ""kind"": ""Event"", ""name"": ""Released"" } ],
    ""Views"": [ { ""kind"": ""View"", ""name"": ""Home"", ""children"": { ""Widgets"": [
      { ""kind"": ""Widget"", ""name"": ""Ok"", ""type"": ""Button"", ""children"": { ""Properties"": [
        { ""kind"": ""WidgetProperty"", ""name"": ""x"", ""values"": { ""value"": { ""$type"": ""Int32"", ""value"": 12 } } } ] } } ] } } ]
  }
}";

        [Fact]
        public async Task ProjectFileOpensAndRenameCommitsNewVersionToFile()
        {
            using var project = new ProjectFixture(ProjectJson);
            var events = project.Module.Events.Items;
            var button = (IWidget)project.Module.Views.Single().Widgets.Single();
            Assert.Equal(new[] { "Pressed", "Released" }, events.Select(e => e.Name));
            Assert.Same(project.Module.EventGroups.Items[0], events[0].EventGroup);
            Assert.Equal("Ok", button.Name);
            Assert.True(button.IsVisualWidget());
            Assert.Equal(12, button.GetIntPropertyValue("x"));
            Assert.Same(project.Module.Views[0], button.Parent);
            // This version is kept to show that the rename creates a new one.
            var before = project.Context.DatabaseView.CheckedOutVersion;

            // The rename is committed and saved, and the reopen below reads it back from the file.
            await project.Context.Execute(s => ((ModelElement)events[1]).Name = "Clicked");

            Assert.NotEqual(before, project.Context.DatabaseView.CheckedOutVersion);
            var reopened = project.Reopen().Project.Model;
            Assert.Equal(new[] { "Pressed", "Clicked" }, reopened.Events.Items.Select(e => e.Name));
            // After the round trip, the $ref resolves to the reopened module's own group.
            Assert.Same(reopened.EventGroups.Items[0], reopened.Events.Items[0].EventGroup);
            Assert.Equal(12, reopened.Views[0].Widgets[0].GetIntPropertyValue("x"));
        }

        [Fact]
        public void FolderWithoutProjectFileIsEmptyProject()
        {
            using var project = new ProjectFixture();
            Assert.Empty(project.Module.Events.Items);
            Assert.Empty(project.Module.Views);
            // Opening a folder that has no project file does not create one.
            Assert.False(File.Exists(project.FilePath));
            Assert.Equal(Path.Combine(project.Context.Location, "Resources"), project.Context.GetResourceDirectory());
        }

        [Fact]
        public async Task ReferencesAreFoundAndDanglingOnesDroppedOnSave()
        {
            using var project = new ProjectFixture(ProjectJson);
            var group = project.Module.EventGroups.Items[0];
            var pressed = project.Module.Events.Items[0];
            // The single reference pairs the referring event, Pressed, with the referenced group.
            Assert.Equal(new ReferencePart(pressed, group), project.Context.DatabaseView.FindReferences(group).Single());

            await project.Context.Execute(s => ((ModelElement)group).Remove());

            // Removing the group leaves Pressed pointing at a removed element; after the save and
            // reopen the reference is empty.
            Assert.Null(project.Reopen().Project.Model.Events.Items[0].EventGroup);
        }

        [Fact(Timeout = 10000)]
        public async Task ModelActionFormsReturnTheCreatedElement()
        {
            using var project = new ProjectFixture();
            var module = project.Module;
            // Adds a named event to the module and returns it, so that each form of Execute has a
            // result to return.
            IEvent Create(string name)
            {
                var evt = new Event { Name = name };
                module.Events.Items.Add(evt);
                return evt;
            }

            var plain = await project.Context.Execute(s => Create("A"));
            // The transactional form hands over a transaction whose Session is the same object as
            // the session argument.
            var withTransaction = await ModelAction.Execute(project.Context, (s, tx) =>
            {
                Assert.Same(s, tx.Session);
                return Create("B");
            });
            var queued = await project.Context.Execute(s => Create("C"), ExecutionMode.Queued);
            var asynchronous = await project.Context.Execute(s => Create("D"), ExecutionMode.Asynchronous);

            Assert.Equal(new[] { plain, withTransaction, queued, asynchronous }, module.Events.Items);
            // Each of the four actions commits once, so the version number goes from 0 to 4.
            Assert.Equal(4, project.Context.DatabaseView.CheckedOutVersion.Number);
        }

        [Fact]
        public async Task FailingActionFaultsTaskAndRollsBackWithoutCommit()
        {
            using var project = new ProjectFixture(ProjectJson);
            var events = project.Module.Events.Items;
            var released = events[1];

            await Assert.ThrowsAsync<InvalidOperationException>(() => project.Context.Execute(s =>
            {
                ((ModelElement)released).Name = "Renamed";
                ((ModelElement)events[0]).Remove();
                // The rename, the removal and the addition all happen before the throw, and the
                // checks below show each of them undone.
                events.Add(new Event { Name = "New" });
                throw new InvalidOperationException();
            }));

            Assert.Equal(new[] { "Pressed", "Released" }, events.Select(e => e.Name));
            Assert.Same(project.Module, events[0].Parent);
            // Version 0 means the failed action committed nothing.
            Assert.Equal(0, project.Context.DatabaseView.CheckedOutVersion.Number);
        }
    }
}
