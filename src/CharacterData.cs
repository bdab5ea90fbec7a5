/*
 * Character table row for protobuf-net, filled from a tab-separated DataRow whose columns run Id,
 * Type, Name, DefaultUnlock, SkillDes, UnlockConsume.
 */
using ProtoBuf;
using System;
using UnityEngine;

[ProtoContract]
public class CharacterData
{
    [ProtoMember(1)]//Id,角色編號
	public int Id;
	[ProtoMember(2)]//Type,角色類型 ; 1-player；2-npc`
	public int Type;
	[ProtoMember(3)]//Name,角色名稱
	public string Name;
	[ProtoMember(4)]//DefaultUnlock,預設解鎖`
	public int DefaultUnlock;
	[ProtoMember(5)]//SkillDes,角色技能描述`
	public string SkillDes;
	[ProtoMember(6)]//UnlockConsume,解鎖消耗`
	public int[] UnlockConsume;

    public CharacterData GetData(DataRow r){
		CharacterData data = new CharacterData ();
		data.Id= r.Pull(data.Id);
		data.Type= r.Pull(data.Type);
		data.Name= r.Pull();
		data.DefaultUnlock= r.Pull(data.DefaultUnlock);
		data.SkillDes= r.Pull();
		// UnlockConsume comes from one comma-separated cell, and each token is parsed with
		// int.Parse.
		data.UnlockConsume= r.Pull(data.UnlockConsume);
		return data;
	}

    public CharacterData Clone(){
		// Shallow copy: UnlockConsume is the same array instance, so changing its elements affects
		// both objects.
		return new CharacterData{Id = this.Id, Type = this.Type, Name = this.Name, DefaultUnlock = this.DefaultUnlock, SkillDes = this.SkillDes, UnlockConsume = this.UnlockConsume};
	}
}
