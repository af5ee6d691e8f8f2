// Stand-in for UnityEngine.Assertions (src/ imports the namespace and calls nothing in it).
namespace UnityEngine.Assertions
{
    public static class Assert { }
}
