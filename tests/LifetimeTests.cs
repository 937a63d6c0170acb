/*
 * Checks small lifetime components: switching objects on or off at awake, by debug build or on a
 * level load; keeping objects across loads; destroying targets; acting on enable; and gating by
 * game version, plus array and GameObject extension helpers. Each test builds objects with Scene's
 * helpers and steps or loads levels through the host so the components' messages run.
 */
using UnityEngine;
using Xunit;

public class LifetimeTests : Scene
{
	[Fact]
	public void ActivationHelpersActivateAndDeactivateAsNamed()
	{
		var hidden = Add<GenericDisableOnAwake>().gameObject;
		Assert.False(hidden.activeSelf);
		hidden.SetActive(true);
		Assert.True(hidden.activeSelf);

		// Only direct children are switched on: the grandchild stays inactive.
		var parent = Make("Parent", typeof(GenericEnableChildrenOnAwake));
		var child = new GameObject("Child");
		var grandchild = new GameObject("Grandchild");
		child.transform.parent = parent.transform;
		grandchild.transform.parent = child.transform;
		child.SetActive(false);
		grandchild.SetActive(false);
		parent.SetActive(true);
		Assert.True(child.activeSelf);
		Assert.False(grandchild.activeSelf);

		// A debug-only object deactivates itself when isDebugBuild is false at creation and stays
		// active when it's true.
		Debug.isDebugBuild = false;
		Assert.False(Add<GenericDebugOnly>().gameObject.activeSelf);
		Debug.isDebugBuild = true;
		Assert.True(Add<GenericDebugOnly>().gameObject.activeSelf);

		// DontDestroyOnLoad keeps the banner alive, so the test can see it switch itself off after
		// the load.
		var banner = Add<GenericDisableOnLevelLoad>().gameObject;
		Object.DontDestroyOnLoad(banner);
		Host.LoadLevel(1);
		Assert.True(banner);
		Assert.False(banner.activeSelf);
	}

	[Fact]
	public void PersistentObjectsSurviveALevelLoad()
	{
		var kept = Add<GenericDontDestroyOnLevelLoad>().gameObject;
		// Persisting keeps the whole hierarchy, so the child survives with its parent, while an
		// unmarked object is destroyed by the load.
		var persisted = Add<PersistGameObject>().gameObject;
		var child = new GameObject("Child");
		child.transform.parent = persisted.transform;
		var plain = new GameObject("Plain");
		Host.Step();
		Host.LoadLevel(1);
		Assert.True(kept);
		Assert.True(persisted);
		Assert.True(child);
		Assert.False(plain);
	}

	[Fact]
	public void GenericDestroyObjectRemovesItsTargetAndItself()
	{
		var target = new GameObject("Target");
		var go = Make("Destroyer", typeof(GenericDestroyObject));
		go.GetComponent<GenericDestroyObject>().objectToDestroy = target;
		go.SetActive(true);
		// The target survives activation and is gone after the next frame, along with the
		// destroyer's own object.
		Assert.True(target);
		Host.Step();
		Assert.False(target);
		Assert.False(go);

		var holder = new GameObject("Holder", typeof(BoxCollider));
		var keeper = Make("Keeper", typeof(GenericDestroyObject)).GetComponent<GenericDestroyObject>();
		// Passing a component destroys only that component. With destroyThisGameObject off, the
		// keeper stays but disables itself.
		keeper.objectToDestroy = holder.collider;
		keeper.destroyThisGameObject = false;
		keeper.gameObject.SetActive(true);
		Host.Step();
		Assert.True(holder);
		Assert.Null(holder.GetComponent<Collider>());
		Assert.True(keeper);
		Assert.False(keeper.enabled);
	}

	[Fact]
	public void GCTriggerAndPlayAnimationActOnEnable()
	{
		// The GC trigger disables itself as soon as it's added.
		Assert.False(Add<GenericGCTrigger>().enabled);

		var clip = new AnimationClip { name = "open", length = 2 };
		var go = Make("Door", typeof(Animation), typeof(GenericPlayAnimation));
		var play = go.GetComponent<GenericPlayAnimation>();
		play.clipToPlay = clip;
		go.SetActive(true);
		// Forward play starts at time 0. Reverse sets speed to -1 and starts at the clip's length,
		// 2.
		Assert.Equal("open", go.animation.playing);
		Assert.Equal(0f, go.animation["open"].time);
		Assert.False(play.enabled);

		play.playInReverse = true;
		play.enabled = true;
		Assert.Equal(-1f, go.animation["open"].speed);
		Assert.Equal(2f, go.animation["open"].time);
		Assert.Same(clip, go.animation.GetClip("open"));

		// Each copy has its own animation state: setting first's time to 1 leaves second alone,
		// and second starts again at 2 when re-enabled in reverse.
		var first = (GameObject)Object.Instantiate(go, Vector3.zero, Quaternion.identity);
		first.animation["open"].time = 1f;
		var second = (GameObject)Object.Instantiate(go, Vector3.zero, Quaternion.identity);
		second.GetComponent<GenericPlayAnimation>().enabled = true;
		Assert.Equal(2f, second.animation["open"].time);
		Assert.Equal(1f, first.animation["open"].time);
		second.GetComponent<GenericPlayAnimation>().playInReverse = false;
		second.GetComponent<GenericPlayAnimation>().enabled = true;
		Assert.Equal(1f, second.animation["open"].speed);
	}

	[Fact]
	public void GameVersionDeactivatesObjectsOfAnotherVersion()
	{
		var demo = Make("Demo", typeof(GameVersionEnable));
		// With the current version Full, the Demo object deactivates and the Full one stays
		// active. After the switch to Demo, the demo object stays active.
		demo.GetComponent<GameVersionEnable>().VersionType = enVersionType.Demo;
		demo.SetActive(true);
		var full = Make("Full", typeof(GameVersionEnable));
		full.GetComponent<GameVersionEnable>().VersionType = enVersionType.Full;
		full.SetActive(true);
		Assert.False(demo.activeSelf);
		Assert.True(full.activeSelf);

		GameVersion.Type = enVersionType.Demo;
		demo.SetActive(true);
		Assert.True(demo.activeSelf);
		// Restored so the rest of the test sees Full.
		GameVersion.Type = enVersionType.Full;

		// Outside the editor, GameVersionSet only logs a message and leaves the version as Full.
		Add<GameVersionSet>().VersionType = enVersionType.Free;
		Assert.Contains("Can't use GameVersionSet outside the Editor!", log.ToString());
		Assert.Equal(enVersionType.Full, GameVersion.Type);
	}

	[Fact]
	public void ArrayAndGameObjectExtensions()
	{
		int[] numbers = { 1, 2 };
		// Push returns a new, longer array; the original keeps its two elements.
		Assert.Equal(new[] { 1, 2, 3 }, numbers.Push(3));
		Assert.Equal(2, numbers.Length);

		var root = new GameObject("Root");
		var child = new GameObject("Child");
		var grandchild = new GameObject("Leaf");
		child.transform.parent = root.transform;
		grandchild.transform.parent = child.transform;
		Assert.True(grandchild.HasParent(root));
		// HasParent counts the object itself as a match and returns false for null.
		Assert.True(root.HasParent(root));
		Assert.False(root.HasParent(child));
		Assert.False(root.HasParent(null));
		Assert.Same(child, grandchild.GetParent());
		Assert.Null(root.GetParent());
		// The name match ignores case and looks only at direct children, so the grandchild Leaf
		// isn't found.
		Assert.Same(child, root.FindImmediateChildByName("CHILD"));
		Assert.Null(root.FindImmediateChildByName("Leaf"));
		// The layer is applied all the way down to the grandchild.
		root.SetLayerRecursive(5);
		Assert.Equal(5, grandchild.layer);
	}
}
