/*
 * Carries no data; CacheLayers listens for it and marks its cached background for re-rendering.
 */
using UnityEngine;

using IXRORA.Utilities;


public class RefreshCameraCacheEvent : SingletonGameEvent<RefreshCameraCacheEvent> { }
