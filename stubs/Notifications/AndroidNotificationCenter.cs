// Stand-in for Unity's Unity.Notifications.Android package (not the real package): one plain type so that its `using` compiles.
namespace Unity.Notifications.Android
{
    public static class AndroidNotificationCenter
    {
    }
}
