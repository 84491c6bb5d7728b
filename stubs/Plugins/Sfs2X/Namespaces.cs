// Stands for the Sfs2X namespaces that src/ names in a using but takes no type from (Sfs2X.Util, Sfs2X.Logging).
namespace Sfs2X.Util
{
    internal static class NamespaceOnly
    {
    }
}

namespace Sfs2X.Logging
{
    internal static class NamespaceOnly
    {
    }
}
