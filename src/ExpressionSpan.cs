/*
 * Records an expression, its format, and the snapshot points bounding it.
 */
namespace IxreLix
{
    class ExpressionSpan
    {
        public string Expression;
        public string Format;
        public Microsoft.VisualStudio.Text.SnapshotPoint Start;
        public Microsoft.VisualStudio.Text.SnapshotPoint End;
    }
}
