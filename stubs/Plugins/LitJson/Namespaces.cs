// Stands for LitJson, which src/ names only in usings and takes no type from (no JsonMapper or JsonData call is made).
namespace LitJson
{
    internal static class NamespaceOnly
    {
    }
}
