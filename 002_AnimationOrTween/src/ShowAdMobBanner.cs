/*
 * Keeps one mobile ad banner per loaded scene in a static dictionary keyed by scene name, so every
 * instance in a scene drives the same banner. cacheBanner creates it hidden. showBanner,
 * hideBanner and switchOnOff create or reuse it, then set ShowOnLoad or call Show and Hide
 * depending on whether it has loaded and is on screen.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShowAdMobBanner : MonoBehaviour {
	public GADBannerSize size = GADBannerSize.SMART_BANNER;
	public TextAnchor anchor = TextAnchor.LowerCenter;

    /// <summary>
    /// Static, so entries persist across scene loads; nothing here removes them.
    /// </summary>
    private static Dictionary<string, GoogleMobileAdBanner> _registerdBanners = null;
	
	/// <summary>
	/// Gets the registered banners for lazy-initialization 
	/// </summary>
	/// <value>The registerd banners.</value>
	public static Dictionary<string, GoogleMobileAdBanner> registerdBanners
	{
		get{
			if (_registerdBanners==null)
			{
				_registerdBanners = new Dictionary<string, GoogleMobileAdBanner>();
			}
			return _registerdBanners;
		}
	}

	public string sceneBannerId
	{
		get{ return Application.loadedLevelName; }
	}

	public void cacheBanner(){
		if (!registerdBanners.ContainsKey(sceneBannerId)){    
			// let get a GoogleMobile Banner to display out Ad on
			GoogleMobileAdBanner banner = GoogleMobileAd.CreateAdBanner(anchor, size);
			registerdBanners.Add(sceneBannerId, banner);
			banner.ShowOnLoad = false;
		}
	}

	public void showBanner()
	{
		GoogleMobileAdBanner banner;
		if (registerdBanners.ContainsKey(sceneBannerId)){
			banner = registerdBanners[sceneBannerId];
		}
		else
		{
			// let get a GoogleMobile Banner to display out Ad on
			banner = GoogleMobileAd.CreateAdBanner(anchor, size);
			registerdBanners.Add(sceneBannerId, banner);	
		}
		
		// Setting ShowOnLoad covers a banner that is still loading, while a loaded banner is shown
		// directly.
		banner.ShowOnLoad = true;
		if (banner.IsLoaded && !banner.IsOnScreen){
			banner.Show();
		}
	}

	public void hideBanner()
	{
		if (registerdBanners.ContainsKey(sceneBannerId)){
			GoogleMobileAdBanner banner = registerdBanners[sceneBannerId];
			if (banner.IsLoaded){
				if(banner.IsOnScreen){
					banner.Hide();				
				}
			}
			else
			{
				// A banner that has not loaded yet is kept from appearing when it finishes.
				banner.ShowOnLoad = false;
			}
		}
	}

	public void switchOnOff()
	{
		if (registerdBanners.ContainsKey(sceneBannerId)){
			GoogleMobileAdBanner banner = registerdBanners[sceneBannerId];
			if(banner.IsOnScreen){
				banner.Hide();				
			}
			else{
				banner.Show();
			}
		}
		else
		{
			showBanner();
		}
	}
}
