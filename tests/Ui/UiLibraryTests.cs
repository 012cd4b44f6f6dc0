/*
 * Tests for the UI library's view lookup, async commands, menu composition, focus requests,
 * binding error reporting and string resources. The menu test composes a MenuFactory with one test
 * provider through MEF. The other tests build their subject directly. The nested view models and
 * provider serve only as inputs.
 */
using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Input;
using Jaldanex.Guide.Properties;
using Jaldanex.Guide.Ui.Behaviors;
using Jaldanex.Guide.Ui.Mvvm;
using Jaldanex.Guide.Ui.Tools.Binding;
using Jaldanex.Guide.Ui.ViewModels;
using Xunit;

namespace Jaldanex.Guide.Tests.Ui
{
    public class UiLibraryTests
    {
        /// <summary>
        /// Carries its own ViewType attribute, so the factory can read a view type from it.
        /// </summary>
        [ViewType(typeof(string))]
        private class AttributedViewModel : WindowViewModel
        {
        }

        /// <summary>
        /// Inherits the attribute but declares none itself, and the factory test expects the lookup
        /// on it to fail.
        /// </summary>
        private class DerivedViewModel : AttributedViewModel
        {
        }

        [Export(typeof(IMenuItemProvider))]
        public class TestMenuProvider : IMenuItemProvider
        {
            public string MenuId => "test-menu";

            public System.Collections.Generic.IEnumerable<IMenuItemViewModel> CreateMenuItems(object context)
            {
                // The grouped item is yielded first but expected last, and the ungrouped items
                // come out of Order. The result therefore shows both sorts: ungrouped items before
                // the group, then Order 1 before Order 2.
                yield return new MenuItemViewModel { Header = "late group", Group = new MenuGroup("late", 1) };
                yield return new MenuItemViewModel { Header = "second", Order = 2 };
                yield return new MenuItemViewModel { Header = context, Order = 1 };
            }
        }

        [Fact]
        public void WindowFactory_TakesTheViewTypeOfTheViewModelsOwnAttribute()
        {
            var factory = new WindowFactory();

            Assert.Equal(typeof(string), factory.GetViewTypeForViewModel(new AttributedViewModel()));
            // Only the attribute on the view model's own type counts. The inherited one is not
            // found, and the lookup ends in a NullReferenceException.
            Assert.Throws<NullReferenceException>(() => factory.GetViewTypeForViewModel(new DerivedViewModel()));
            Assert.Throws<ArgumentNullException>(() => factory.GetViewTypeForViewModel(null));
        }

        [Fact]
        public async Task AsyncCommands_RunThroughIAsyncCommand_OnlyWhenTheyCanExecute()
        {
            var allowed = false;
            var runs = 0;
            IAsyncCommand command = new DelegateCommandAsync(() => runs++, () => allowed);
            string received = null;
            IAsyncCommand<string> typed = new DelegateCommandAsync<string>(s => received = s, s => s != null);

            // Both the IAsyncCommand overload and the plain ICommand one consult the predicate,
            // which stays false until allowed is set.
            Assert.False(command.CanExecute());
            Assert.False(((ICommand) command).CanExecute(null));
            allowed = true;
            await command.Execute();
            Assert.Equal(1, runs);
            // The typed predicate rejects null, so CanExecute(null) is false even though Execute
            // is later called with a value.
            Assert.False(typed.CanExecute(null));
            await typed.Execute("value");
            Assert.Equal("value", received);
        }

        [Fact]
        public void MenuFactory_TakesTheProviderOfTheId_SortedByGroupThenOrder_AndThrowsForAnUnknownId()
        {
            var container = new CompositionContainer(new TypeCatalog(typeof(MenuFactory), typeof(TestMenuProvider)));
            var factory = container.GetExportedValue<IMenuFactory>();

            // The context object, here "first", becomes the header of the Order 1 item, so it
            // leads the expected list.
            var headers = factory.CreateMenu("test-menu", "first").Select(item => item.Header);

            Assert.Equal(new object[] { "first", "second", "late group" }, headers);
            Assert.Throws<InvalidOperationException>(() => factory.CreateMenu("unknown", null));
        }

        [Fact]
        public void FocusRequest_MadeBeforeAnyoneListened_ReachesOnlyTheFirstSubscriber()
        {
            var trigger = new FocusTrigger();
            int first = 0, second = 0;

            // The request is held until a handler subscribes. The first subscriber receives it on
            // subscribing and the request is then spent, so the second subscriber gets nothing.
            trigger.RequestFocus();
            trigger.FocusRequested += (s, e) => first++;
            trigger.FocusRequested += (s, e) => second++;

            Assert.Equal(1, first);
            Assert.Equal(0, second);
        }

        [Fact]
        public void BindingErrorListener_ThrowsOncePerCompletedLine()
        {
            var listener = new DataBindingErrorListener();

            // Write only buffers text. WriteLine throws with the buffer plus the line and then
            // starts empty, so the next line throws with "next" alone.
            listener.Write("part ");
            Assert.Equal("part line", Assert.Throws<BindingErrorException>(() => listener.WriteLine("line")).Message);
            Assert.Equal("next", Assert.Throws<BindingErrorException>(() => listener.WriteLine("next")).Message);
        }

        [Fact]
        public void Resources_ResolveEveryName()
        {
            var names = typeof(Resources).GetProperties(BindingFlags.Public | BindingFlags.Static)
                                         .Where(p => p.PropertyType == typeof(string)).ToList();

            // The count pins the number of string resources, so adding or removing a resource
            // means changing this number too.
            Assert.Equal(17, names.Count);
            Assert.All(names, p => Assert.False(string.IsNullOrEmpty((string) p.GetValue(null)), p.Name));
            Assert.Equal("OK", Resources.Dialog_ButtonOk);
        }
    }
}
