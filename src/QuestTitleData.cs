/*
 * Quest title row for protobuf-net. GetData reads Id, TitleText and a comma-separated QuestIds
 * cell, and Clone shares the QuestIds array with the source.
 */
using ProtoBuf;
using UnityEngine;

[ProtoContract]
public class QuestTitleData
{
    [ProtoMember(1)]//Id,編號
	public int Id;
	[ProtoMember(2)]//TitleText,文字字串
	public string TitleText;
	[ProtoMember(3)]//QuestIds,關連題目編號
	public int[] QuestIds;

    public QuestTitleData GetData(DataRow r){
		QuestTitleData data = new QuestTitleData ();
		data.Id= r.Pull(data.Id);
		data.TitleText= r.Pull();
		data.QuestIds= r.Pull(data.QuestIds);

		return data;
	}

    public QuestTitleData Clone(){
		return new QuestTitleData{Id = this.Id, TitleText = this.TitleText, QuestIds = this.QuestIds};
	}
}
