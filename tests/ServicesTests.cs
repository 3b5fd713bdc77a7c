/*
 * Boot is held back so the constructor can set up first. It starts a loopback TcpListener that
 * answers every HTTP request with 200, points http_proxy at it, copies Assets/Resources into a
 * fresh temp folder with map1 holding LEVEL, and moves Application.dataPath there. Dispose
 * restores the proxy, the data path and the failure flags, and deletes the folder. Tests wait in
 * Online for AdsManager to enable, then check ad pacing and fallback, Flurry events, screenshots,
 * BestMovements and small components.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using ChartboostSDK;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

/// <summary>
/// Ads, analytics, screen capture, editor tools and the small components. Each test
/// runs with a loopback web responder behind http_proxy and a scratch copy of the Assets folder.
/// </summary>
public class ServicesTests : Play, IDisposable
{
	// Two A relics a cell apart on a row of blocks: one swipe clears the level (thresholds 4 and 4).
	const string LEVEL = "96i3A1A99993404";

	/// <summary>
	/// Port 0 lets the system pick a free port, which is read back for http_proxy.
	/// </summary>
	readonly TcpListener responder = new TcpListener(IPAddress.Loopback, 0);
	readonly string proxy = Environment.GetEnvironmentVariable("http_proxy");
	readonly string assets = Application.dataPath;
	/// <summary>
	/// A GUID name gives each test its own scratch folder.
	/// </summary>
	readonly string temp = Path.Combine(Path.GetTempPath(), "services-" + Guid.NewGuid().ToString("N"));

	public ServicesTests() : base(false)
	{
		responder.Start();
		// Runs until Stop makes the pending accept throw; Answer's catch swallows that.
		Task.Run(Answer);
		Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + ((IPEndPoint)responder.LocalEndpoint).Port);
		// GetRelativePath keeps the subfolders, and writing map1 afterwards makes level 1 LEVEL.
		foreach (var f in Directory.GetFiles(Path.Combine(assets, "Resources"), "*", SearchOption.AllDirectories))
			Copy(f, Path.Combine(temp, "Assets", Path.GetRelativePath(assets, f)));
		Directory.CreateDirectory(Path.Combine(temp, "Assets", "Resources", "Maps"));
		File.WriteAllText(MapFile(1), LEVEL);
		Application.dataPath = Path.Combine(temp, "Assets");
		InterstitialAd.failLoads = Chartboost.failLoads = false;
		pelrorix.VolumeManager.volume = 9;
		Host.Boot();
	}

	/// <summary>
	/// Re-listing IDisposable maps Dispose to this method, so it must call Play's Engine reset
	/// itself.
	/// </summary>
	public new void Dispose()
	{
		base.Dispose();
		responder.Stop();
		Environment.SetEnvironmentVariable("http_proxy", proxy);
		Application.dataPath = assets;
		InterstitialAd.failLoads = Chartboost.failLoads = false;
		Directory.Delete(temp, true);
	}

	static void Copy(string from, string to)
	{
		Directory.CreateDirectory(Path.GetDirectoryName(to));
		File.Copy(from, to);
	}

	string MapFile(int map) { return Path.Combine(temp, "Assets", "Resources", "Maps", "map" + map + ".txt"); }

	// Answers 200 to any request, proxied or not.
	async Task Answer()
	{
		try
		{
			while (true)
			{
				var client = await responder.AcceptTcpClientAsync();
				_ = Task.Run(() =>
				{
					using (client)
					{
						var s = client.GetStream();
						var head = new StringBuilder();
						var buf = new byte[1024];
						int n;
						// Reads until the blank line ending the headers, or until the client
						// closes. The body is ignored, and Content-Length 2 matches "ok".
						while (!head.ToString().Contains("\r\n\r\n") && (n = s.Read(buf, 0, buf.Length)) > 0)
							head.Append(Encoding.ASCII.GetString(buf, 0, n));
						var ok = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 2\r\nConnection: close\r\n\r\nok");
						s.Write(ok, 0, ok.Length);
					}
				});
			}
		}
		catch (Exception) { }
	}

	/// <summary>Runs frames (and lets the request's real time pass) until the ads' connection check is answered.</summary>
	static void Online()
	{
		Wait(3);
		// At most 100 rounds of 20 ms sleep plus 0.1 s of frames, about 2 s of real time, before
		// the assert fails.
		for (int i = 0; i < 100 && !AdsManager.instance.enabled; i++)
		{
			Thread.Sleep(20);
			Wait(0.1f);
		}
		Assert.True(AdsManager.instance.enabled);
	}

	static void Restart() { Run("click restart", "wait 0.5"); }

	/// <summary>
	/// An empty network matches every shown ad.
	/// </summary>
	static int Shown(string network) { return Debug.lines.Count(l => l.StartsWith("Ad shown: " + network)); }

	[Fact]
	public void InterstitialShowsOnLevelLoadsButTheFirstAndNeverTwiceIn16Seconds()
	{
		Assert.False(AdsManager.instance.enabled);
		Online();
		// The first level load shows no ad; the restart after it does.
		Tap(Find("1"));
		Wait(0.5f);
		Assert.Equal(0, Shown(""));
		Restart();
		Assert.Equal(1, Shown("AdMob interstitial"));
		// The next ad loads 20 s after the first; a request that finds none still starts the 16 s.
		foreach (var wait in new[] { 10, 6, 5 })
		{
			Wait(wait);
			Restart();
			Assert.Equal(1, Shown("AdMob"));
		}
		Wait(12);
		Restart();
		Assert.Equal(2, Shown("AdMob"));
		// noAdsNextSeconds 30 blocks the restart 20 s later. After 11 more seconds disableAds
		// blocks the next one, and enableAds lets the third ad through.
		Run("call AdsManager AdsManager noAdsNextSeconds 30", "wait 20");
		Restart();
		Assert.Equal(2, Shown("AdMob"));
		Run("wait 11", "call AdsManager AdsManager disableAds");
		Restart();
		Run("wait 2", "call AdsManager AdsManager enableAds");
		Restart();
		Assert.Equal(3, Shown("AdMob"));
		NoErrors();
	}

	[Fact]
	public void LoadFailuresMoveToChartboostWhichChartboostFirstAndOnlyChartboostModesStartWith()
	{
		// With AdMob loads failing, no ad shows at first; 60 s later Chartboost's Default
		// interstitial does.
		InterstitialAd.failLoads = true;
		Online();
		Tap(Find("1"));
		Restart();
		Assert.Equal(0, Shown(""));
		Wait(60);
		Restart();
		Assert.Equal(1, Shown("Chartboost interstitial Default"));

		// New launches with the menu scene's AdsManager set to chartboostFirst, then onlyChartboost:
		// Chartboost before any failure, and AdMob never.
		InterstitialAd.failLoads = false;
		foreach (var mode in new[] { "chartboostFirst", "onlyChartboost" })
		{
			Debug.lines.Clear();
			Host.Boot("set AdsManager AdsManager mode " + mode);
			Online();
			Tap(Find("1"));
			Restart();
			Assert.Equal(1, Shown("Chartboost"));
			Assert.Equal(0, Shown("AdMob"));
		}
		NoErrors();
	}

	[Fact]
	public void FlurryReportsSessionsAndGameEventsWithTheirParameters()
	{
		// Boot starts a session and sends OpenGame. The level load sends StartGame_1. A 100-pixel
		// swipe on the leftmost A clears LEVEL in one move, which sends EndGame_1 with 3 stars.
		Assert.True(Printed("Flurry: session started ANDROID_FLURRY_KEY"));
		Assert.True(Printed("Flurry: event OpenGame {Platform=googlePlay}"));
		Tap(Find("1"));
		Wait(1);
		Assert.True(Printed("Flurry: event StartGame_1"));
		var left = Engine.FindAll("A").OrderBy(a => a.transform.position.x).First();
		Swipe(left, 100, 0.1f);
		Wait(4);
		Assert.True(Printed("Flurry: event EndGame_1 {stars=3, movs=1}"));
		// pause ends the session and resume starts a second. quit ends it again as the last log
		// line.
		Run("pause");
		Assert.Equal("Flurry: session ended", Debug.lines.Last());
		Run("resume");
		Assert.Equal(2, Debug.lines.Count(l => l == "Flurry: session started ANDROID_FLURRY_KEY"));
		Assert.False(Host.Run("quit"));
		Assert.Equal("Flurry: session ended", Debug.lines.Last());
		NoErrors();
	}

	[Fact]
	public void ScreenshotIsAPngOfTheScreenBesideAssets()
	{
		Run("screen 720 1280", "set \"Main Camera\" ScreenCapture screenshot true");
		// The file lands in the folder that holds Assets. Bytes 16 to 23 of a PNG hold its width
		// and height, compared here against the 720 by 1280 screen.
		var png = File.ReadAllBytes(Path.Combine(temp, "screenshot.png"));
		Assert.Equal(new byte[] { 0, 0, 2, 208, 0, 0, 5, 0 }, png.Skip(16).Take(8));
		NoErrors();
	}

	[Fact]
	public void BestMovementsListsRecordsAndRewritesMapThresholds()
	{
		File.WriteAllText(MapFile(24), "96i3B1B99993404");
		// The record key is map 24's text without its last two characters. printMapRecords lists
		// map 24 with 7 and skips map 1, which has none.
		PlayerPrefs.SetInt("96i3B1B999934", 7);
		Run("call BestMovements printMapRecords");
		Assert.True(Printed("Map24: 7"));
		Assert.False(Printed("Map1:"));
		Run("call BestMovements setStarMovements");
		// setStarMovements rewrites the end of map 24's file, where its thresholds sit, from the
		// record.
		Assert.Equal("96i3B1B9999350J", File.ReadAllText(MapFile(24)));
		NoErrors();
	}

	[Fact]
	public void SmallComponentsWorkWhereTheScenesCarryThem()
	{
		var settings = Find("settings");
		Assert.Null(settings.GetComponent<SpritePosition>());
		// Without SpritePosition, settings still sits at the top right of the 1080 by 1920 screen.
		Assert.True(ScreenOf(settings).x > 900 && ScreenOf(settings).y > 1700);
		Assert.NotEqual(1f, Find("TitleCanvas").transform.localScale.x);

		Tap(Find("1"));
		Wait(0.5f);
		// The bulb pulses beyond scale 1.05. The back prompt's popup is destroyed after 4.5 s.
		Assert.True(Find("bulb").transform.localScale.x > 1.05f);
		Run("key escape");
		Assert.Equal("Pres back again to go back", Find<UnityEngine.UI.Text>("popupText").text);
		Wait(4.5f);
		Assert.Null(Find("PopupText(Clone)"));
		Run("click bulb", "wait 0.3");
		var dot = Find<UnityEngine.UI.Image>("dot1");
		float light = dot.color.r;
		Wait(0.2f);
		Assert.NotEqual(light, dot.color.r);
		// The solution menu's dots change red over 0.2 s and differ from each other.
		Assert.NotEqual(dot.color.r, Find<UnityEngine.UI.Image>("dot2").color.r);

		// Two escapes in a row leave the game, and the Spanish menu title shows.
		Run("lang Spanish", "key escape", "key escape", "wait 0.5");
		Assert.Equal("Elige un nivel", Find<UnityEngine.UI.Text>("title").text);
		var p = ScreenOf(Find("settings"));
		// Holding a touch on settings greys it, leaving its scale above 0.9. Releasing returns it
		// to white at 0.8.
		Run($"touch 0 {p.x} {p.y}", "wait 1");
		Assert.Equal(Color.gray, Find<SpriteRenderer>("settings").color);
		Assert.True(Find("settings").transform.localScale.x > 0.9f);
		Run("up 0", "wait 1");
		Assert.Equal(Color.white, Find<SpriteRenderer>("settings").color);
		Assert.Equal(0.8f, Find("settings").transform.localScale.x, 3);

		var teleport = new GameObject("teleport");
		teleport.AddComponent<TextMesh>();
		teleport.AddComponent<EditorTeleport>();
		// incNum counts up to 12, and the thirteenth call wraps back to 0.
		for (int i = 0; i < 12; i++) Run("call teleport EditorTeleport incNum");
		Assert.Equal("12", teleport.GetComponent<TextMesh>().text);
		Run("call teleport EditorTeleport incNum");
		Assert.Equal("0", teleport.GetComponent<TextMesh>().text);
		NoErrors();
	}
}
