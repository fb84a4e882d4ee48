/*
 * Lazily created singleton that records which analytics stats were already sent. The first
 * Instance access loads saved infos from JSON; if that throws, it starts from empty infos and
 * saves them. SetStatsAsRead records a stat and saves at once, and HasAlreadySendStat reports
 * false whenever the lookup throws.
 */
using System;
using UnityEngine;
using LitJson;

public class AnalyticsModel {
	public  AnalyticsInfos analyticsInfos;
	private static AnalyticsModel instance;
	
	public AnalyticsModel(){}
	
	public static AnalyticsModel Instance{
		get{
			if(instance==null){
				instance=new AnalyticsModel();
				try{
					instance.Initialize();
				}catch(Exception e){
					Debug.LogError("Impossible to get analytics : "+e.ToString());
                    instance.analyticsInfos = new AnalyticsInfos();
                    instance.analyticsInfos.Save();
				}
			}
			return instance;
		}
	}
	
	public void Initialize(){
		analyticsInfos=new AnalyticsInfos ();
		AnalyticsInfos analyticsInfosJson = JsonMapper.ToObject<AnalyticsInfos> (analyticsInfos.Load());
		// A null mapping result keeps the fresh default infos.
		if(analyticsInfosJson!=null){
			analyticsInfos=analyticsInfosJson;
		}
    }
    
    public bool HasAlreadySendStat(string stats){
		try{
			return analyticsInfos.alreadySentAnalytics.Contains(stats);
		}catch(Exception e){
			Debug.Log("Error get stat status (read / unread "+e.Message);
			return false;
		}
    }

    public void SetStatsAsRead(string stats){
		analyticsInfos.alreadySentAnalytics.Add (stats);
		analyticsInfos.Save();
    }
}
