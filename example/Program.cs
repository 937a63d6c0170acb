// The start: plays the host for one small scene, as the editor and the engine would, and prints
// what the game's own scripts did. No game logic of its own.
using System;
using System.Linq;
using UnityEngine;

class Program
{
	static void Main()
	{
		Host.Reset();

		// Managers, the multiball plunger and the audio controller with a few items.
		var managers = new GameObject("Managers", typeof(StatManager), typeof(PartyManager), typeof(LevelManager), typeof(UpgradeManager), typeof(AudioManager), typeof(AudioController));
		var plunger = new GameObject("Plunger", typeof(Plunger));
		plunger.transform.position = new Vector3(0, 0, -20);
		LevelManager.Instance.multiBallLaunchPlunger = plunger;
		foreach (string sound in new[] { "bomb_lit", "alchemist_vo" })
		{
			var item = new AudioItem { Name = sound, subItems = new[] { new AudioSubItem { Clip = new AudioClip { name = sound, length = 1f } } } };
			AudioController.AddToCategory(AudioController.GetCategory("sfx"), item);
		}
		UpgradeManager.Instance.characters = new[] { new UpgradeCharacter { portraitName = "Alchemist", upgrades = new[] { new UpgradeItem { itemName = "Cheaper Fuses", isPurchased = true } } } };
		StatManager.Instance.Mana = 1500;

		// The alchemist's ball: character, ability and upgrades.
		var bomb = new GameObject("Bomb");
		var ball = new GameObject("Alchemist");
		ball.SetActive(false);
		ball.AddComponent<Rigidbody>().velocity = new Vector3(0, 0, 5);
		var bombs = ball.AddComponent<AlchemicalBombs>();
		bombs.ballTypes = new UnityEngine.Object[] { bomb };
		bombs.bombLitSoundEffect = "bomb_lit";
		bombs.voiceOver = "alchemist_vo";
		var upgrades = ball.AddComponent<UpgradeApplicator>();
		ball.AddComponent<ActiveAbilityUpgrades>();
		upgrades.characterType = CharacterType.Knight;
		upgrades.upgrades = new[] { new UpgradeBonus { upgradeIndex = 0, type = UpgradeBonusType.AbilityCostDecreasePerSecond, bonus = 50 } };
		ball.SetActive(true);
		upgrades.ApplyUpgrades();

		// A live data service with a bundled table.
		var data = new GameObject("LiveData");
		data.SetActive(false);
		var service = data.AddComponent<LiveDataService>();
		service.dataFiles = new[] { new TextAsset("key\tcost\tname\nBomb\t150\tFire Bomb\n") };
		data.SetActive(true);

		// Frames with the Power button held.
		Input.SetButton("Power", true);
		for (int frame = 0; frame < 300; frame++)
			Host.Step(1f / 60f);

		int dropped = Host.SceneObjects().Count(o => o.name == "Bomb(Clone)");
		Console.WriteLine("Mana spent: " + StatManager.Instance.ManaUsed(StatManager.StatLevel.Playthrough) + ", left: " + StatManager.Instance.Mana);
		Console.WriteLine("Bombs dropped: " + dropped + " at " + bombs.manaCostPerSecond + " mana each");
		Console.WriteLine("Power cost shown: " + PartyManager.Instance.currentPowerCost);
		Console.WriteLine("Live data bomb/name: " + service.GetValue("BOMB", "Name") + ", cost: " + service.GetValue("bomb", "cost"));
	}
}
