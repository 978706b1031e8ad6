using UnityEngine;
using System;
using System.Collections.Generic;

public class AD {

  private CanPlayInfo can_type_res = new CanPlayInfo();
  public class CanPlayInfo
  {
    public bool CanPlay;
    public ADCanNotPlayType ADCanNotPlayType;
    public int Count=0 ;
    public float Time=0f;
  }

  public enum ADCanNotPlayType
  {
    Count=0,
    Time=1
  }

  public enum ADType
  {
    MainMenu = 0,
    Shop = 222,
    continuegame = 333
  }
  public delegate void ADFun();



  private Dictionary<string, int> ad_count;

  private Dictionary<string, int> ad_cd;

  private bool ad_is_init = false;

  //防止未知BUG
  private bool reward_ok = false;

  private float ad_tem_soundvolume ;
  private float ad_tem_musicvolume ;

  private static readonly AD _inst = new AD();
  //单例
  public static AD GetInstence()
  {
    return _inst;
  }


  //reload的ad
  private int Sign_id;
  private int now_play_ad_id;
  private int now_play_ad_id_try;
  private int now_play_ad_type;
  private int now_play_ad_type_try;
  private string now_play_ad_scene;







  public void PlayYomodAD()
  {
    Debug.Log("PlayYomodAD " + now_play_ad_scene);
    if(AD_LOAD_OK(now_play_ad_scene))
    {
      AD_SHOW(now_play_ad_scene);
      return ;
    }
    Debug.Log("=====Could NOT ShowAd 3 " + now_play_ad_scene);
    is_play_ad = false;
  }



  bool is_play_ad = false;

  ADFun now_ADFun;



  void InitYomob()
  {

    #if UNITY_IOS
    string appId = "YOUR_TGSDK_IOS_APP_ID";
    #else
    string appId = "YOUR_TGSDK_APP_ID";
    #endif

    Together.TGSDK.Initialize(appId); 

    //加载激励广告成功回调（未区分广告位）
    Together.TGSDK.PreloadAdSuccessCallback = OnPreloadAdSuccess;

    //加载激励广告失败回调（未区分广告位）
    Together.TGSDK.PreloadAdFailedCallback = OnPreloadAdFailed;


    //插屏广告加载成功回调
    Together.TGSDK.CPAdLoadedCallback = OnCPAdLoaded;

    //视频广告加载成功回调
    Together.TGSDK.VideoAdLoadedCallback = OnVideoAdLoaded;

    //广告展示成功回调
    Together.TGSDK.AdShowSuccessCallback = OnAdShowSuccess;

    //广告展示失败回调
    Together.TGSDK.AdShowFailedCallback = OnAdShowFailed;

    //广告播放完成回调（该方法对视频广告、插屏广告等不同广告类型回调时机存在区别）
    Together.TGSDK.AdCompleteCallback = OnAdComplete;


    //广告关闭回调
    Together.TGSDK.AdCloseCallback = OnAdClose;

    //广告点击回调
    Together.TGSDK.AdClickCallback = OnAdClick;

    //激励广告观看完成回调
    Together.TGSDK.AdRewardSuccessCallback = OnAdRewardSuccess;

    //激励广告观看未完成回调
    Together.TGSDK.AdRewardFailedCallback = OnAdRewardFailed;

    Together.TGSDK.PreloadAd();
  }


  public  void OnAdShowSuccess(string ret)
  {
    ad_tem_soundvolume = AudioManager.s_SoundVolume;
    ad_tem_musicvolume = AudioManager.s_MusicVolume;

    AudioManager.s_SoundVolume = 0f;
    AudioManager.s_MusicVolume = 0f;

    Debug.Log(" ---- OnAdShowSuccess");
  }

  public  void OnAdShowFailed(string error)
  {

    Debug.Log(" ---- OnAdShowFailed");
    is_play_ad = false;
  }

  public  void OnAdComplete(string ret)
  {
  }

  public void OnAdClose(string ret)
  {


    Debug.Log(" ---- OnAdClose");
    GlobalEvent.DispatchEvent(BuildWorld.Event4Game.AdClose);

    is_play_ad = false;

    AudioManager.s_SoundVolume = ad_tem_soundvolume ;
    AudioManager.s_MusicVolume = ad_tem_musicvolume ;


    if(reward_ok)
    {
      AdPlayOK(now_play_ad_id_try,now_play_ad_type_try);
      if(now_ADFun != null)
      {
        if(now_play_ad_type_try == 1)
        {
          if(PlayerModel.GetInstence().LoadInfo("first_notify") == 0)
          {
            PlayerModel.GetInstence().SaveInfo("first_notify",1);
            ApplicationStatusManager.GetStatus<MainMenuStatus>().OpenGetNotifyWindow(null);
          }
          else
          {
            now_ADFun.Invoke();
          }
        }
        else
        {
          now_ADFun.Invoke();
        }

      }
    }

  }

  public void DP_ADFUN()
  {
    if(now_ADFun != null)
      now_ADFun.Invoke();
  }

  public  void OnAdClick(string ret)
  {
  }

  public  void OnAdRewardSuccess(string ret)
  {
    Debug.Log(" ---- OnAdRewardSuccess");
    is_play_ad = false;
    reward_ok = true;

  }

  public  void OnAdRewardFailed(string error)
  {
  }


  public  void OnPreloadAdSuccess(string ret)
  {
    Debug.Log(" ==== OnPreloadAdSuccess");
  }

  public  void OnPreloadAdFailed(string error)
  {
    Debug.Log(" ==== OnPreloadAdFailed");
  }


  public  void OnCPAdLoaded(string ret)
  {
    
  }

  public  void OnVideoAdLoaded(string ret)
  {
    Debug.Log(" ==== OnVideoAdLoaded");
  }



  //初始化广告数据
  public void ADInit()
  {
    InitYomob();
    ad_is_init = true;

    DoInit();
  }

  void CheckInit()
  {
    if(PlayerModel.GetInstence().LoadInfoString("AD_DAY_ALL") != DateTime.Now.ToString("d"))
    {
      DoInit();
    }
  }

  void DoInit()
  {
    ad_count = new Dictionary<string, int> ();
    ad_cd = new Dictionary<string, int> ();

    List<string> all_id = new List<string>(PlayerModel.GetInstence().SignData().Keys);

    for(int i = 0 ; i < all_id.Count ; i++)
    {
      if(PlayerModel.GetInstence().LoadInfoString("AD_DAY_" + all_id[i])
         != DateTime.Now.ToString("d"))
      {
        PlayerModel.GetInstence().SaveInfoString("AD_DAY_" + all_id[i], DateTime.Now.ToString("d"));

        ad_count.Add(all_id[i] ,PlayerModel.GetInstence().SignData().GetLineFromKey(all_id[i]).GetInt("times"));
        PlayerModel.GetInstence().SaveInfo("AD_COUNT_"+all_id[i], ad_count[all_id[i]]);

        ad_cd.Add(all_id[i] , 0);
        PlayerModel.GetInstence().SaveInfo("AD_CD_"+all_id[i], ad_cd[all_id[i]]);
      }
      else
      {
        ad_count.Add(all_id[i] ,PlayerModel.GetInstence().LoadInfo("AD_COUNT_"+all_id[i]));

        ad_cd.Add(all_id[i] ,PlayerModel.GetInstence().LoadInfo("AD_CD_"+all_id[i]));
      }
    }

    PlayerModel.GetInstence().SaveInfoString("AD_DAY_ALL", DateTime.Now.ToString("d"));

  }

  //得到某类广告剩余次数
  public int GetAdPlayRem(int ad_id , int ad_type)
  {
    if(!ad_is_init) ADInit();

    return ad_count[ad_type.ToString()];
  }

  //得到某个广告剩余次数
  public int GetAdPlayRem(int ad_id)
  {

    int ad_type = PlayerModel.GetInstence().SignData().GetLineFromKey(ad_id.ToString()).GetInt("ad_type");
    return GetAdPlayRem(ad_id , ad_type);
  }


  //七天签到后台判断是否可以播放广告
  public bool ADCanSign()
  {
    return ADCanSign_7Day();
  }

  public int Rem_7Day()
  {
    Sign_id = PlayerModel.GetInstence().LoadInfo("AD_SIGN_DAY");
    if(Sign_id == 0)
    {
      Sign_id = 1;
      PlayerModel.GetInstence().SaveInfo("AD_SIGN_DAY", 1);
    }

    return GetAdPlayRem(Sign_id);
    
  }

  //七天签到
  public bool ADCanSign_7Day()
  {
    Sign_id = PlayerModel.GetInstence().LoadInfo("AD_SIGN_DAY");
    if(Sign_id == 0)
    {
      Sign_id = 1;
      PlayerModel.GetInstence().SaveInfo("AD_SIGN_DAY", 1);
    }

    return ADCanPlay(Sign_id);
  }

  //七天签到后台判断是否可以播放广告
  public bool ADCanSign_BOARD()
  {
    Sign_id = PlayerModel.GetInstence().LoadInfo("AD_SIGN_DAY_STAGE_BOARD");
    if(Sign_id == 0)
    {
      Sign_id = 101;
      PlayerModel.GetInstence().SaveInfo("AD_SIGN_DAY_STAGE_BOARD", 101);
    }

    return ADCanPlay(Sign_id);
  }

  //判断是否可以继续游戏广告
  public bool ADCanRevive()
  {
    return ADCanPlay((int)ADType.continuegame);
  }

  //继续游戏广告
  public void ADRevive(ADFun playok)
  {
    TryAdPlay((int)ADType.continuegame , playok);
  }

  //七天签到广告
  public void ADSign()
  {
    Sign_id = PlayerModel.GetInstence().LoadInfo("AD_SIGN_DAY");
    if(Sign_id == 0)
    {
      Sign_id = 1;
      PlayerModel.GetInstence().SaveInfo("AD_SIGN_DAY", 1);
    }

    ADFun ad_fun = ()=>{
      NotificationInterface.GetInstence().EnterGameNotify();
    };

    TryAdPlay(Sign_id , ad_fun);
  }

  //七天后台广告
  public void ADPLAY_BOARD()
  {
    Sign_id = PlayerModel.GetInstence().LoadInfo("AD_SIGN_DAY_STAGE_BOARD");
    if(Sign_id == 0)
    {
      Sign_id = 101;
      PlayerModel.GetInstence().SaveInfo("AD_SIGN_DAY_STAGE_BOARD", 101);
    }

    TryAdPlay(Sign_id);
  }

  //判断某广告是否可以播放
  public bool ADCanPlay(int ad_id)
  {
    //检测是否当天初始化
    CheckInit();

    if(is_play_ad)
    {
      return false;
    }


    int ad_type = PlayerModel.GetInstence().SignData().GetLineFromKey(ad_id.ToString()).GetInt("ad_type");
    GetSceneID(ad_id);


    now_play_ad_type = ad_type;

    if (!AD_LOAD_OK(now_play_ad_scene))
    {
      Together.TGSDK.PreloadAd();
      return false;
    }
    if(GetAdPlayRem(ad_id , ad_type) > 0 && GetAdCd(ad_id , ad_type) == 0)
    {
      return true;
    }

    return false;
  }


  bool AD_LOAD_OK( string sc_id)
  {
    return Together.TGSDK.CouldShowAd(sc_id);
  }

  void AD_SHOW( string sc_id)
  {
    Together.TGSDK.ShowAd(sc_id);
  }

  public CanPlayInfo ADCanPlayInfo(int ad_id)
  {
    int ad_type = PlayerModel.GetInstence().SignData().GetLineFromKey(ad_id.ToString()).GetInt("ad_type");
    //大于零 可以播放 等待倒计时 等于零 没有次数

    can_type_res.Count = GetAdPlayRem(ad_id , ad_type);
    can_type_res.Time = GetAdCd(ad_id , ad_type);
    can_type_res.CanPlay = true;
    if(can_type_res.Count <= 0)
    {
      can_type_res.CanPlay = false;
      can_type_res.ADCanNotPlayType = ADCanNotPlayType.Count;
    }
    else
    {
      if(can_type_res.Time > 0)
      {
        can_type_res.CanPlay = false;
        can_type_res.ADCanNotPlayType = ADCanNotPlayType.Time;
      }
    }

    return can_type_res;
  }

  void GetSceneID(int ad_id)
  {
    now_play_ad_scene  = PlayerModel.GetInstence().SignData().GetLineFromKey(ad_id.ToString()).GetString("ad_play_Taptap");
  }

  //尝试播放广告
  public void TryAdPlay(int ad_id , ADFun playok = null)
  {
    Debug.Log("=====TryAdPlay " + ad_id + " " + is_play_ad);
    if(is_play_ad)
    {
      Debug.Log("AD_IS_PLAYING!!!! ===");
      return ;
    }
    GetSceneID(ad_id);
    if(!AD_LOAD_OK(now_play_ad_scene))
    {
      Debug.Log("=====Could NOT ShowAd 2 " + now_play_ad_scene);
      return ;
    }
    Debug.Log("=====CAN ShowAd 2 " + now_play_ad_scene);

    int ad_type = PlayerModel.GetInstence().SignData().GetLineFromKey(ad_id.ToString()).GetInt("ad_type");
    if(GetAdPlayRem(ad_id , ad_type) > 0 && GetAdCd(ad_id , ad_type) == 0)
    {
      reward_ok = false;
      now_play_ad_id_try = ad_id;
      now_play_ad_type_try = ad_type;


      is_play_ad = true;
      now_ADFun = playok;


      PlayYomodAD();
    }
    GlobalEvent.DispatchEvent(EnumEvents.Shop.RefShop);
  }

  public void AdPlayOK(int ad_id , int ad_type)
  {
    GiveAdReward(ad_id);

    //通用cd 目前全是签到和后台
    ADCDComp(ad_id , ad_type);

    GlobalEvent.DispatchEvent(PlayerModel.ModelEvents.Sign);
  }




  private void  ADCDComp(int ad_id , int ad_type)
  {
    ad_count[ad_type.ToString()] = ad_count[ad_type.ToString()] - 1;
    PlayerModel.GetInstence().SaveInfo("AD_COUNT_"+ad_type, ad_count[ad_type.ToString()]);

    if(ad_type == 1)
    {
      if(ad_id ==7 )
      {
        PlayerModel.GetInstence().SaveInfo("AD_SIGN_DAY", 1);
      }
      else
        PlayerModel.GetInstence().SaveInfo("AD_SIGN_DAY", ad_id + 1);

    }
    else if(ad_type == 101)
    {
			if(ad_id ==105 )
			{
				PlayerModel.GetInstence().SaveInfo("AD_SIGN_DAY_STAGE_BOARD", 101);
			}
			else
				PlayerModel.GetInstence().SaveInfo("AD_SIGN_DAY_STAGE_BOARD", ad_id + 1);
    }

    ad_cd[ad_type.ToString()] = PlayerModel.GetInstence().SignData().GetLineFromKey(ad_type.ToString()).GetInt("CD")
                                + PlayerModel.GetInstence().GetTimeStap();
    PlayerModel.GetInstence().SaveInfo("AD_CD_"+ad_type, ad_cd[ad_type.ToString()]);

    GlobalEvent.DispatchEvent(EnumEvents.AD.ADComplete, ad_type);
  }


  public int GetAdCd( int ad_id)
  {
    int ad_type = PlayerModel.GetInstence().SignData().GetLineFromKey(ad_id.ToString()).GetInt("ad_type");
    int cd_lave = ad_cd[ad_type.ToString()] - PlayerModel.GetInstence().GetTimeStap();

    if(cd_lave >= 0)
    {
      return cd_lave;
    }
    return 0;
  }

  public int GetAdCd(int ad_id , int ad_type)
  {
    int cd_lave = ad_cd[ad_type.ToString()] - PlayerModel.GetInstence().GetTimeStap();

    if(cd_lave >= 0)
    {
      return cd_lave;
    }
    return 0;
  }


  //给广告奖励
  public void GiveAdReward(int ad_id)
  {
    SingleData single_data = PlayerModel.GetInstence().SignData().GetLineFromKey(ad_id.ToString());


    Debug.Log("GiveAdReward ");

    List<Game.Boxdata> award_list = new List<Game.Boxdata>();
    for(int i = 1 ; i < 4 ; i++)
    {
      if(single_data.GetString("item_id" + i) != "0")
      {
        Game.Boxdata re_award = new Game.Boxdata();

        re_award.cfgid = single_data.GetString("item_id" + i);
        re_award.num = single_data.GetInt("item_num" + i);

        if(re_award.num > 0)
        {
          award_list.Add(re_award);
          PlayerModel.GetInstence().SetItem(single_data.GetString("item_id" + i) , single_data.GetInt("item_num" + i));
        }
      }
    }

    if(ad_id != 300)
      if(award_list.Count > 0)
        AlterManager.GetInstence().AwardAlter(award_list, null);
  }
}
