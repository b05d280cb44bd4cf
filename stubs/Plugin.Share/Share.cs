// Stand-in for the Xam.Plugin.Share package, which NuGet does not serve here: CrossShare hands a
// message to the phone's share sheet, which the phone stand-in shows until it is closed.
using System.Threading.Tasks;
using Plugin.Share.Abstractions;

namespace Plugin.Share.Abstractions
{
    public class ShareMessage
    {
        public string Title { get; set; }
        public string Text { get; set; }
        public string Url { get; set; }
    }

    public interface IShare
    {
        Task<bool> Share(ShareMessage message);
    }
}

namespace Plugin.Share
{
    public static class CrossShare
    {
        public static IShare Current { get; } = new ShareImplementation();
    }

    public class ShareImplementation : IShare
    {
        /// <summary>
        /// The message the share sheet shows, or null while it is closed.
        /// </summary>
        public static ShareMessage Sheet { get; set; }

        public Task<bool> Share(ShareMessage message)
        {
            Sheet = message;
            return Task.FromResult(true);
        }
    }
}
