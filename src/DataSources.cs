/*
 * Protobuf-net container holding one list per data table. The ProtoMember numbers identify the
 * fields in serialized data, so they must stay fixed once data exists.
 */
using System.Collections.Generic;
using ProtoBuf;

[ProtoContract]
public class DataSources {
	[ProtoMember(1)]
	public List<ArchipelagoData> m_ArchipelagoData;
	[ProtoMember(2)]
	public List<CharacterData> m_CharacterData;
	[ProtoMember(3)]
	public List<IslandData> m_IslandData;
	[ProtoMember(4)]
	public List<QuestData> m_QuestData;
	[ProtoMember(5)]
	public List<QuestTitleData> m_QuestTitleData;
	[ProtoMember(6)]
	public List<TechTreeData> m_TechTreeData;


}
