// Stand-in for the Twitter kit: an ITwitter that signs in locally and prints posts instead of sending them.
using System;
using TwitterKit.Unity;

namespace TwitterKit.Internal
{
    internal class LocalTwitter : ITwitter
    {
        private string _consumerKey, _consumerSecret;
        private TwitterSession _session;

        public void Init(string consumerKey, string consumerSecret)
        {
            _consumerKey = consumerKey;
            _consumerSecret = consumerSecret;
        }

        /// <summary>
        /// This stub creates the session at once, with no prompt and no callback; the Twitter kit's
        /// real login is asynchronous and shows a sign-in screen.
        /// </summary>
        public void LogIn() => _session = new TwitterSession("player", "local-" + _consumerKey);

        public void LogOut() => _session = null;

        public TwitterSession Session() => _session;

        public void RequestEmail(TwitterSession session)
            => Console.WriteLine("E-mail requested for @" + (session?.userName ?? "(no session)"));

        public void Compose(TwitterSession session, string imageUri, string text, string[] hashtags)
        {
            if (session == null) { Console.WriteLine("Tweet refused: not logged in"); return; }
            string tags = "";
            if (hashtags != null) foreach (string tag in hashtags) tags += " #" + tag.TrimStart('#');
            string image = string.IsNullOrEmpty(imageUri) ? "none" : imageUri;
            Console.WriteLine("Tweet composed by @" + session.userName + ": " + text + tags + " [image: " + image + "]");
        }
    }
}
