// Stand-in for the AdMob plug-in's banner: its load ends on the next frame (through StandIn.Updating),
// then it shows itself when ShowOnLoad. Nothing is drawn; IsOnScreen is the state.
using UnityEngine;

public class GoogleMobileAdBanner
{
	public readonly int id;
	public readonly TextAnchor anchor;
	public readonly GADBannerSize size;
	public bool ShowOnLoad = true;

	readonly int createdFrame;

	public bool IsLoaded { get; private set; }
	public bool IsOnScreen { get; private set; }

	public GoogleMobileAdBanner(int id, TextAnchor anchor, GADBannerSize size)
	{
		this.id = id;
		this.anchor = anchor;
		this.size = size;
		createdFrame = Time.frameCount;
		StandIn.Updating += OnFrame;
	}

	void OnFrame()
	{
		if (Time.frameCount == createdFrame)
		{
			return;
		}
		StandIn.Updating -= OnFrame;
		IsLoaded = true;
		if (ShowOnLoad)
		{
			Show();
		}
	}

	// A banner not loaded yet shows once it is.
	public void Show()
	{
		if (!IsLoaded)
		{
			ShowOnLoad = true;
			return;
		}
		IsOnScreen = true;
	}

	public void Hide()
	{
		IsOnScreen = false;
	}
}
