// Stands for ShareSDK (cn.sharesdk.unity3d), which src/ names only in usings and takes no type from.
namespace cn.sharesdk.unity3d
{
    internal static class NamespaceOnly
    {
    }
}
