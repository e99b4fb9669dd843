// Stand-in for the Facebook SDK (Facebook.Unity): ShareFB imports the namespace and calls nothing,
// so it holds one empty class that makes the namespace exist.
namespace Facebook.Unity
{
    public static class FB
    {
    }
}
