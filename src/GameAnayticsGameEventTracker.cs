/*
 * Listens for level and upgrade-purchase events and sends the current values of a fixed set of
 * player statistics to the GA design-event API. Start fills a dictionary that maps each stat name
 * to a getter and a bit mask saying which outcomes and game modes it reports in. A level start
 * snapshots every stat so that later delta events can send the change since that start. Each
 * report sends two events per matching stat, one keyed playfield-first and one keyed stat-first,
 * and then forces the GA queue to submit.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using IXRORA.Utilities;

public class GameAnayticsGameEventTracker : MonoBehaviour {
	/// <summary>
	/// The values are bit positions, not masks: Purchase is 0 and All is 10, so every shift in
	/// TrackingFunc stays inside a 32-bit int.
	/// </summary>
	public enum EventFlags {
		//One shot events:
		Purchase = 0,
		Started,

		//Play events:
		Succeeded,
		SucceededDelta,
		Failed,
		FailedDelta,
		Quit,
		QuitDelta,

		//Game mode events:
		Arcade,
		Campaign,

		//Miscellaneous events:
		All
	}

	/// <summary>
	/// Pairs a stat getter with the set of flags it reports under and a start snapshot taken by
	/// Reset, so one object can give both the current value and the change since the snapshot.
	/// </summary>
	private class TrackingFunc {
		private float startValue;

		/// <summary>
		/// One bit per EventFlags value; for example GOLD sets bits 9, 4, 0, 6, 1, 2 and 3, giving
		/// 512+16+1+64+2+4+8 = 607.
		/// </summary>
		private int eventMask;

		private Func<float> getValueFunc;
		public TrackingFunc(Func<float> getValueFunc, params EventFlags[] flags) {
			this.getValueFunc = getValueFunc;

			eventMask = 0;
			foreach(EventFlags flag in flags) {
				// Masking with 0x1f keeps the shift count in 0..31, the same range C# itself uses
				// for int shifts.
				eventMask = eventMask | 1 << ((int)flag & 0x1f);
			}
		}

		public bool HasFlag (EventFlags flag) {
			// True when the asked bit or the All bit is set, so an All stat answers true for every
			// flag. With GOLD's mask 607, Arcade tests 607 & 256 and All tests 607 & 1024; both
			// are 0, so GOLD is skipped in arcade mode.
			return (eventMask & (1<<(int)flag) | eventMask & (1<<(int)EventFlags.All)) != 0;
		}

		public void Reset() {
			// Called for every stat on each level start; until then startValue stays 0.
			startValue = getValueFunc();
		}

		public float AbsoluteValue {
			get {
				return getValueFunc();
			}
		}

		/// <summary>
		/// Change since the last Reset; for example gold read as 150 at level start and 230 now
		/// gives 80. Before any Reset this equals AbsoluteValue.
		/// </summary>
		public float RelativeValue {
			get {
				return getValueFunc() - startValue;
			}
		}
	}

	private Dictionary<string, TrackingFunc> trackedStats = new Dictionary<string, TrackingFunc>();

	/// <summary>
	/// Builds a readable label from the current level info. For example levelIndex 1,
	/// playfieldIndex 3 and isMainLevelInfo true give "2D River First (1-3-0)".
	/// </summary>
	static string PlayfieldName {
		get {
			// The word and the trailing 0 or 1 both come from isMainLevelInfo, so the same
			// playfield gets two distinct labels.
			string difficultyName = LevelManager.Instance.currentLevelInfo.isMainLevelInfo ? " First (" : " Second (";

			difficultyName += LevelManager.Instance.currentLevelInfo.levelIndex.ToString() +
				"-" + LevelManager.Instance.currentLevelInfo.playfieldIndex.ToString() +
				"-" + (LevelManager.Instance.currentLevelInfo.isMainLevelInfo ? "0)" : "1)");

			switch(LevelManager.Instance.currentLevelInfo.levelIndex) {
				case 0:
					switch(LevelManager.Instance.currentLevelInfo.playfieldIndex) {
						case 2:
							return "1A Main Square" + difficultyName;
						case 0:
							return "1Aa Town Gates" + difficultyName;
						case 3:
							return "1B Shanty Town" + difficultyName;
						case 4:
							return "1C Cemetery" + difficultyName;
						case 10:
							return "1Ca Mean Streets" + difficultyName;
						case 5:
							return "1D Rooftops" + difficultyName;
						case 6:
							return "1E Thug Den" + difficultyName;
						case 7:
							return "1F Blacksmith" + difficultyName;
						case 12:
							return "A1 Pit Fight" + difficultyName;
						default:
							break;
					}
					break;

				case 1:
					switch(LevelManager.Instance.currentLevelInfo.playfieldIndex) {
						case 0:
							return "2A Main Road" + difficultyName;
						case 1:
							return "2B Standing Stones" + difficultyName;
						case 2:
							return "2C Burial Grounds" + difficultyName;
						case 3:
							return "2D River" + difficultyName;
						case 4:
							return "2E Maze" + difficultyName;
						case 5:
							return "2F Outlaw Hideout" + difficultyName;
						case 8:
							return "A2 Woodland Raid" + difficultyName;
						default:
							break;
					}
					break;

				case 2:
					switch(LevelManager.Instance.currentLevelInfo.playfieldIndex) {
						case 0:
							return "3A Castle Gates" + difficultyName;
						case 1:
							return "3B Great Hall" + difficultyName;
						case 2:
							return "3C Dungeon" + difficultyName;
						case 5:
							return "3Ca Bed Chamber" + difficultyName;
						case 3:
							return "3D Ancient Crypt" + difficultyName;
						case 7:
							return "3Da Belfry" + difficultyName;
						case 4:
							return "3E Throne Room" + difficultyName;
						case 10:
							return "A3 Tower Climb" + difficultyName;
						default:
							break;
					}
					break;

				case 3:
					switch(LevelManager.Instance.currentLevelInfo.playfieldIndex) {
						case 0:
							return "4AB Mining Village" + difficultyName;
						case 1:
							return "4C Fortress Entrance" + difficultyName;
						case 6:
							return "4Ca Descent" + difficultyName;
						case 2:
							return "4D Monk Quarters" + difficultyName;
						case 3:
							return "4Da Mines" + difficultyName;
						case 7:
							return "4E Statues" + difficultyName;
						case 4:
							return "4F Sphere Room" + difficultyName;
						case 9:
							return "A4 Gold Rush" + difficultyName;
						default:
							break;
					}
					break;

				case 4:
					switch(LevelManager.Instance.currentLevelInfo.playfieldIndex) {
						case 0:
							return "5-1 Main Square" + difficultyName;
						case 1:
							return "5-2 Cemetery" + difficultyName;
						case 2:
							return "5-3 Burial Ground" + difficultyName;
						case 3:
							return "5-4 Castle Gates" + difficultyName;
						case 4:
							return "5-5 Ancient Crypt" + difficultyName;
						case 5:
							return "A5 Catacombs" + difficultyName;
						default:
							break;
					}
					break;

				case 5:
					switch(LevelManager.Instance.currentLevelInfo.playfieldIndex) {
						case 1:
							return "6B Battlefield" + difficultyName;
						default:
							break;
					}
					break;
				default:
					break;
			}

			// Pairs not listed above fall through to here, and this label has no First or Second
			// word, only the raw indices, such as "UNKNOWN LEVEL (5-0-1)".
			return "UNKNOWN LEVEL (" +
				LevelManager.Instance.currentLevelInfo.levelIndex.ToString() + "-" +
				LevelManager.Instance.currentLevelInfo.playfieldIndex.ToString() +
				"-" + (LevelManager.Instance.currentLevelInfo.isMainLevelInfo ? "0)" : "1)");
		}
	}

	/// <summary>
	/// Unity calls OnEnable before Start, so the listeners are live before this dictionary is
	/// filled; any event handled in between finds no stats and only forces a submit.
	/// </summary>
	void Start() {
		trackedStats["GOLD"] = new TrackingFunc(() => StatManager.Instance.MasterGold, EventFlags.Campaign, EventFlags.Failed, EventFlags.Purchase, EventFlags.Quit, EventFlags.Started, EventFlags.Succeeded, EventFlags.SucceededDelta);
		trackedStats["XP"] = new TrackingFunc(() => StatManager.Instance.MasterScore, EventFlags.Campaign, EventFlags.Failed, EventFlags.Purchase, EventFlags.Quit, EventFlags.Started, EventFlags.Succeeded, EventFlags.SucceededDelta);
		// Stats flagged All pass every HasFlag test, so they report in both modes, on every
		// outcome in both absolute and delta form, and on purchases.
		trackedStats["TIME"] = new TrackingFunc(() => StatManager.Instance.TimeElapsed(StatManager.StatLevel.Playthrough), EventFlags.All);
		trackedStats["DEATHS"] = new TrackingFunc(() => StatManager.Instance.Deaths(StatManager.StatLevel.Playthrough), EventFlags.All);
		trackedStats["DAMAGE"] = new TrackingFunc(() => StatManager.Instance.DamageDealt(StatManager.StatLevel.Playthrough), EventFlags.All);
		trackedStats["DESTRUCTIBLES"] = new TrackingFunc(() => StatManager.Instance.DestructiblesDestroyed(StatManager.StatLevel.Playthrough), EventFlags.All);
		trackedStats["MANA_GAINED"] = new TrackingFunc(() => StatManager.Instance.ManaGained(StatManager.StatLevel.Playthrough), EventFlags.All);
		trackedStats["MANA_USED"] = new TrackingFunc(() => StatManager.Instance.ManaUsed(StatManager.StatLevel.Playthrough), EventFlags.All);
		// SCORE has no Started, Succeeded or Purchase bit, so it only reports absolute values in
		// arcade mode on failure or quit.
		trackedStats["SCORE"] = new TrackingFunc(() => StatManager.Instance.LevelScore, EventFlags.Arcade, EventFlags.Failed, EventFlags.Quit);
	}

	/// <summary>
	/// Each AddListener here has a matching RemoveListener in OnDisable, so a disabled tracker gets
	/// no callbacks.
	/// </summary>
	void OnEnable() {
		Events.instance.AddListener<CharacterActivatedEvent>(OnCharacterActivated);
		Events.instance.AddListener<LevelStartedEvent>(OnLevelStarted);
		Events.instance.AddListener<LevelSucceededEvent>(OnLevelSucceeded);
		Events.instance.AddListener<LevelAbortedEvent>(OnLevelAborted);
		Events.instance.AddListener<LevelRestartedEvent>(OnLevelRestarted);
		Events.instance.AddListener<LevelFailedEvent>(OnLevelFailed);

		Events.instance.AddListener<UpgradePurchasedEvent>(OnUpgradePurchased);
	}

	void OnDisable() {
		Events.instance.RemoveListener<CharacterActivatedEvent>(OnCharacterActivated);
		Events.instance.RemoveListener<LevelStartedEvent>(OnLevelStarted);
		Events.instance.RemoveListener<LevelSucceededEvent>(OnLevelSucceeded);
		Events.instance.RemoveListener<LevelAbortedEvent>(OnLevelAborted);
		Events.instance.RemoveListener<LevelRestartedEvent>(OnLevelRestarted);
		Events.instance.RemoveListener<LevelFailedEvent>(OnLevelFailed);

		Events.instance.RemoveListener<UpgradePurchasedEvent>(OnUpgradePurchased);
	}

	void OnCharacterActivated (CharacterActivatedEvent e) {
		
	}

	void OnLevelStarted (LevelStartedEvent e) {
		foreach(KeyValuePair<string, TrackingFunc> statPair in trackedStats) {
			// The snapshot is taken before the mode filter, so stats skipped in this mode still
			// get a fresh start value.
			statPair.Value.Reset();

			// Arcade levels keep only stats with the Arcade bit; all other levels keep only those
			// with the Campaign bit.
			if(LevelManager.Instance.currentLevelInfo.isArcadeMode) {
				if(!statPair.Value.HasFlag(EventFlags.Arcade)) {
					continue;
				}
			} else {
				if(!statPair.Value.HasFlag(EventFlags.Campaign)) {
					continue;
				}
			}

			if(statPair.Value.HasFlag(EventFlags.Started)) {
				// The same value goes out under two key layouts, playfield-first and stat-first,
				// so it can be grouped either way.
				NewEvent(
					"PLAYFIELD:" + PlayfieldName + ":STARTED:" + statPair.Key,
					statPair.Value.AbsoluteValue, true
				);

				NewEvent(
					"PLAYFIELD:" + statPair.Key + ":" + PlayfieldName + ":STARTED",
					statPair.Value.AbsoluteValue, false
				);
			}
		}

		// Pushes the queued events out right away rather than waiting for the next regular send.
		GA_Queue.ForceSubmit();
	}

	void OnLevelSucceeded (LevelSucceededEvent e) {
		StartCoroutine(DoLevelSucceeded());
	}

	/// <summary>
	/// Runs as a coroutine so the stat reads happen two frames after the success event.
	/// </summary>
	IEnumerator DoLevelSucceeded () {
		yield return null; // Allow on complete stats to be set
		yield return null; // Allow on complete stats to be set

		foreach(KeyValuePair<string, TrackingFunc> statPair in trackedStats) {
			if(LevelManager.Instance.currentLevelInfo.isArcadeMode) {
				if(!statPair.Value.HasFlag(EventFlags.Arcade)) {
					continue;
				}
			} else {
				if(!statPair.Value.HasFlag(EventFlags.Campaign)) {
					continue;
				}
			}

			if(statPair.Value.HasFlag(EventFlags.Succeeded)) {
				NewEvent(
					"PLAYFIELD:" + PlayfieldName + ":SUCCEEDED:" + statPair.Key,
					statPair.Value.AbsoluteValue, true
				);

				NewEvent(
					"PLAYFIELD:" + statPair.Key + ":" + PlayfieldName + ":SUCCEEDED",
					statPair.Value.AbsoluteValue, false
				);
			}

			// Delta events send the change since OnLevelStarted last called Reset, which needs a
			// level start to have been seen first.
			if(statPair.Value.HasFlag(EventFlags.SucceededDelta)) {
				NewEvent(
					"PLAYFIELD:" + PlayfieldName + ":SUCCEEDED_DELTA:" + statPair.Key,
					statPair.Value.RelativeValue, true
				);

				NewEvent(
					"PLAYFIELD:" + statPair.Key + ":" + PlayfieldName + ":SUCCEEDED_DELTA",
					statPair.Value.RelativeValue, false
				);
			}
		}

		GA_Queue.ForceSubmit();
	}

	/// <summary>
	/// Same filter and key layout as success, but runs at once in the handler with no frame delay.
	/// </summary>
	void OnLevelFailed (LevelFailedEvent e) {
		foreach(KeyValuePair<string, TrackingFunc> statPair in trackedStats) {
			if(LevelManager.Instance.currentLevelInfo.isArcadeMode) {
				if(!statPair.Value.HasFlag(EventFlags.Arcade)) {
					continue;
				}
			} else {
				if(!statPair.Value.HasFlag(EventFlags.Campaign)) {
					continue;
				}
			}

			if(statPair.Value.HasFlag(EventFlags.Failed)) {
				NewEvent(
					"PLAYFIELD:" + PlayfieldName + ":FAILED:" + statPair.Key,
					statPair.Value.AbsoluteValue, true
				);

				NewEvent(
					"PLAYFIELD:" + statPair.Key + ":" + PlayfieldName + ":FAILED",
					statPair.Value.AbsoluteValue, false
				);
			}

			if(statPair.Value.HasFlag(EventFlags.FailedDelta)) {
				NewEvent(
					"PLAYFIELD:" + PlayfieldName + ":FAILED_DELTA:" + statPair.Key,
					statPair.Value.RelativeValue, true
				);

				NewEvent(
					"PLAYFIELD:" + statPair.Key + ":" + PlayfieldName + ":FAILED_DELTA",
					statPair.Value.RelativeValue, false
				);
			}
		}

		GA_Queue.ForceSubmit();
	}

	/// <summary>
	/// A restart and an abort are both reported as QUIT, and their deltas also count from the last
	/// level start.
	/// </summary>
	void OnLevelRestarted(LevelRestartedEvent e) {
		QuitLevel();
	}

	void OnLevelAborted(LevelAbortedEvent e) {
		QuitLevel();
	}

	void QuitLevel() {
		foreach(KeyValuePair<string, TrackingFunc> statPair in trackedStats) {
			if(LevelManager.Instance.currentLevelInfo.isArcadeMode) {
				if(!statPair.Value.HasFlag(EventFlags.Arcade)) {
					continue;
				}
			} else {
				if(!statPair.Value.HasFlag(EventFlags.Campaign)) {
					continue;
				}
			}

			if(statPair.Value.HasFlag(EventFlags.Quit)) {
				NewEvent(
					"PLAYFIELD:" + PlayfieldName + ":QUIT:" + statPair.Key,
					statPair.Value.AbsoluteValue, true
				);

				NewEvent(
					"PLAYFIELD:" + statPair.Key + ":" + PlayfieldName + ":QUIT",
					statPair.Value.AbsoluteValue, false
				);
			}

			if(statPair.Value.HasFlag(EventFlags.QuitDelta)) {
				NewEvent(
					"PLAYFIELD:" + PlayfieldName + ":QUIT_DELTA:" + statPair.Key,
					statPair.Value.RelativeValue, true
				);

				NewEvent(
					"PLAYFIELD:" + statPair.Key + ":" + PlayfieldName + ":QUIT_DELTA",
					statPair.Value.RelativeValue, false
				);
			}
		}

		GA_Queue.ForceSubmit();
	}

	void OnUpgradePurchased (UpgradePurchasedEvent e) {
		// Purchases are not filtered by game mode; only the Purchase bit, or All, decides which
		// stats are sent.
		foreach(KeyValuePair<string, TrackingFunc> statPair in trackedStats) {
			if(statPair.Value.HasFlag(EventFlags.Purchase)) {
				// characterIndex and upgradeIndex from the event index straight into
				// UpgradeManager's lists to build the key.
				NewEvent(
					"PURCHASE:" + UpgradeManager.Instance.characters[e.characterIndex].portraitName + ":" + UpgradeManager.Instance.characters[e.characterIndex].upgrades[e.upgradeIndex].itemName + 
					":" + statPair.Key, statPair.Value.AbsoluteValue, true
				);

				NewEvent(
					"PURCHASE:" + statPair.Key + 
					":" + UpgradeManager.Instance.characters[e.characterIndex].portraitName + ":" + UpgradeManager.Instance.characters[e.characterIndex].upgrades[e.upgradeIndex].itemName,
					statPair.Value.AbsoluteValue, false
				);
			}
		}

		GA_Queue.ForceSubmit();
	}

	/// <summary>
	/// Forwards the key and value to GA.API.Design.NewEvent; the colon-separated key forms the
	/// event's hierarchy.
	/// </summary>
	private void NewEvent(string key, float value, bool logToFile = true) {
		GA.API.Design.NewEvent (key, value);
	}
}
