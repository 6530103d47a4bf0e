using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

// The ad server stand-in (stubs/AdServer), started once in this process on a free 127.0.0.1 port. It serves a
// temp copy of its data folder, to which tests add their own files; http_proxy points the game's fixed ad
// addresses at it before the first WWW request (HttpClient reads the proxy once, at its first request).
static class AdServer
{
	static readonly Lazy<string> dataDir = new Lazy<string>(Start);
	static readonly ConcurrentQueue<string> requests = new ConcurrentQueue<string>();

	public static void Ensure() { _ = dataDir.Value; }

	// Writes data/<path> (e.g. "api/v1/7/android"), served from then on.
	public static void Serve(string path, string content)
	{
		string file = Path.Combine(dataDir.Value, path);
		Directory.CreateDirectory(Path.GetDirectoryName(file));
		File.WriteAllText(file, content);
	}

	// The server's log lines since the last call ("POST /api/v1/update_showed 200 url=...").
	public static List<string> TakeRequests()
	{
		var lines = new List<string>();
		while (requests.TryDequeue(out string line)) lines.Add(line);
		return lines;
	}

	static string Start()
	{
		string dir = Path.Combine(Path.GetTempPath(), "adserver-" + Guid.NewGuid().ToString("N"));
		Copy(Path.Combine(AppContext.BaseDirectory, "data"), dir);
		AppDomain.CurrentDomain.ProcessExit += (s, e) => { try { Directory.Delete(dir, true); } catch (IOException) { } };
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + port);
		Environment.SetEnvironmentVariable("no_proxy", null);
		Environment.SetEnvironmentVariable("NO_PROXY", null);
		// The server logs each request on the console: keep those lines for the tests.
		Console.SetOut(new Tee(Console.Out));
		MethodInfo main = Assembly.Load("AdServer").EntryPoint;
		var thread = new Thread(() =>
		{
			try { main.Invoke(null, new object[] { new[] { port.ToString(), dir } }); }
			catch (Exception e) { Console.Error.WriteLine("ad server stand-in: " + e.InnerException?.Message); }
		}) { IsBackground = true };
		thread.Start();
		var until = DateTime.UtcNow.AddSeconds(10);
		while (true)
		{
			try { using (new TcpClient("127.0.0.1", port)) break; }
			catch (SocketException) when (thread.IsAlive && DateTime.UtcNow < until) { Thread.Sleep(20); }
		}
		var www = new WWW("http://ads.example/api/v1/1/android");
		Assert.True(StandIn.WaitForRequests(10) && www.error == null,
			"WWW did not reach the ad server stand-in through http_proxy (a request sent before it was set?): " + www.error);
		return dir;
	}

	static void Copy(string from, string to)
	{
		foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
		{
			string target = Path.Combine(to, Path.GetRelativePath(from, file));
			Directory.CreateDirectory(Path.GetDirectoryName(target));
			File.Copy(file, target);
		}
	}

	sealed class Tee : TextWriter
	{
		readonly TextWriter output;
		public Tee(TextWriter output) { this.output = output; }
		public override Encoding Encoding { get { return output.Encoding; } }
		public override void Write(char value) { output.Write(value); }
		public override void Write(string value) { output.Write(value); }
		public override void WriteLine(string value)
		{
			if (value != null && (value.StartsWith("GET /") || value.StartsWith("POST /"))) requests.Enqueue(value);
			output.WriteLine(value);
		}
	}
}

// Ad tests: the server stand-in up, and helpers to build the ad objects as the first scene holds them.
public abstract class AdTest : StandInTest
{
	protected AdTest()
	{
		AdServer.Ensure();
		AdServer.TakeRequests();
	}

	// Frames, each after the web requests started so far have ended (bounded).
	protected static void Run(int frames)
	{
		for (int i = 0; i < frames; i++)
		{
			Assert.True(StandIn.WaitForRequests(5), "a web request did not end");
			StandIn.Frame();
		}
	}

	protected static void RunSeconds(float seconds) { Run(Mathf.RoundToInt(seconds / StandIn.FrameTime)); }

	protected static T Add<T>(string name, Transform parent = null) where T : Component
	{
		var go = new GameObject(name);
		go.transform.parent = parent;
		return go.AddComponent<T>();
	}

	// "MobileAd": AdController with its AdCampaignController and AppInstalledCheck; networks as children.
	protected static AdController MobileAd(string gameId = "1", string campaignId = "11")
	{
		var go = new GameObject("MobileAd");
		AdController ac = go.AddComponent<AdController>();
		ac.gameID = gameId;
		ac.CrossPromoAds = new List<CrossPromoAds>();
		go.GetComponent<AdCampaignController>().campaignID = campaignId;
		return ac;
	}

	// The shipped networks: Vungle, and the ZendeRo interstitial with its own campaign controller.
	protected static ZendeRoController RealNetworks(AdController ac)
	{
		Add<VungleController>("Vungle", ac.transform);
		ZendeRoController z = Add<ZendeRoController>("ZendeRo", ac.transform);
		z.GetComponent<AdCampaignController>().interstitial = true;
		z.frame = Blank(100, 100);
		z.close = Blank(20, 20);
		z.dim = Blank(4, 4);
		return z;
	}

	protected static Sprite Blank(int w, int h)
	{
		return Sprite.Create(new Texture2D(w, h), new Rect(0, 0, w, h), Vector2.one / 2);
	}

	// Loads a scene "name" built by build (inside the scene load, so Awake runs after it), then runs frames.
	protected static void Open(string name, Action build, int frames = 10)
	{
		StandIn.RegisterScene(name, build);
		StandIn.LoadScene(name);
		Run(frames);
	}

	protected static void NoExceptions()
	{
		Assert.DoesNotContain(StandIn.Logs, l => l.StartsWith("Exception:"));
	}
}

// The methods a scene's Message lists name: each call is kept.
public class Recorder : MonoBehaviour
{
	public readonly List<string> Calls = new List<string>();
	public void Done() { Calls.Add("done"); }
	public void VideoDone() { Calls.Add("videodone"); }
	public void Reward() { Calls.Add("reward"); }
	public void NoAd() { Calls.Add("noad"); }
	public int Count(string call) { return Calls.Count(c => c == call); }
}

// An ad network's wrapper as the scene would hold one: answers each cache at once ("loaded", "failed") or
// never (""); every call is kept; a shown ad ends at once.
public class FakeNetwork : MonoBehaviour, IAdNetwork
{
	public string netName = "admob";
	public string answer = "loaded";
	public readonly List<string> Calls = new List<string>();

	public event EventHandler<AdEventParams> onAdLoaded, onAdFailedToLoad, adDoneShowing;
	public event EventHandler<RewardVidData> rewardVidDone;

	void Cache(AdController.TypeOfAd type, string call)
	{
		Calls.Add(call);
		if (answer == "loaded") onAdLoaded?.Invoke(this, new AdEventParams(type));
		else if (answer == "failed") onAdFailedToLoad?.Invoke(this, new AdEventParams(type));
	}

	public void cacheBanner() { Cache(AdController.TypeOfAd.Banner, "cacheBanner"); }
	public void showBanner() { Calls.Add("showBanner"); }
	public void hideBanner() { Calls.Add("hideBanner"); }
	public void cacheRewardVideo() { Cache(AdController.TypeOfAd.RewardVideo, "cacheRewardVideo"); }
	public void showRewardVideo()
	{
		Calls.Add("showRewardVideo");
		rewardVidDone?.Invoke(this, new RewardVidData(""));
		adDoneShowing?.Invoke(this, new AdEventParams(AdController.TypeOfAd.RewardVideo));
	}
	public void cacheInterstitial() { Cache(AdController.TypeOfAd.Iterstitial, "cacheInterstitial"); }
	public void showInterstitial()
	{
		Calls.Add("showInterstitial");
		adDoneShowing?.Invoke(this, new AdEventParams(AdController.TypeOfAd.Iterstitial));
	}
	public bool hasVideoAd() { return true; }
	public bool hasInterstitialAd() { return true; }
	public bool hasBannerAd() { return true; }
	public void init() { Calls.Add("init"); }
	public string getName() { return netName; }
	public int Count(string call) { return Calls.Count(c => c == call); }
}
