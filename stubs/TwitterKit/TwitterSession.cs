// Stand-in for the Twitter kit: a signed-in session. Sessions are made locally; no network.
namespace TwitterKit.Unity
{
    public class TwitterSession
    {
        public readonly string userName;
        public readonly string authToken;

        public TwitterSession(string userName, string authToken)
        {
            this.userName = userName;
            this.authToken = authToken;
        }
    }
}
