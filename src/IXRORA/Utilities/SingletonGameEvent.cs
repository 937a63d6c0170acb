namespace IXRORA.Utilities
{
	/// <summary>
	/// An event with one shared instance, raised without making a new one each time.
	/// </summary>
	public class SingletonGameEvent<T> : GameEvent where T : SingletonGameEvent<T>, new()
	{
		private static readonly T instance = new T();

		public static void Raise()
		{
			Events.instance.Raise(instance);
		}
	}
}
