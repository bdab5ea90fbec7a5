/*
 * Roll states are numbered 0 to 5, and Wait is the zero default.
 */
using UnityEngine;

/// <summary>
/// 数字滚动状态
/// </summary>
public enum eRollNumState
{
	Wait = 0,//等待中
	Start = 1,//开始滚动中
	WaitToStop = 2,//等待滚动信号中
	ReadyToStop = 3,//准备停止中
	StartToStop = 4,//停止中
	Stop = 5,//停止
}
