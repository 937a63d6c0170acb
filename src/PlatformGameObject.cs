/*
 * A PlatformType of GameObject: the object applies only on platforms set in its mask.
 */
using System;
using UnityEngine;

[Serializable]
public class PlatformGameObject : PlatformType<GameObject>
{
}
