/*
 * Empty class with only a parameterless constructor; holds no data.
 */
namespace IxreLix
{
    class EndMarker
    {
        public EndMarker() { }
    }

}
