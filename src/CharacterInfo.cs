/*
 * Builds a static list of five character entries on the first read of CharaterInfos and returns
 * that same list afterwards. Each entry holds an id, a name, two description strings, two
 * percentage strings and a _State. The setter replaces the list outright, and assigning null makes
 * the next read rebuild the five defaults.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharacterInfo
{
    /// <summary>
    /// Lazily filled backing list; it is null until the first read or after null is assigned.
    /// </summary>
    private static List<CharaterInfoStruct> charaterInfos;

    public static List<CharaterInfoStruct> CharaterInfos 
    {
        get
        {
            if (charaterInfos == null)
                Init();
            return charaterInfos;
        }
        set => charaterInfos = value;
    }
    private static void Init()
    {
        charaterInfos = new List<CharaterInfoStruct>();
        var tempInfos = new CharaterInfoStruct();
        tempInfos.id = 0;
        tempInfos.Name = "Wom";
        tempInfos.Description1 = "WomWomWomWom,WomWomWomWomWom";
        tempInfos.Description2 = "Wom,WomWom";
        tempInfos.Digit1 = "+26%";
        tempInfos.Digit2 = "+84%";
        // Only entry 0 starts in the player state; entries 1 to 4 start as none.
        tempInfos.state = PlayerChangeItemCom._State.player;
        var tempInfos1 = new CharaterInfoStruct();
        tempInfos1.id = 1;
        tempInfos1.Name = "EggMan";
        tempInfos1.Description1 = "EggEggEggMan , EggManEggMan";
        tempInfos1.Description2 = "EggMan,EggManEggManEggMan";
        tempInfos1.Digit1 = "+654%";
        tempInfos1.Digit2 = "+840%";
        tempInfos1.state = PlayerChangeItemCom._State.none;
        var tempInfos2 = new CharaterInfoStruct();
        tempInfos2.id = 2;
        tempInfos2.Name = "Rainbow Pony";
        tempInfos2.Description1 = "RainbowRainbow , Pony";
        tempInfos2.Description2 = "Pony,RainbowRainbowRainbowRainbow";
        tempInfos2.Digit1 = "+548%";
        tempInfos2.Digit2 = "+43%";
        tempInfos2.state = PlayerChangeItemCom._State.none;
        var tempInfos3 = new CharaterInfoStruct();
        tempInfos3.id = 3;
        tempInfos3.Name = "SpiderMan";
        tempInfos3.Description1 = "SpiderMan,SpiderMan";
        tempInfos3.Description2 = "SpiderManSpiderMan,SpiderMan";
        tempInfos3.Digit1 = "+61%";
        tempInfos3.Digit2 = "+875%";
        tempInfos3.state = PlayerChangeItemCom._State.none;
        var tempInfos4 = new CharaterInfoStruct();
        tempInfos4.id = 4;
        tempInfos4.Name = "FlashMan";
        tempInfos4.Description1 = "FlashManFlashMan,FlashMan";
        tempInfos4.Description2 = "FlashMan,FlashMan";
        tempInfos4.Digit1 = "+94%";
        tempInfos4.Digit2 = "+148%";
        tempInfos4.state = PlayerChangeItemCom._State.none;
        // Entries are added in id order, so CharaterInfos[n].id is n.
        charaterInfos.Add(tempInfos);
        charaterInfos.Add(tempInfos1);
        charaterInfos.Add(tempInfos2);
        charaterInfos.Add(tempInfos3);
        charaterInfos.Add(tempInfos4);
    }
}
