namespace IxreLix
{
	/// <summary>
	/// Holds no state, and its constructor does nothing.
	/// </summary>
	internal class EmptyComponent
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public EmptyComponent()
		{
		}
	}
}
