/*
 * Tech tree row for protobuf-net holding an Id and the UnlockResources list.
 */
using ProtoBuf;
using UnityEngine;

[ProtoContract]
public class TechTreeData
{
    [ProtoMember(1)]//Id,編號
	public int Id;
	[ProtoMember(2)]//UnlockResources,解鎖的資源類形　CSV格式(冒號可用來代表範圍解鎖)　預設全部解鎖 1,2,3,4:27,28,29:38：範例指１~４解鎖及27~29解鎖及38解鎖
	public int[] UnlockResources;

    public TechTreeData GetData(DataRow r){
		TechTreeData data = new TechTreeData ();
		data.Id= r.Pull(data.Id);
		// The cell is split only on commas and each token goes through int.Parse, so every token
		// must be a plain integer.
		data.UnlockResources= r.Pull(data.UnlockResources);
		return data;
	}

    public TechTreeData Clone(){
		return new TechTreeData{Id = this.Id, UnlockResources = this.UnlockResources};
	}
}
