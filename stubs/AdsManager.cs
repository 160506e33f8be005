// Stand-in for the ad service: shows no ad; each call writes one line saying which call it was.
using System;

public class AdsManager
{
	public static readonly AdsManager Instance = new AdsManager ();
	public void ShowInterstitial () => Console.WriteLine ("ad: ShowInterstitial");
	public void Level_Exit_CB_Unity_Admob () => Console.WriteLine ("ad: Level_Exit_CB_Unity_Admob");
	public void Level_Selection_Admob_Unity_CB () => Console.WriteLine ("ad: Level_Selection_Admob_Unity_CB");
}
