/*
 * Table row for protobuf-net serialization. GetData builds a new instance from one tab-separated
 * DataRow, reading columns in the order Id, islandBuilds, sceneName, name.
 */
using ProtoBuf;
using UnityEngine;

[ProtoContract]
public class ArchipelagoData
{
    [ProtoMember(1)]//Id,編號
	public int Id;
	[ProtoMember(2)]//IslandBuilds,zzz
	public int[] islandBuilds;
	[ProtoMember(3)]//SceneName,zzz
	public string sceneName;
	[ProtoMember(4)]//Name,zzz
	public string name;

    public ArchipelagoData GetData(DataRow r){
		ArchipelagoData data = new ArchipelagoData ();
		// The passed field only selects the DataRow.Pull overload and its value is ignored, so
		// reordering these calls changes which column each field receives.
		data.Id= r.Pull(data.Id);
		data.islandBuilds= r.Pull(data.islandBuilds);
		data.sceneName= r.Pull();
		data.name= r.Pull();
		return data;
	}

    public ArchipelagoData Clone(){
		return new ArchipelagoData{Id = this.Id, islandBuilds = this.islandBuilds, sceneName = this.sceneName, name = this.name};
	}
}
