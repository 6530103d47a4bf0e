/*
 * One scene's ad rule: a campaign id, a minimum launch count, and first and repeat delays. The
 * countdown starts at the first delay and is lowered through updateTime. canShow is true at zero
 * or below, and resetTimer restarts it with the repeat delay.
 */
using System;

public class ScreenAdds
{
    public float timeToNextAd;
    public ScreenAdds(string id, int session, float firstS, float otherS, string name)
    {
        this.Campaign_setting_id = id;
        this.Session_number = session;
        this.First_show_seconds = firstS;
        this.Show_seconds = otherS;
        this.Scene_name = name;

        this.timeToNextAd = firstS;

    }

    public System.String Campaign_setting_id { get; set; }
    public System.Int32 Session_number { get; set; }
    public System.Single First_show_seconds { get; set; }
    public System.Single Show_seconds { get; set; }
    public System.String Scene_name { get; set; }

    public void updateTime(float time)
    {   
       timeToNextAd -= time;
    }

    public Boolean canShow()
    {
        return timeToNextAd <= 0;
    }

    public void resetTimer()
    {   
        timeToNextAd = Show_seconds;
    }

}
