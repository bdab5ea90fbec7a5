/*
 * Shop table row for protobuf-net with three integer fields, read from a tab-separated DataRow in
 * the order Id, IslandId, WorkFlowType; Clone copies all three.
 */
using ProtoBuf;
using UnityEngine;

[ProtoContract]
public class ShopData
{
    [ProtoMember(1)]//Id,編號
	public int Id;
	[ProtoMember(2)]//IslandId,該商店在哪一個島上
	public int IslandId;
	[ProtoMember(3)]//WorkFlowType,一個商店上方會有幾台工作檯：左上角那個商店會有整支生產流程
	public int WorkFlowType;

    public ShopData GetData(DataRow r){
		ShopData data = new ShopData ();
		data.Id= r.Pull(data.Id);
		data.IslandId= r.Pull(data.IslandId);
		data.WorkFlowType= r.Pull(data.WorkFlowType);
		return data;
	}

    public ShopData Clone(){
		return new ShopData{Id = this.Id, IslandId = this.IslandId, WorkFlowType = this.WorkFlowType};
	}
}
