/*
 * Plain record of one token's text, classification and snapshot span.
 */
using Microsoft.VisualStudio.Text;

namespace IxreLix
{
    class Token
    {
        public string text;
        public string classification;
        public SnapshotPoint start;
        public SnapshotPoint end;

    };
}
