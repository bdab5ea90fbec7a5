/*
 * People table row for protobuf-net, built from a tab-separated DataRow with the columns Id,
 * PeopleType, SumCoins, MinWalkSpeed, MaxWalkSpeed, Prefab, peopleLevel.
 */
using ProtoBuf;
using System;
using UnityEngine;

[ProtoContract]
public class PeopleData
{
    [ProtoMember(1)]//Id,編號
	public int Id;
	[ProtoMember(2)]//PeopleType,人物的類形　1.貨車商人vanMan
	public int PeopleType;
	[ProtoMember(3)]//SumCoins,獲得的錢　sum+Random(MinSumCoins(Id,PeopleType),MaxSumCoins(Id,PeopleType))
	public int SumCoins;
	[ProtoMember(4)]//MinWalkSpeed,最低走路速度
	public float MinWalkSpeed;
	[ProtoMember(5)]//MaxWalkSpeed,最快走路速度
	public float MaxWalkSpeed;
	[ProtoMember(6)]//Prefab,人物的模型　用這個script Prefab/People/Boy,再找到url 底下的人物就有了
	public string Prefab;
	[ProtoMember(7)]//peopleLevel,該NPC會講什麼話由這個欄位決定（有前置的條件才會開賣東西給他）
	public int peopleLevel;

    public PeopleData GetData(DataRow r){
		PeopleData data = new PeopleData ();
		// Column order must match these calls; a row with too few columns throws from
		// DataRow.Pull.
		data.Id= r.Pull(data.Id);
		data.PeopleType= r.Pull(data.PeopleType);
		data.SumCoins= r.Pull(data.SumCoins);
		// Convert.ToSingle parses with the current culture, so the decimal separator in the data
		// must match it.
		data.MinWalkSpeed= r.Pull(data.MinWalkSpeed);
		data.MaxWalkSpeed= r.Pull(data.MaxWalkSpeed);
		data.Prefab= r.Pull();
		data.peopleLevel= r.Pull(data.peopleLevel);
		return data;
	}

    public PeopleData Clone(){
		// All fields are values or immutable strings, so this copy is independent of the source.
		return new PeopleData{Id = this.Id, PeopleType = this.PeopleType, SumCoins = this.SumCoins, MinWalkSpeed = this.MinWalkSpeed, MaxWalkSpeed = this.MaxWalkSpeed, Prefab = this.Prefab, peopleLevel = this.peopleLevel};
	}
}
