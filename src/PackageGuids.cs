/*
 * Holds the package GUID as a compile-time string constant.
 */
namespace IxreLix
{
    static class PackageGuids
    {
        public const string PackageGuidString = "a8ea61cd-3290-4461-a7b3-81276409ec15";
    }
}
