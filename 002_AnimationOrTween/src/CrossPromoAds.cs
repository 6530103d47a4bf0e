/*
 * Holds a campaign id and the screen settings fetched for it.
 */
using System;
using SimpleJSON;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class CrossPromoAds
{
	public string id;
	public List<ScreenAdds> ads = new List<ScreenAdds>();
}
