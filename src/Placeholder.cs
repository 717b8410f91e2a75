/*
 * Declares an empty class with no members in this namespace.
 */
namespace IxreLix
{
    class Placeholder
    {
    }
}
