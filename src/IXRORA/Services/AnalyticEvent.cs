using UnityEngine;
using IXRORA.Utilities;

namespace IXRORA.Services
{
	/// <summary>
	/// Game event carrying one analytics message as a payload string.
	/// </summary>
	public class AnalyticEvent : GameEvent
	{
		public string payload;
	}
	
}
