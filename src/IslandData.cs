/*
 * Island table row for protobuf-net, built from a tab-separated DataRow with the columns Id,
 * islandBuilds, islandPercent, constructionBuilds, constructionPercent, name, sceneName, iconName.
 */
using ProtoBuf;
using UnityEngine;

[ProtoContract]
public class IslandData
{
    [ProtoMember(1)]//Id,編號
	public int Id;
	[ProtoMember(2)]//IslandBuilds,各島嶼的解鎖資訊；　填建築id,可用逗號分開
	public int[] islandBuilds;
	[ProtoMember(3)]//IslandPercent,島嶼進度48
	public float[] islandPercent;
	[ProtoMember(4)]//ConstructionBuilds,施工資訊, 指需要什麼格的生產線升級的
	public int[] constructionBuilds;
	[ProtoMember(5)]//ConstructionPercent,需要施工的進度
	public float[] constructionPercent;
	[ProtoMember(6)]//Name,島嶼名稱
	public string name;
	[ProtoMember(7)]//SceneName,進入島嶼的場景名稱
	public string sceneName;
	[ProtoMember(8)]//Icon,icon
	public string iconName;

    public IslandData GetData(DataRow r){
		IslandData data = new IslandData ();
		data.Id= r.Pull(data.Id);
		// Each array column is a single comma-separated cell.
		data.islandBuilds= r.Pull(data.islandBuilds);
		// Each float token is parsed with float.Parse, which follows the current culture's decimal
		// separator.
		data.islandPercent= r.Pull(data.islandPercent);
		data.constructionBuilds= r.Pull(data.constructionBuilds);
		data.constructionPercent= r.Pull(data.constructionPercent);
		data.name= r.Pull();
		data.sceneName= r.Pull();
		data.iconName= r.Pull();
		return data;
	}

    public IslandData Clone(){
		// Shallow copy: all four arrays are shared with the source, so element changes show up in
		// both.
		return new IslandData{Id = this.Id, islandBuilds = this.islandBuilds, islandPercent = this.islandPercent, constructionBuilds = this.constructionBuilds, constructionPercent = this.constructionPercent, name = this.name, sceneName = this.sceneName, iconName = this.iconName};
	}
}
