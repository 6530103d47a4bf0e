/// <summary>
/// Pairs one network with selection weights per ad type (zero keeps it out of random picks) and
/// failure counts that reset on load; the constructor takes interstitial weight before banner.
/// </summary>
public class AdNetwork{
	public IAdNetwork adNetwork;
	public int bannerW;
	public int interstitialW;
	public int rewardW;
	
	public int bannerFails;
	public int interstitialFails;
	public int rewardVideoFails;

	public AdNetwork(IAdNetwork adNetwork, int interstitialW, int bannerW, int rewardW)
	{
		this.adNetwork = adNetwork;
		this.bannerW = bannerW;
		this.interstitialW = interstitialW;
		this.rewardW = rewardW;
		bannerFails = 0;
		interstitialFails = 0;
		rewardVideoFails = 0;
	}
}
