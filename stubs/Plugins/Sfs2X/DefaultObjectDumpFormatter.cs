// Stands for SmartFoxServer 2X's Sfs2X.Protocol.Serialization.DefaultObjectDumpFormatter: the tokens and layout of a debug dump.
using System.Text;

namespace Sfs2X.Protocol.Serialization
{
    public class DefaultObjectDumpFormatter
    {
        public const char TOKEN_INDENT_OPEN = '{';
        public const char TOKEN_INDENT_CLOSE = '}';
        public const char TOKEN_DIVIDER = ';';

        // Puts each entry of a flat dump on its own line, indented by its depth.
        public static string PrettyPrintDump(string rawDump)
        {
            StringBuilder buf = new StringBuilder();
            int indent = 0;
            foreach (char ch in rawDump)
            {
                if (ch == TOKEN_INDENT_OPEN)
                {
                    indent++;
                    buf.Append('\n').Append('\t', indent - 1).Append(ch).Append('\n').Append('\t', indent);
                }
                else if (ch == TOKEN_INDENT_CLOSE)
                {
                    indent--;
                    buf.Append('\n').Append('\t', indent).Append(ch);
                }
                else if (ch == TOKEN_DIVIDER)
                {
                    buf.Append('\n').Append('\t', indent);
                }
                else
                {
                    buf.Append(ch);
                }
            }
            return buf.ToString();
        }
    }
}
