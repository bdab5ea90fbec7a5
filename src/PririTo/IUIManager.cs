using UnityEngine;

namespace PririTo
{
	/// <summary>
	/// UI管理器接口
	/// </summary>
	public interface IUIManager : IMgr
    {
		/// <summary>
		/// 添加UI
		/// </summary>
		/// <typeparam name="T">For UI's</typeparam>
		/// <param name="playSound">加载成功时是否播放音效</param>
		/// <returns>返回加载的UI</returns>
		T Add<T>(bool playSound = true) where T : UIObject, new();

		/// <summary>
		/// 获取UI
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <returns></returns>
		T Get<T>() where T : UIObject;

		/// <summary>
		/// 关闭UI
		/// </summary>
		/// <typeparam name="T">For UI's</typeparam>
		/// <param name="playSound">关闭UI时是否播放音效</param>
		/// <param name="force">是否强制关闭UI</param>
		void Close<T>(bool playSound = true, bool force = false) where T : UIObject;

	    /// <summary>
	    /// 添加UI
	    /// </summary>
	    /// <param name="name">预制体名称</param>
	    /// <returns></returns>
	    GameObject Add(string name);

	    /// <summary>
	    /// 添加UI
	    /// </summary>
	    /// <param name="name">预制体名称</param>
	    /// <param name="layer">预制体层级</param>
	    /// <returns></returns>
	    GameObject Add(string name,int layer);

	    /// <summary>
	    /// 添加遮罩
	    /// </summary>
	    void AddMask(UIObject uiObj);

	    /// <summary>
	    /// 关闭遮罩
	    /// </summary>
		void CloseMask(UIObject uiObj);

	    /// <summary>
	    /// 清除所有UI
	    /// </summary>
	    void ClearAll();

		/// <summary>
		/// 获取UICamera
		/// </summary>
		Camera GetUICam();

		/// <summary>
		/// 获取UIRoot
		/// </summary>
		GameObject GetUIRoot();
	}
}
