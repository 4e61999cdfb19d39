// Stand-in for the Twitter kit: the entry class. It forwards every call to a local ITwitter
// (LocalTwitter); nothing goes over the network.
using TwitterKit.Internal;

namespace TwitterKit.Unity
{
    public static class Twitter
    {
        private static ITwitter _twitter;
        private static ITwitter Instance => _twitter ??= new LocalTwitter();

        public static TwitterSession Session => Instance.Session();

        public static void Init(string consumerKey, string consumerSecret) => Instance.Init(consumerKey, consumerSecret);
        public static void LogIn() => Instance.LogIn();
        public static void LogOut() => Instance.LogOut();
        public static void Compose(TwitterSession session, string imageUri, string text, string[] hashtags)
            => Instance.Compose(session, imageUri, text, hashtags);
    }
}
