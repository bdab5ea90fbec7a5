/*
 * Bundles a character's id, name and preformatted text fields, with digits held as strings, plus
 * its PlayerChangeItemCom._State.
 */
using UnityEngine;

//录入姓名界面的角色信息，由多个变量组成
public struct CharaterInfoStruct
{
	public int id; //对应识别标记
	public string Name; //角色具体名字
	public string Description1; //角色等级和金币数量
	public string Description2; //角色等级解锁具体位置
	public string Digit1; //角色等级解锁具体位置的数量
	public string Digit2; //角色等级解锁具体位置单位
	public PlayerChangeItemCom._State state; //角色状态
}
