// Stand-in for FSLib.App.SimpleUpdater's Updater. A check requests, on a background thread, the
// update file (second argument) at the address it was created with (first argument); an address
// that is not an absolute http(s) URI, or a failed request, raises Error with Context.Exception set.
// No update server exists here, so that is what happens. A reply is read as a version number:
// newer than the running program raises UpdatesFound, else NoUpdatesFound; anything else raises
// Error. Events go to the synchronization context of the caller that began the check, if any.
// Nothing is downloaded or installed, so MinmumVersionRequired, InstallUpdates and UpdateFinished
// are never raised.
using System;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

namespace FSLib.App.SimpleUpdater
{
    public class UpdateContext
    {
        public Exception Exception { get; internal set; }
    }

    public class Updater
    {
        private readonly string address;
        private readonly string updateFile;

        private Updater(string address, string updateFile)
        {
            this.address = address;
            this.updateFile = updateFile;
        }

        public static Updater Instance { get; private set; }

        public UpdateContext Context { get; } = new UpdateContext();

        public event EventHandler Error;
        public event EventHandler NoUpdatesFound;
        public event EventHandler UpdatesFound;
#pragma warning disable CS0067
        public event EventHandler MinmumVersionRequired;
        public event EventHandler InstallUpdates;
        public event EventHandler UpdateFinished;
#pragma warning restore CS0067

        public static Updater CreateUpdaterInstance(string address, string updateFile)
        {
            return Instance = new Updater(address, updateFile);
        }

        public void BeginCheckUpdateInProcess()
        {
            var caller = SynchronizationContext.Current;
            Task.Run(() =>
            {
                EventHandler result;
                try
                {
                    if (!Uri.TryCreate(address, UriKind.Absolute, out var baseUri)
                        || (baseUri.Scheme != Uri.UriSchemeHttp && baseUri.Scheme != Uri.UriSchemeHttps))
                        throw new UriFormatException("The update address is not an absolute http(s) URI: " + address);
                    string reply;
                    using (var client = new WebClient())
                        reply = client.DownloadString(new Uri(baseUri, updateFile));
                    if (!Version.TryParse(reply.Trim(), out var latest))
                        throw new FormatException("The update reply is not a version number.");
                    var current = Assembly.GetEntryAssembly()?.GetName().Version ?? new Version();
                    Context.Exception = null;
                    result = latest > current ? UpdatesFound : NoUpdatesFound;
                }
                catch (Exception ex)
                {
                    Context.Exception = ex;
                    result = Error;
                }
                if (caller != null) caller.Post(_ => result?.Invoke(this, EventArgs.Empty), null);
                else result?.Invoke(this, EventArgs.Empty);
            });
        }
    }
}
