/*
 * Exercises the ability, upgrade and music scripts inside the Scene test base. Each test builds
 * GameObjects with the components under test and drives them with Press, SendMessage, raised
 * events or Frames. It then checks the results through the manager singletons, played-sound counts
 * and the log. Managers and the Aoe, Bombs and Upgraded helpers prepare what the tests share:
 * mana, the multi-ball plunger, sound names and prefab arrays. The managers are reached through
 * Instance, so every test here that reads one calls Managers first.
 */
using System.Linq;
using IXRORA.Utilities;
using UnityEngine;
using Xunit;

public class AbilityTests : Scene
{
	/// <summary>
	/// Puts all five manager components on one object and places a Plunger at z = -20, registered
	/// as LevelManager's multi-ball plunger. The AOE test that puts its aura at z = -18 depends on
	/// that position. Mana is set only after the StatManager object exists.
	/// </summary>
	static void Managers(int mana)
	{
		new GameObject("Managers", typeof(StatManager), typeof(PartyManager), typeof(LevelManager), typeof(AudioManager), typeof(UpgradeManager));
		var plunger = new GameObject("Plunger", typeof(Plunger));
		plunger.transform.position = new Vector3(0, 0, -20);
		LevelManager.Instance.multiBallLaunchPlunger = plunger;
		StatManager.Instance.Mana = mana;
		Sounds("boom", "zap", "lit", "vo");
	}

	/// <summary>
	/// The aura starts with its collider and effect switched off, so the tests can see Power turn
	/// both on and see them off again later. The single Rigidbody in projectiles is what appears as
	/// "Shot(Clone)" when an enemy enters.
	/// </summary>
	static AOEDamage Aoe(Vector3 at)
	{
		var go = Make("Aura", typeof(SphereCollider), typeof(AOEDamage));
		go.transform.position = at;
		go.collider.enabled = false;
		var aoe = go.GetComponent<AOEDamage>();
		aoe.AOEDamageEffect = new GameObject("Effect");
		aoe.AOEDamageEffect.SetActive(false);
		aoe.initialSoundEffect = "boom";
		aoe.damageSoundEffect = "zap";
		var shot = new GameObject("Shot", typeof(Rigidbody));
		aoe.projectiles = new[] { shot };
		go.SetActive(true);
		return aoe;
	}

	[Fact]
	public void AOEDamageSpendsManaShowsTheAuraThenRemovesIt()
	{
		Managers(80);
		AOEDamage aoe = Aoe(Vector3.zero);
		// Mana falls from 80 to 30, so the ability costs 50 here.
		Press("Power");
		Assert.Equal(30, StatManager.Instance.Mana);
		Assert.True(aoe.collider.enabled);
		Assert.True(aoe.AOEDamageEffect.activeSelf);
		Assert.Equal(1, Played("boom"));

		var enemy = new GameObject("Enemy", typeof(BoxCollider));
		enemy.tag = "Enemy";
		enemy.transform.position = new Vector3(4, 0, 3);
		// The enemy sits at (4, 0, 3) and the aura at the origin, so the shot's velocity of (4, 0,
		// 3) is the offset from aura to enemy.
		aoe.SendMessage("OnTriggerEnter", enemy.collider);
		GameObject shot = Host.SceneObjects().Single(o => o.name == "Shot(Clone)");
		Assert.Equal(new Vector3(4, 0, 3), shot.rigidbody.velocity);
		Assert.Equal(1, Played("zap"));

		Frames(101);
		Assert.False(aoe.collider.enabled);
		Assert.False(aoe.AOEDamageEffect.activeSelf);
	}

	[Fact]
	public void AOEDamageDoesNothingNearThePlungerOrShortOfMana()
	{
		Managers(80);
		// Two units from the plunger at z = -20 the aura does not fire: mana stays 80 and the
		// collider stays off.
		AOEDamage near = Aoe(new Vector3(0, 0, -18));
		Press("Power");
		Assert.Equal(80, StatManager.Instance.Mana);
		Assert.False(near.collider.enabled);
		near.transform.position = Vector3.zero;
		// 40 is below the cost of 50 seen in the first test, so moving away from the plunger is
		// not enough on its own. No "boom" plays in either case.
		StatManager.Instance.Mana = 40;
		Press("Power");
		Assert.Equal(40, StatManager.Instance.Mana);
		Assert.Equal(0, Played("boom"));
	}

	/// <summary>
	/// Makes the given number of empty objects, Bomb0, Bomb1 and so on, as the ball types, on a
	/// ball moving at 5 along z.
	/// </summary>
	static AlchemicalBombs Bombs(int types)
	{
		var go = Make("Ball", typeof(Rigidbody), typeof(AlchemicalBombs));
		go.rigidbody.velocity = new Vector3(0, 0, 5);
		var bombs = go.GetComponent<AlchemicalBombs>();
		bombs.ballTypes = Enumerable.Range(0, types).Select(i => (Object)new GameObject("Bomb" + i)).ToArray();
		bombs.bombLitSoundEffect = "lit";
		bombs.voiceOver = "vo";
		go.SetActive(true);
		return bombs;
	}

	[Fact]
	public void AlchemicalBombsDropOneASecondWhileManaLasts()
	{
		Managers(1100);
		Bombs(1);
		Press("Power");
		Assert.Equal(1, Count("Bomb0(Clone)"));
		// The first bomb appears as soon as Power is pressed, at (0, 0, -1).
		Assert.Equal(new Vector3(0, 0, -1), Host.SceneObjects().First(o => o.name == "Bomb0(Clone)").transform.position);
		Frames(70);
		Assert.Equal(5, Count("Bomb0(Clone)"));
		// Of the starting 1100 mana, 1000 has gone after five drops, leaving 100. "lit" plays once
		// per bomb, but the voice-over plays only once.
		Assert.Equal(100, StatManager.Instance.Mana);
		Assert.Equal(5, Played("lit"));
		Assert.Equal(1, Played("vo"));
	}

	[Fact]
	public void AlchemicalBombsUpgradesNeverGoBelowZeroAndClampTheBombType()
	{
		Managers(1000);
		AlchemicalBombs bombs = Bombs(2);
		// A 1200 decrease on a 1000 cost stops at 0 rather than -200, and PartyManager's current
		// cost follows it.
		bombs.SendMessage("OnUpgradeAbilityCostDecrease", 1200f);
		bombs.SendMessage("OnUpgradeAbilityCostPerSecondDecrease", 50f);
		Assert.Equal(0, bombs.manaCost);
		Assert.Equal(0, PartyManager.Instance.currentPowerCost);
		bombs.SendMessage("OnUpgradeAbilityCostPerSecondDecrease", 500f);
		Assert.Equal(0, bombs.manaCostPerSecond);

		// With two ball types, index 3 is out of range. The log gets "invalid bomb upgrade" and
		// the next Power press drops Bomb1, the last valid type.
		bombs.SendMessage("OnUpgradeDropType", 3);
		Assert.Contains("invalid bomb upgrade", log.ToString());
		Press("Power");
		Assert.Equal(1, Count("Bomb1(Clone)"));

		IAbilityStats stats = bombs;
		Assert.Equal(0, stats.GetAbilityManaCost());
		Assert.Equal(0, stats.GetAbilityCostPerSecond());
		Assert.Equal(-1, stats.GetAbilityDuration());
	}

	[Fact]
	public void BackstabRegistersItsCostAndIconAtStart()
	{
		Managers(0);
		var backstab = Add<Backstab>();
		backstab.manaCost = 70;
		backstab.abilitySpriteIcon = new Sprite();
		Host.Step();
		Assert.Equal(70, PartyManager.Instance.currentPowerCost);
		Assert.Same(backstab.abilitySpriteIcon, PartyManager.Instance.currentPowerIcon);
	}

	/// <summary>
	/// One character with three upgrades: index 0 bought, index 1 only temporarily bought, index 2
	/// not bought. The bonuses are spread over those indexes so the tests can see which kinds
	/// apply. The ranged hit box is a disabled child named RangedHitBox.
	/// </summary>
	static UpgradeApplicator Upgraded(out GameObject ball)
	{
		Managers(0);
		UpgradeManager.Instance.characters = new[] { new UpgradeCharacter { portraitName = "Knight", upgrades = new[] {
			new UpgradeItem { isPurchased = true }, new UpgradeItem { isTempPurchased = true }, new UpgradeItem() } } };
		ball = Make("Ball", typeof(Character), typeof(Healer), typeof(ElementalCommand), typeof(ActiveAbilityUpgrades), typeof(Rigidbody), typeof(AlchemicalBombs), typeof(UpgradeApplicator));
		// Two empty ball types give UpgradeDropType a valid index 1 to move to.
		ball.GetComponent<AlchemicalBombs>().ballTypes = new Object[2];
		var hitBox = new GameObject("RangedHitBox", typeof(SphereCollider));
		hitBox.transform.parent = ball.transform;
		hitBox.collider.enabled = false;
		var applicator = ball.GetComponent<UpgradeApplicator>();
		applicator.upgrades = new[] {
			new UpgradeBonus { upgradeIndex = 0, type = UpgradeBonusType.NudgeIncrease, bonus = 2 },
			new UpgradeBonus { upgradeIndex = 0, type = UpgradeBonusType.ElementalUnlockWindPower },
			new UpgradeBonus { upgradeIndex = 0, type = UpgradeBonusType.AbilityCostDecrease, bonus = 100 },
			new UpgradeBonus { upgradeIndex = 0, type = UpgradeBonusType.AbilityCostDecreasePerSecond, bonus = 50 },
			new UpgradeBonus { upgradeIndex = 0, type = UpgradeBonusType.UpgradeDropType },
			new UpgradeBonus { upgradeIndex = 0, type = UpgradeBonusType.ManaToHealRatioBonus, bonus = 0.5f },
			new UpgradeBonus { upgradeIndex = 0, type = UpgradeBonusType.AbilityActiveNudgeIncrease, bonus = 3 },
			new UpgradeBonus { upgradeIndex = 1, type = UpgradeBonusType.EnableRangedAttack },
			new UpgradeBonus { upgradeIndex = 1, type = UpgradeBonusType.RangedAttackRadiusIncrease, bonus = 0.5f },
			new UpgradeBonus { upgradeIndex = 2, type = UpgradeBonusType.MinimumEnemyDamageIncrease, bonus = 3 } };
		ball.SetActive(true);
		return applicator;
	}

	[Fact]
	public void UpgradeApplicatorAppliesPurchasedUpgrades()
	{
		GameObject ball;
		Upgraded(out ball).ApplyUpgrades();
		var bombs = ball.GetComponent<AlchemicalBombs>();
		var hitBox = ball.transform.FindChild("RangedHitBox");
		Assert.Equal(2f, ball.GetComponent<Character>().nudgeForce);
		Assert.True(ball.GetComponent<ElementalCommand>().windUnlocked);
		// 900 is 100 below the 1000 that the revert test restores; 150 is the per-second cost
		// after its 50 decrease.
		Assert.Equal(900, bombs.manaCost);
		Assert.Equal(150, bombs.manaCostPerSecond);
		Assert.Equal(1, bombs.bombType);
		Assert.Equal(0.5f, ball.GetComponent<Healer>().manaToHealRatio);
		Assert.Equal(3, ball.GetComponent<ActiveAbilityUpgrades>().nudgeIncrease);
		Assert.True(hitBox.collider.enabled);
		// The radius ends at 1 after a 0.5 increase from the temporarily bought upgrade 1, which
		// still counts as applied.
		Assert.Equal(1f, ((SphereCollider)hitBox.collider).radius);
		// MinimumEnemyDamageIncrease belongs to the unbought upgrade 2, so minimumDamage keeps 0.
		Assert.Equal(0, ball.GetComponent<Character>().minimumDamage);
	}

	[Fact]
	public void UpgradeApplicatorAppliesOnceRevertsAndReapplies()
	{
		GameObject ball;
		UpgradeApplicator applicator = Upgraded(out ball);
		applicator.ApplyUpgrades();
		// A second ApplyUpgrades must not stack: nudge force stays 2, not 4.
		applicator.ApplyUpgrades();
		Assert.Equal(2f, ball.GetComponent<Character>().nudgeForce);
		// Reverting upgrade 0 undoes its bonuses: nudge, wind, cost and bomb type go back to their
		// starting values.
		applicator.RevertUpgrade(0);
		Assert.Equal(0f, ball.GetComponent<Character>().nudgeForce);
		Assert.False(ball.GetComponent<ElementalCommand>().windUnlocked);
		Assert.Equal(1000, ball.GetComponent<AlchemicalBombs>().manaCost);
		Assert.Equal(0, ball.GetComponent<AlchemicalBombs>().bombType);
		applicator.Reapply(0);
		Assert.Equal(2f, ball.GetComponent<Character>().nudgeForce);
		// The hit box is switched on by upgrade 1, which was never reverted, so it is still on.
		Assert.True(ball.transform.FindChild("RangedHitBox").collider.enabled);
	}

	[Fact]
	public void ActiveAbilityUpgradesAddWhileActiveAndTakeBack()
	{
		var go = Make("Ball", typeof(Healer), typeof(ActiveAbilityUpgrades));
		go.GetComponent<Character>().nudgeForce = 10;
		var active = go.GetComponent<ActiveAbilityUpgrades>();
		active.nudgeIncrease = 5;
		active.frontAttackIncreases.stunChance = 0.25f;
		active.manaToHealRatioIncrease = 1;
		go.SetActive(true);
		// Raising the active event twice adds the bonus once: 10 + 5 = 15, not 20. Two inactive
		// events likewise take it back once, to 10, not 5.
		Events.instance.Raise(new AbilityActiveEvent { abilityActive = true });
		Events.instance.Raise(new AbilityActiveEvent { abilityActive = true });
		Assert.Equal(15f, go.GetComponent<Character>().nudgeForce);
		Assert.Equal(0.25f, go.GetComponent<Character>().frontAttacks.stunChance);
		Assert.Equal(1f, go.GetComponent<Healer>().manaToHealRatio);
		Events.instance.Raise(new AbilityActiveEvent { abilityActive = false });
		Events.instance.Raise(new AbilityActiveEvent { abilityActive = false });
		Assert.Equal(10f, go.GetComponent<Character>().nudgeForce);
		Assert.Equal(0f, go.GetComponent<Healer>().manaToHealRatio);
	}

	[Fact]
	public void GameoverOnEnableFailsTheLevelOnEveryEnable()
	{
		Managers(0);
		int failed = 0;
		// The listener is removed before the assert so that later LevelFailedEvents do not reach
		// this local counter.
		Events.EventDelegate<LevelFailedEvent> onFailed = e => failed++;
		Events.instance.AddListener(onFailed);
		var go = Add<gameoverOnEnable>().gameObject;
		// Two failures are expected: one from the enable when the object was added, one from
		// re-enabling it here.
		go.SetActive(false);
		go.SetActive(true);
		Events.instance.RemoveListener(onFailed);
		Assert.Equal(2, failed);
	}

	[Fact]
	public void TriggerSoundOnContactPlaysUnlessTheOtherIsRanged()
	{
		Sounds("hit");
		var sound = Add<TriggerSoundOnContact>();
		sound.soundEffect = "hit";
		var plain = new GameObject("Plain", typeof(BoxCollider));
		var ranged = new GameObject("Ranged", typeof(BoxCollider), typeof(RangedAttack));
		sound.SendMessage("OnTriggerEnter", plain.collider);
		sound.SendMessage("OnCollisionEnter", new Collision { gameObject = plain });
		sound.SendMessage("OnTriggerEnter", ranged.collider);
		sound.SendMessage("OnCollisionEnter", new Collision { gameObject = ranged });
		// Only the two contacts from Plain count; an object carrying RangedAttack is ignored for
		// both triggers and collisions.
		Assert.Equal(2, Played("hit"));
	}

	[Fact]
	public void AlternateMusicFadesOverAndBack()
	{
		Managers(0);
		Sounds("alt");
		// Battle music starts at 0.8, so it reads 0.4 after two half-second frames. The last
		// argument of Assert.Equal is the number of decimal places compared.
		AudioController.SetCategoryVolume("music_battle", 0.8f);
		var starter = Make("Starter", typeof(alternateMusicStarter)).GetComponent<alternateMusicStarter>();
		starter.musicClipToPlay = "alt";
		starter.gameObject.SetActive(true);
		Frames(2, 0.5f);
		Assert.Equal(0.4f, AudioController.GetCategoryVolume("music_battle"), 3);
		// While the fade runs, there is no switcher music object yet. After the third frame it
		// exists at full volume, music_score is down to 0.001, and the starter has deactivated
		// itself.
		AudioObject music = AudioManager.Instance.getSwitcherObj();
		Assert.Null(music);
		Frames(1, 0.5f);
		music = AudioManager.Instance.getSwitcherObj();
		Assert.Equal(1f, music.volume);
		Assert.Equal(0.001f, AudioController.GetCategoryVolume("music_score"), 4);
		Assert.False(starter.gameObject.activeSelf);

		Add<alternateMusicStopper>();
		// Over three half-second frames the stopper brings battle back to 0.8 and ambient to 1,
		// and fades the alternate music down to 0.001.
		Frames(3, 0.5f);
		Assert.Equal(0.8f, AudioController.GetCategoryVolume("music_battle"), 3);
		Assert.Equal(1f, AudioController.GetCategoryVolume("music_ambient"), 3);
		Assert.Equal(0.001f, music.volume, 4);
	}

	[Fact]
	public void DestroyingTheMusicStarterRestoresTheVolumes()
	{
		Sounds("alt");
		AudioController.SetCategoryVolume("music_score", 0.6f);
		var starter = Make("Starter", typeof(alternateMusicStarter)).GetComponent<alternateMusicStarter>();
		starter.musicClipToPlay = "alt";
		starter.gameObject.SetActive(true);
		Frames(2, 0.25f);
		// Destroying the starter mid-fade puts music_score back to its 0.6, and the clip never
		// plays.
		Object.Destroy(starter.gameObject);
		Host.Step();
		Assert.Equal(0.6f, AudioController.GetCategoryVolume("music_score"));
		Assert.Equal(0, Played("alt"));
	}
}
