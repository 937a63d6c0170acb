/*
 * Exercises the live-data table service, the save-file manager, the analytics tracker and an
 * example analytics logger against the scene host. The live-data tests serve tab-separated tables
 * from an HTTP listener on the loopback, point a service at a main table written to a temp folder,
 * and pump frames until downloads land. The listener thread records each fetch in the shared
 * requests dictionary. The save tests write under the same temp folder through a disk proxy and
 * delete it at the end. The tracker tests build manager singletons, raise game events and read
 * back what the analytics queue recorded.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using IXRORA.Save;
using IXRORA.Services;
using IXRORA.Services.Events;
using IXRORA.Utilities;
using UnityEngine;
using Xunit;

public class DataTests : Scene
{
	/// <summary>
	/// A fresh GUID for each test instance keeps one test's main table and save files apart from
	/// another's.
	/// </summary>
	readonly string folder = Path.Combine(Path.GetTempPath(), "pinball-tests-" + Guid.NewGuid().ToString("N"));
	/// <summary>
	/// Fetch count per request path, written by the listener thread and read by the version test to
	/// count downloads.
	/// </summary>
	readonly Dictionary<string, int> requests = new Dictionary<string, int>();

	/// <summary>
	/// Serves the given pages on this machine's loopback and counts the requests for each.
	/// </summary>
	string Serve(Dictionary<string, string> pages)
	{
		// Next's upper bound is exclusive, so the port falls between 20000 and 59999.
		int port = new System.Random().Next(20000, 60000);
		var listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		// The thread is a background thread, so it can't keep the test process alive; GetContext
		// blocks until the next request arrives.
		new Thread(() =>
		{
			while (true)
			{
				HttpListenerContext c = listener.GetContext();
				// Paths not listed in pages are neither counted nor given a body.
				if (!pages.ContainsKey(c.Request.Url.AbsolutePath))
					continue;
				string path = c.Request.Url.AbsolutePath;
				// The lock serialises updates to the count: the first hit on a path stores 1 and
				// each later hit adds one.
				lock (requests)
					requests[path] = requests.TryGetValue(path, out int n) ? n + 1 : 1;
				// The body is read at request time, so a test can change a page between services
				// and the next fetch sees the new text.
				byte[] body = Encoding.UTF8.GetBytes(pages[path]);
				c.Response.OutputStream.Write(body, 0, body.Length);
				c.Response.Close();
			}
		}) { IsBackground = true }.Start();
		// No trailing slash; MainTable appends paths such as /sheet.
		return "http://127.0.0.1:" + port;
	}

	/// <summary>
	/// Builds the service inactive, fills in its URL and bundled tables (each string becomes a
	/// TextAsset), then activates it so start-up sees those fields. A null url is passed straight
	/// through as dataURL.
	/// </summary>
	LiveDataService Service(string url, params string[] tables)
	{
		var go = Make("LiveData", typeof(LiveDataService));
		var service = go.GetComponent<LiveDataService>();
		service.dataURL = url;
		service.dataFiles = tables.Select(t => new TextAsset(t)).ToArray();
		go.SetActive(true);
		return service;
	}

	/// <summary>
	/// Pumps at most 2000 frames with a 5 ms sleep between them and stops as soon as done returns
	/// true. It doesn't fail on timeout, so the assertions that follow report the failure.
	/// </summary>
	static void Until(Func<bool> done)
	{
		for (int i = 0; i < 2000 && !done(); i++)
		{
			Host.Step();
			Thread.Sleep(5);
		}
	}

	/// <summary>
	/// The main table has a header and three rows: a link to the server's /sheet page at the given
	/// version, a link to /notes at version -1, and a plain Gold row with value 99. Returning a
	/// file URI lets the service read it like any other URL.
	/// </summary>
	string MainTable(string server, int version)
	{
		Directory.CreateDirectory(folder);
		string file = Path.Combine(folder, "main.tsv");
		File.WriteAllText(file, "key\tversion\tvalue\n" + server + "/sheet\t" + version + "\t\n" + server + "/notes\t-1\t\nGold\t\t99\n");
		return new Uri(file).AbsoluteUri;
	}

	[Fact]
	public void LiveDataServiceLayersBundledCachedAndDownloadedTables()
	{
		// Seeds the cache key lds2. The first assertion reads bomb's cost as 120 from it, not the
		// bundled 150, so cached rows override bundled ones.
		PlayerPrefs.SetString("lds2", "bomb!@!cost%^%120^&^@#@");
		string server = Serve(new Dictionary<string, string> { { "/sheet", "key\tvalue\nSword\t5\n" } });
		int raised = 0, direct = 0;
		Events.EventDelegate<LiveDataUpdatedEvent> onUpdated = e => raised++;
		Events.instance.AddListener(onUpdated);
		// The bundled Shield row has no values, yet the reload check below still finds its key.
		LiveDataService service = Service(MainTable(server, 1), "key\tname\tcost\nBomb\tFire Bomb\t150\nShield\n");
		service.eventDataUpdated += s => direct++;
		// Keys and column names match regardless of case, as the BOMB/Cost and bomb/name lookups
		// show.
		Assert.Equal("120", service.GetValue("BOMB", "Cost"));
		Assert.Equal("Fire Bomb", service.GetValue("bomb", "name"));
		Until(() => service.ContainsKey("sword"));
		// One more frame before the listener is removed, so updates raised on that frame are
		// counted.
		Host.Step();
		Events.instance.RemoveListener(onUpdated);
		Assert.Equal("99", service.GetValue("gold", "VALUE"));
		Assert.Equal("5", service.GetValue("Sword", "value"));
		Assert.True(service.ContainsKey("SWORD", "Value"));
		// ContainsKey with a column checks that key's own row: cost belongs to bomb's table, not
		// to the downloaded sword row.
		Assert.False(service.ContainsKey("sword", "cost"));
		// The global event and the service's own delegate each saw the same two updates.
		Assert.Equal(2, raised);
		Assert.Equal(2, direct);

		// The next service has no bundled tables and no URL, so sword, bomb and shield can only
		// come from what the first service cached.
		UnityEngine.Object.Destroy(service.gameObject);
		Host.Step();
		LiveDataService next = Service(null);
		Assert.Equal("5", next.GetValue("sword", "value"));
		Assert.Contains("key: bomb values: ", next.DataDump());
		Assert.True(next.ContainsKey("shield"));
	}

	[Fact]
	public void LiveDataServiceFollowsLinksByVersionAndSkipsComments()
	{
		// An empty cache forces the first service to download.
		PlayerPrefs.SetString("lds2", "");
		// Bodies start empty and are filled for each version. The listener shares this dictionary,
		// so an edit takes effect on the next request.
		var pages = new Dictionary<string, string> { { "/sheet", "" }, { "/notes", "" } };
		string server = Serve(pages);
		// Two services per version: the first should download /sheet, the second should reuse the
		// cached copy because the version in the main table is unchanged.
		for (int version = 1; version <= 2; version++)
		{
			pages["/sheet"] = "key\tvalue\nSword\t" + version + "\n";
			for (int run = 0; run < 2; run++)
			{
				LiveDataService service = Service(MainTable(server, version));
				// Waiting for the value to equal the current version makes sure the version 2
				// download replaced the cached version 1 row.
				Until(() => service.ContainsKey("sword") && service.GetValue("sword", "value") == version.ToString());
				// Extra frames give a service time to fetch again if it would, so the counts
				// reflect whole runs.
				Frames(10);
				UnityEngine.Object.Destroy(service.gameObject);
				Host.Step();
			}
		}
		// Four services, two fetches: one for each version, none for the repeat runs, and none for
		// the -1 notes link.
		Assert.Equal(2, requests["/sheet"]);
		Assert.False(requests.ContainsKey("/notes"));
	}

	[Fact]
	public void SaveFileManagerWritesPendingFilesAndReadsThemBack()
	{
		int completed = 0;
		Events.EventDelegate<SaveCompleteEvent> onSaved = e => completed++;
		Events.instance.AddListener(onSaved);
		// A file?tag= key names one value inside a file. Values stay pending until SavePending
		// writes them.
		var saves = new SaveFileManager(new DiskFileProxy(folder));
		saves.Save(5, "player?tag=gold");
		saves.Save("Ann", "player?tag=name");
		saves.Save(new[] { 1, 2 }, "player?tag=items");
		// File, tag and value given as separate arguments land in the same place as the
		// options?tag=music form read back below.
		saves.Save("options", "music", true);
		saves.SavePending();
		saves.SavePending();
		Events.instance.RemoveListener(onSaved);
		Assert.Equal(2, completed);
		// A second manager on the same folder adds level to player, and the reload below still
		// reads gold, so the file on disk keeps both the old and the new tags.
		var more = new SaveFileManager(new DiskFileProxy(folder));
		more.Save(2, "player?tag=level");
		more.SavePending();

		var loaded = new SaveFileManager(new DiskFileProxy(folder));
		Assert.True(loaded.Exists("player"));
		// Exists answers from disk without loading the file, so IsFileLoaded stays false until the
		// first load.
		Assert.False(loaded.IsFileLoaded("player"));
		Assert.Equal(5, loaded.LoadInt("player?tag=gold"));
		Assert.Equal(2, loaded.LoadInt("player?tag=level"));
		Assert.Equal("Ann", loaded.LoadString("player?tag=name"));
		Assert.Equal(new[] { 1, 2 }, loaded.LoadIntArray("player?tag=items"));
		Assert.True(loaded.LoadBool("options?tag=music"));
		// A missing tag in an existing file gives the supplied default.
		Assert.Equal(0.5f, loaded.Load<float>("options", "volume", 0.5f));
		// LoadSafe falls back when the stored value (here a string) isn't the requested type;
		// LoadArraySafe falls back when the tag is absent.
		Assert.Equal(7, loaded.LoadSafe("player?tag=name", 7));
		Assert.Equal(new[] { "x" }, loaded.LoadArraySafe("player?tag=none", new[] { "x" }));

		// The raw bytes of the player file, written back below with SerializeInFile, make gold
		// readable again without a fresh Save.
		byte[] copy = loaded.GetSaveGameData("player");
		loaded.Delete("player");
		Assert.False(loaded.Exists("player"));
		// After Delete, loading gives the type's default, 0.
		Assert.Equal(0, loaded.LoadInt("player?tag=gold"));
		loaded.SerializeInFile("player", copy);
		Assert.Equal(5, loaded.LoadInt("player?tag=gold"));
		// The default options file reads music as false but isn't on disk: after ClearAll drops
		// loaded files, the next load reads the stored true again.
		loaded.CreateDefaultFile("options");
		Assert.False(loaded.LoadSafe("options?tag=music", false));
		loaded.ClearAll();
		Assert.False(loaded.IsFileLoaded("options"));
		Assert.True(loaded.LoadBool("options?tag=music"));
		Directory.Delete(folder, true);
	}

	[Fact]
	public void SaveFileManagerParsesTagsAndFallsBackOnMissingFiles()
	{
		// With no file, loads give defaults: null bytes, 0, an empty array, or the fallback passed
		// in.
		var saves = new SaveFileManager(new DiskFileProxy(folder));
		Assert.Null(saves.GetSaveGameData("none"));
		Assert.Equal(0, saves.LoadInt("none?tag=gold"));
		Assert.Empty(saves.LoadFloatArray("none?tag=list"));
		Assert.Equal("d", saves.Load<string>("none", "name", "d"));
		// A value saved with no tag is the whole file. Asking for a tag throws
		// KeyNotFoundException, an empty tag reads the whole value, and LoadSafe turns the throw
		// into its fallback.
		saves.Save(3, "whole");
		Assert.Throws<KeyNotFoundException>(() => saves.LoadInt("whole?tag=gold"));
		Assert.Equal(3, saves.LoadInt("whole"));
		Assert.Equal(3, saves.LoadSafe("whole?tag=", -1));
		Assert.Equal(-1, saves.LoadSafe<int>("whole?tag=gold", -1));
		// Asking for an array where a single int is stored gives the fallback.
		Assert.Equal(new bool[0], saves.LoadArraySafe("whole", new bool[0]));
		Directory.Delete(folder, true);
	}

	/// <summary>
	/// Puts the three managers on one object, sets the level info, adds the tracker, empties the
	/// recorded analytics, then steps once before the test raises its events.
	/// </summary>
	static void Level(int level, int playfield, bool arcade)
	{
		new GameObject("Managers", typeof(StatManager), typeof(LevelManager), typeof(UpgradeManager));
		LevelManager.Instance.currentLevelInfo = new LevelInfo { levelIndex = level, playfieldIndex = playfield, isMainLevelInfo = true, isArcadeMode = arcade };
		new GameObject("Tracker", typeof(GameAnayticsGameEventTracker));
		GA_Queue.sent.Clear();
		Host.Step();
	}

	static float Sent(string name)
	{
		// Single throws unless exactly one event has that name, so each Sent call also checks for
		// duplicates.
		return GA_Queue.sent.Single(e => e.Key == name).Value;
	}

	[Fact]
	public void TrackerSendsLevelEventsByPlayfieldAndStat()
	{
		Level(0, 2, false);
		StatManager.Instance.MasterGold = 120;
		Events.instance.Raise(new LevelStartedEvent());
		// Level 0 on playfield 2 is named 1A Main Square First, followed by (0-2-0). Each stat
		// goes out under two key orders.
		Assert.Equal(120f, Sent("PLAYFIELD:1A Main Square First (0-2-0):STARTED:GOLD"));
		Assert.Equal(120f, Sent("PLAYFIELD:GOLD:1A Main Square First (0-2-0):STARTED"));
		// A non-arcade start reports no score.
		Assert.DoesNotContain(GA_Queue.sent, e => e.Key.Contains("SCORE"));

		StatManager.Instance.MasterGold = 170;
		Events.instance.Raise(new LevelSucceededEvent());
		// Success events go out two frames later, not at once. SUCCEEDED_DELTA is the gold gained
		// since the start, 170 − 120 = 50, while SUCCEEDED carries the total, 170.
		Assert.DoesNotContain(GA_Queue.sent, e => e.Key.Contains("SUCCEEDED"));
		Frames(2);
		Assert.Equal(50f, Sent("PLAYFIELD:1A Main Square First (0-2-0):SUCCEEDED_DELTA:GOLD"));
		Assert.Equal(170f, Sent("PLAYFIELD:GOLD:1A Main Square First (0-2-0):SUCCEEDED"));

		StatManager.Instance.deaths = 2;
		LevelManager.Instance.GameOver();
		// The deaths delta is 2, the count set after the start.
		Assert.Equal(2f, Sent("PLAYFIELD:DEATHS:1A Main Square First (0-2-0):FAILED_DELTA"));
		Events.instance.Raise(new LevelAbortedEvent());
		Events.instance.Raise(new LevelRestartedEvent());
		// Both abort and restart send a QUIT, so the same key appears twice.
		Assert.Equal(2, GA_Queue.sent.Count(e => e.Key == "PLAYFIELD:1A Main Square First (0-2-0):QUIT:GOLD"));

		UpgradeManager.Instance.characters = new[] { new UpgradeCharacter { portraitName = "Knight", upgrades = new[] { new UpgradeItem { itemName = "Sword" } } } };
		Events.instance.Raise(new UpgradePurchasedEvent());
		// The purchase key uses the character's portrait name and the item name, and the value is
		// the current gold, 170.
		Assert.Equal(170f, Sent("PURCHASE:Knight:Sword:GOLD"));
		Assert.Equal(170f, Sent("PURCHASE:GOLD:Knight:Sword"));
	}

	[Fact]
	public void TrackerFiltersByModeAndNamesUnknownLevels()
	{
		// Level 9 has no name, so it's reported as UNKNOWN LEVEL. Arcade mode reports score and
		// mana but no gold, and no score on a start.
		Level(9, 1, true);
		StatManager.Instance.LevelScore = 300;
		LevelManager.Instance.GameOver();
		Assert.Equal(300f, Sent("PLAYFIELD:UNKNOWN LEVEL (9-1-0):FAILED:SCORE"));
		Assert.DoesNotContain(GA_Queue.sent, e => e.Key.Contains("GOLD"));
		Assert.Contains(GA_Queue.sent, e => e.Key == "PLAYFIELD:UNKNOWN LEVEL (9-1-0):FAILED_DELTA:MANA_USED");
		Events.instance.Raise(new LevelStartedEvent());
		Assert.DoesNotContain(GA_Queue.sent, e => e.Key.Contains("STARTED:SCORE"));
	}

	[Fact]
	public void ExampleAnalyticsServiceLogsPayloadsInDebugOnly()
	{
		// Logging happens only while DebugUtils.showDebug is on, and Scene's constructor turns it
		// off, so the quiet payload raised first leaves no log line.
		new ExampleAnalyticsService();
		Events.instance.Raise(new AnalyticEvent { payload = "quiet" });
		DebugUtils.showDebug = true;
		Events.instance.Raise(new AnalyticEvent { payload = "loud" });
		Assert.DoesNotContain("quiet", log.ToString());
		Assert.Contains("-- OnAlanlyticEvent: loud", log.ToString());
	}
}
