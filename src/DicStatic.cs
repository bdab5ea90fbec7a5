/*
 * Lookups over the static proto tables (characters, tech levels, quest title groups), taken from
 * the proto manager by Init. A missing id gives null.
 */
using System.Collections.Generic;

public class DicStatic
{
    private static List<CharacterData> characters;
    private static List<TechTreeData> techs;
    private static List<QuestTitleData> questGroups;

    public static void Init()
    {
        DataSources data = Mgr.protoMgr.GetData();
        characters = data.m_CharacterData;
        techs = data.m_TechTreeData;
        questGroups = data.m_QuestTitleData;
    }

    public static List<CharacterData> GetAllCharacter()
    {
        return characters;
    }

    public static CharacterData GetCharacterById(int id)
    {
        return characters.Find(c => c.Id == id);
    }

    public static QuestTitleData GetQuestGroupById(int id)
    {
        return questGroups.Find(q => q.Id == id);
    }

    public static List<TechTreeData> GetAllTech()
    {
        return techs;
    }
}

// PlayerModel imports the namespace of the generated config enums; the game uses none of them.
namespace DicEnumSpace
{
}
