using ProtoBuf;
using System;
using UnityEngine;

[ProtoContract]
public class QuestData
{
    [ProtoMember(1)]//Id,編號
	public int Id;
	[ProtoMember(2)]//QuestText,文字字串　{0},{1},{2} = 目標量，目前量，百分比
	public string QuestText;
	[ProtoMember(3)]//Type,題目類形　1.建築升級　2.修繕度　3.破壞lv　4.人口數　5.資源數　6.小刀數　7.通關島　8.銷售額度　9.遊玩時間　10.銷售件數
	public int Type;
	[ProtoMember(4)]//DifficultType,題目難度類形　1-簡單　2-一般　３－困難
	public int DifficultType;
	[ProtoMember(5)]//Value,條件　echo rand(20,30);
	public string Value;
	[ProtoMember(6)]//RewardId,獎勵類型　1.修復率　2.補給品　3.連線數　4.生產線道數　5.積木數　6.資源　7.訂單信用度　8.訂單　其他看別表
	public int RewardId;
	[ProtoMember(7)]//RewardNum,獎勵數量　第二個值是等比級數的公比，最後函數為 echo r_int(RewardNum,sum,Id,1,2); 
	public string RewardNum;

    public QuestData GetData(DataRow r){
		QuestData data = new QuestData ();
		data.Id= r.Pull(data.Id);
		data.QuestText= r.Pull();
		data.Type= r.Pull(data.Type);
		data.DifficultType= r.Pull(data.DifficultType);
		data.Value= r.Pull();
		data.RewardId= r.Pull(data.RewardId);
		data.RewardNum= r.Pull();
		return data;
	}

    public QuestData Clone(){
		return new QuestData{Id = this.Id, QuestText = this.QuestText, Type = this.Type, DifficultType = this.DifficultType, Value = this.Value, RewardId = this.RewardId, RewardNum = this.RewardNum};
	}
}
