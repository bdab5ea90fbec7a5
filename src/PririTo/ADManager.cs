/*
 * Manages banner, interstitial and reward-video ad units keyed by unit id strings. Init takes the
 * handler singleton and passes it the three id lists, and when the handler calls back, OnInited
 * builds one unit object per non-empty id, preloads the interstitial and reward units, and only
 * then sets isSDKInited. The show, close and ready calls look up a unit through the Get*Unit
 * methods, which throw if that flag is still false or the id is unknown. An interstitial show or a
 * reward-video result stamps lastADTime with Time.time. Dispose disposes the reward-video and
 * interstitial units.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace PririTo
{
    public class ADManager : IADManager, IMgr {

        /// <summary>
        /// Assigned in Init, and every unit built in PreLoadADs receives this same handler.
        /// </summary>
        public BaseADHandler adHandler;
        /// <summary>
        /// The three id lists come from the constructor and may hold null or empty entries, which
        /// PreLoadADs skips.
        /// </summary>
        List<string> banners=new List<string>();
        List<string> interstitials=new List<string>();
        List<string> rewardVideos=new List<string>();
        List<BannerADUnit> bannerUnits=new List<BannerADUnit>();
        List<InterstitialADUnit> interstitialUnits=new List<InterstitialADUnit>();
        List<RewardVideoADUnit> rewardVideoUnits=new List<RewardVideoADUnit>();
        /// <summary>
        /// Set only after the handler's init callback has built the units, so lookups never run
        /// against half-filled unit lists.
        /// </summary>
        bool isSDKInited=false;

        /// <summary>
        /// Time.time in seconds at the last interstitial show or reward-video result, and 0 until
        /// either happens.
        /// </summary>
        public float lastADTime=0;
        

        /// <summary>
        /// Stores the caller's list references as they are, so edits to those lists before the init
        /// callback fires change which units get built.
        /// </summary>
        public ADManager(List<string> bs,List<string> i,List<string> rs){
            banners=bs;
            interstitials=i;
            rewardVideos=rs;
        }

        /// <summary>
        /// Must run before any other call, because adHandler stays null until here and IsInited
        /// would dereference it.
        /// </summary>
        public void Init(){
            adHandler=OppoADHandler.inst;
            adHandler.Init(banners,interstitials,rewardVideos,OnInited);
        }

        void OnInited(){
            // Units are built before the flag is raised, so once isSDKInited is true every lookup
            // sees the full lists.
            PreLoadADs();
            isSDKInited=true;
            if(AppStatic.isCheat){
                Debug.LogError("ADManagerInit!");
            }
        }

        public bool CanSkip()
        {
            return true;
        }

        /// <summary>
        /// Banners are only wrapped, while interstitials and reward videos are also preloaded at
        /// once. For example, interstitials ["a","","b"] gives two units, "a" and "b", each
        /// preloaded.
        /// </summary>
        public void PreLoadADs(){
            for(int i=0;i<banners.Count;i++){
                if(!string.IsNullOrEmpty(banners[i])){
                    bannerUnits.Add(new BannerADUnit(adHandler,banners[i]));
                }
            }

            for(int i=0;i<interstitials.Count;i++){
                if(!string.IsNullOrEmpty(interstitials[i])){
                    interstitialUnits.Add(new InterstitialADUnit(adHandler,interstitials[i]));
                    interstitialUnits[interstitialUnits.Count-1].Preload();
                }
            }

            for(int i=0;i<rewardVideos.Count;i++){
                if(!string.IsNullOrEmpty(rewardVideos[i])){
                    rewardVideoUnits.Add(new RewardVideoADUnit(adHandler,rewardVideos[i]));
                    rewardVideoUnits[rewardVideoUnits.Count-1].Preload();
                }

            }
        }

        /// <summary>
        /// Reloads the first reward unit with a matching id. An unknown id, or a call before init,
        /// silently does nothing instead of throwing like GetVideoUnit.
        /// </summary>
        public void PreloadRewardVideo(string unitId){
            for(int i=0;i<rewardVideoUnits.Count;i++){
                if(rewardVideoUnits[i].unitId.Equals(unitId)){
                    rewardVideoUnits[i].Preload();
                    return;
                }
            }

        }
        public void PreloadInterstitial(string unitId){
            for(int i=0;i<interstitialUnits.Count;i++){
                if(interstitialUnits[i].unitId.Equals(unitId)){
                    interstitialUnits[i].Preload();
                    return;
                }
            }

        }

        /// <summary>
        /// Asks the handler directly rather than reading isSDKInited.
        /// </summary>
        public bool IsInited(){
            return adHandler.IsInited();
        }

        /// <summary>
        /// Linear search that returns the first match. It throws both before init and for an id
        /// that was never configured or was empty.
        /// </summary>
        BannerADUnit GetBannerUnit(string unitId){
            if(isSDKInited){
                for(int i=0;i<bannerUnits.Count;i++){
                    if(bannerUnits[i].unitId.Equals(unitId)){
                        return bannerUnits[i];
                    }
                }
                throw(new Exception("No Such Unit Id:"+unitId));
            }
            else{
                throw(new Exception("SDK Not Ready!-GetBannerUnit()"));
            }
        }

        RewardVideoADUnit GetVideoUnit(string unitId){
            if(isSDKInited){
                for(int i=0;i<rewardVideoUnits.Count;i++){
                    if(rewardVideoUnits[i].unitId.Equals(unitId)){
                        return rewardVideoUnits[i];
                    }
                }
                throw(new Exception("No Such Unit Id:"+unitId));
            }
            else{
                throw(new Exception("SDK Not Ready!-GetVideoUnit()"));
            }
        }

        InterstitialADUnit GetInterstitialUnit(string unitId){
            if(isSDKInited){
                for(int i=0;i<interstitialUnits.Count;i++){
                    if(interstitialUnits[i].unitId.Equals(unitId)){
                        return interstitialUnits[i];
                    }
                }
                throw(new Exception("No Such Unit Id:"+unitId));
            }
            else{
                throw(new Exception("SDK Not Ready!-GetInterstitialUnit()"));
            }
        }


        public bool IsRewardADReady(string unitId){
            // The && short-circuits, so before init this returns false without throwing. After
            // init an unknown id throws from GetVideoUnit.
            return isSDKInited &&GetVideoUnit(unitId).IsReady();
        }

        public bool IsInterstitialADReady(string unitId){
            return isSDKInited && GetInterstitialUnit(unitId).IsReady();
        }

        /// <summary>
        /// Before init this silently does nothing. After init an unknown id throws.
        /// </summary>
        public void ShowBannerAD(string unitId,eBannerADPosition pos){
            if(isSDKInited){
                BannerADUnit unit=GetBannerUnit(unitId);
                unit.Show(pos);
            }
        }

        public void CloseBannerAD(string unitId){
            if(isSDKInited){
                BannerADUnit unit=GetBannerUnit(unitId);
                unit.Close();
            }
        }
        
        /// <summary>
        /// When the unit is ready, the reward callback is wrapped so lastADTime is stamped at
        /// reward time and the flag is forwarded, while onCloseCb goes straight to the unit. When
        /// it is not ready, the caller gets reward false and then close at once, in that order.
        /// </summary>
        public void ShowRewardVideoAD(string unitId,Action<bool> onRewardCb,Action onCloseCb){
            if(isSDKInited){
                RewardVideoADUnit unit=GetVideoUnit(unitId);
                if(unit.IsReady()){
                    unit.Show((bool flag)=>{
                        lastADTime=Time.time;
                        if(onRewardCb!=null){
                            onRewardCb(flag);
                        }
                    },onCloseCb);

                }
                else{
                    if(onRewardCb != null){
                        onRewardCb(false);
                    }
                    onCloseCb();
                }
            }
        }

        public void ShowInterstitialAD(string unitId){
            if(isSDKInited){
                InterstitialADUnit unit=GetInterstitialUnit(unitId);
                // A unit that is not ready is skipped with no preload and no callback. lastADTime
                // is stamped right after Show is called.
                if(unit.IsReady()){
                    unit.Show();
                    lastADTime=Time.time;
                    
                }
            }
            else{
                Debug.LogError("SDK not ready!-ShowInterstitialAD()");

            }
        }
        /// <summary>
        /// Releases the reward-video and interstitial units, and the banner units are not touched
        /// here.
        /// </summary>
        public void Dispose()
        {
            for(int i=0;i<rewardVideoUnits.Count;i++){
                rewardVideoUnits[i].Dispose();
            }
            for(int i=0;i<interstitialUnits.Count;i++){
                interstitialUnits[i].Dispose();
            }
        }

        
    }

}
