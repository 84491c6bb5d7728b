// Stands for the older SmartFox client (SmartFoxClientAPI.Data), which src/ names only in usings and takes no type from.
namespace SmartFoxClientAPI.Data
{
    internal static class NamespaceOnly
    {
    }
}
