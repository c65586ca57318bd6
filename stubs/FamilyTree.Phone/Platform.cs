// Stand-in for the phone's Xamarin.Forms platform (what an Android or iOS project supplies):
// platform services, device info, system resources, Application.Properties kept in a file, and
// the one UI thread, a queue that Device.BeginInvokeOnMainThread and awaited continuations post to.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace FamilyTree.Phone
{
    /// <summary>
    /// The UI thread's queue. Async void handlers announce themselves through OperationStarted and
    /// OperationCompleted, so the host can tell when the app has nothing left to do.
    /// </summary>
    public class UiContext : SynchronizationContext
    {
        readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        int operations;

        public bool Idle => queue.Count == 0 && Volatile.Read(ref operations) == 0;
        public Thread Thread { get; set; }

        public override void Post(SendOrPostCallback callback, object state) => queue.Add(() => callback(state));

        public override void Send(SendOrPostCallback callback, object state)
        {
            if (Thread.CurrentThread == Thread)
                callback(state);
            else
            {
                var done = new ManualResetEventSlim();
                Post(s => { try { callback(s); } finally { done.Set(); } }, state);
                done.Wait();
            }
        }

        public override void OperationStarted() => Interlocked.Increment(ref operations);
        public override void OperationCompleted() => Interlocked.Decrement(ref operations);
        public override SynchronizationContext CreateCopy() => this;

        public bool TryTake(out Action action, int milliseconds) => queue.TryTake(out action, milliseconds);
    }

    class PlatformServices : IPlatformServices
    {
        readonly UiContext ui;
        readonly Action<Uri> openUri;

        public PlatformServices(UiContext ui, Action<Uri> openUri)
        {
            this.ui = ui;
            this.openUri = openUri;
        }

        public bool IsInvokeRequired => Thread.CurrentThread != ui.Thread;
        /// <summary>
        /// Always Light here, whatever the host's setting, where a real device reports the theme
        /// its system is set to.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;
        public string RuntimePlatform => Device.Android;

        public void BeginInvokeOnMainThread(Action action) => ui.Post(_ => action(), null);
        public Ticker CreateTicker() => new PhoneTicker(ui);
        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
        public string GetHash(string input) => GetMD5Hash(input);
        public string GetMD5Hash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input)));

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 12;
                case NamedSize.Large: return 22;
                case NamedSize.Title: return 24;
                default: return 16;
            }
        }

        public Color GetNamedColor(string name) => Color.Default;
        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) =>
            await new HttpClient().GetStreamAsync(uri, cancellationToken);
        /// <summary>
        /// Throws here, while the Android platform hands the app an isolated storage file.
        /// </summary>
        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();
        public void OpenUriAction(Uri uri) => openUri(uri);

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Task.Delay(interval).ContinueWith(_ => BeginInvokeOnMainThread(() =>
            {
                if (callback())
                    StartTimer(interval, callback);
            }));
        }

        public void QuitApplication() { }

        /// <summary>
        /// Every view measures 100 by 20 here, whatever its content and constraints, where a real
        /// platform measures the native control.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) =>
            new SizeRequest(new Size(100, 20));
    }

    class PhoneTicker : Ticker
    {
        readonly UiContext ui;
        Timer timer;

        public PhoneTicker(UiContext ui) { this.ui = ui; }

        protected override void EnableTimer() =>
            timer = new Timer(_ => ui.Post(__ => SendSignals(), null), null, 16, 16);

        protected override void DisableTimer() => timer?.Dispose();
    }

    class PhoneDeviceInfo : DeviceInfo
    {
        /// <summary>
        /// Fixed sizes here, where a real device reports those of its own display.
        /// </summary>
        public override Size PixelScreenSize => new Size(1080, 1920);
        public override Size ScaledScreenSize => new Size(360, 640);
        public override double ScalingFactor => 3;
    }

    class SystemResources : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }

    /// <summary>Application.Properties, kept in a file of the phone's home folder across starts.</summary>
    class PropertiesFile : IDeserializer
    {
        readonly string path;

        public PropertiesFile(string home) { path = Path.Combine(home, "Properties.json"); }

        public Task<IDictionary<string, object>> DeserializePropertiesAsync() =>
            Task.FromResult<IDictionary<string, object>>(File.Exists(path)
                ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(path))
                : new Dictionary<string, object>());

        public Task SerializePropertiesAsync(IDictionary<string, object> properties)
        {
            File.WriteAllText(path, JsonConvert.SerializeObject(properties));
            return Task.CompletedTask;
        }
    }
}
