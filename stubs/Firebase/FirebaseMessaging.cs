// Stand-in for the Firebase SDK's Firebase.Messaging namespace (not the real SDK): one plain type so that its `using` compiles.
namespace Firebase.Messaging
{
    public static class FirebaseMessaging
    {
    }
}
