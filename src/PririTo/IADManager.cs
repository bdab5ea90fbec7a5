using System;

namespace PririTo
{
    /// <summary>
    /// 所有广告接口
    /// </summary>
    public interface IADManager : IMgr
    {
        /// <summary>
        /// 奖励广告是否准备好
        /// </summary>
        /// <param name="unitId">广告单元ID(注:facebook不需要该参数，传入null或空字符串即可)</param>
        /// <returns></returns>
        bool IsRewardADReady(string unitId);

        /// <summary>
        /// 插屏广告是否准备好
        /// </summary>
        /// <param name="unitId">广告单元ID(注:facebook不需要该参数，传入null或空字符串即可)</param>
        /// <returns></returns>
        bool IsInterstitialADReady(string unitId);

        /// <summary>
        /// 显示Banner广告
        /// </summary>
        /// <param name="unitId">广告单元ID</param>
        /// <param name="pos">横幅位置</param>
        void ShowBannerAD(string unitId, eBannerADPosition pos);

        /// <summary>
        /// 关闭Banner广告
        /// </summary>
        /// <param name="unitId">广告单元ID</param>
        void CloseBannerAD(string unitId);

        /// <summary>
        /// 显示奖励视频广告
        /// </summary>
        /// <param name="unitId">广告单元ID(注:facebook不需要该参数，传入null或空字符串即可)</param>
        /// <param name="onReciveCb">interact是否可交互回调</param>
        /// <param name="onCloseCb">广告关闭回调</param>
        void ShowRewardVideoAD(string unitId, Action<bool> onReciveCb, Action onCloseCb);

        /// <summary>
        /// 显示插屏视频广告
        /// </summary>
        /// <param name="unitId">广告单元ID(注:facebook不需要该参数，传入null或空字符串即可)</param>
        void ShowInterstitialAD(string unitId);

        /// <summary>
        /// 预加载广告
        /// </summary>
        /// <param name="unitId">广告单元ID</param>
        void PreloadRewardVideo(string unitId);

        /// <summary>
        /// 预加载广告
        /// </summary>
        /// <param name="unitId">广告单元ID</param>
        void PreloadInterstitial(string unitId);
    }
}
