// Stand-in for the Firebase SDK's Firebase namespace (not the real SDK): one plain type so that `using Firebase;` compiles.
namespace Firebase
{
    public static class FirebaseApp
    {
    }
}
