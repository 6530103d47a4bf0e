using UnityEngine;

/// <summary>
/// Carries a loaded banner texture. ZendeRoController destroys it once a different texture replaces
/// it.
/// </summary>
public class AdCampaignData : System.EventArgs {
	public AdCampaignData(Texture2D data) {
		this.texture = data;
	}

	public Texture2D texture {
		get; private set;
	}
}
