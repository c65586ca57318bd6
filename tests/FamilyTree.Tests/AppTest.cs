// Test helper: a fresh phone (own home and output folders) running the app against its own
// in-process backend stand-in, and the app's own ServiceManager to read what the backend holds.
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using FamilyTree.Models;
using FamilyTree.RestService;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FamilyTree.Tests
{
    public abstract class AppTest : IDisposable
    {
        protected readonly Phone.Phone Phone;
        protected readonly string Home = Path.Combine(Path.GetTempPath(), "FamilyTree-test-" + Guid.NewGuid().ToString("N"));

        protected AppTest()
        {
            Environment.SetEnvironmentVariable("FAMILYTREE_HOME", Home);
            Environment.SetEnvironmentVariable("FAMILYTREE_OUT", Path.Combine(Home, "out"));
            Environment.SetEnvironmentVariable("FAMILYTREE_DEV", "1");
            foreach (var setting in new[] { "FAMILYTREE_API", "FAMILYTREE_PHOTO", "FAMILYTREE_VIDEO", "FAMILYTREE_FACEBOOK", "FAMILYTREE_TWITTER" })
                Environment.SetEnvironmentVariable(setting, null);
            Phone = FamilyTree.Phone.Phone.Start();
        }

        public void Dispose()
        {
            Phone.Dispose();
            Directory.Delete(Home, true);
        }

        /// <summary>A file of the given size that the camera and gallery hand back for the setting.</summary>
        protected string DeviceFile(string setting, int size)
        {
            var path = Path.Combine(Home, setting);
            File.WriteAllBytes(path, Enumerable.Range(0, size).Select(i => (byte)i).ToArray());
            Environment.SetEnvironmentVariable(setting, path);
            return path;
        }

        /// <summary>Calls the backend through the app's own ServiceManager and RestService.</summary>
        protected static T Call<T>(Func<ServiceManager, Task<T>> call) =>
            Task.Run(() => call(new ServiceManager(new RestService.RestService()))).GetAwaiter().GetResult();

        protected static int Register(string email, string password = "secret", string first = "Ann", string last = "Lee") =>
            Call(s => s.RegisterAsync(new User { FirstName = first, LastName = last, Email = email, Phone = "555", Password = password }));

        protected void Run(params string[] commands)
        {
            foreach (var command in commands)
                Phone.Do(command);
        }

        protected void SignIn(string email, string password = "secret") =>
            Run($"type Email {email}", $"type Password {password}", "tap LoginButton");

        /// <summary>Registers an account and signs in with it; returns its id.</summary>
        protected int SignedIn(string email = "ann@family.example")
        {
            var id = Register(email);
            SignIn(email);
            return id;
        }

        protected T Shown<T>() where T : Page => Phone.ShownPages.OfType<T>().Single();

        protected static T ViewModel<T>(Element page) => (T)((VisualElement)page).Resources["viewModel"];

        /// <summary>The last alert's message, after answering it.</summary>
        protected string AlertMessage(bool accept = true)
        {
            var message = Phone.Alert?.Message;
            Assert.NotNull(Phone.Alert);
            Phone.Answer(accept);
            return message;
        }

        /// <summary>Opens the menu item with the given id as the detail page.</summary>
        protected void OpenMenu(int id)
        {
            var items = (Shown<Views.RootPageMaster>().ListView).ItemsSource.Cast<RootPageMenuItem>().ToList();
            Run($"select MenuItemsListView {items.FindIndex(i => i.Id == id)}");
        }
    }
}
