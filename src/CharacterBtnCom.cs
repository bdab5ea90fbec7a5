/*
 * Sets up one selectable character card: init reads the worker's saved state, shows the matching
 * job badge, portrait and lock icon, and wires the click. A click passes the character id to the
 * callback from SetOnClickCharacter and marks the card as selected, so that callback has to be set
 * before init or the button gets no listener.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;

public class CharacterBtnCom : MonoBehaviour
{
    private int CharacterId;
    private System.Action<int> OnClickCharacter;
    private bool isLock = false;
    private string state;

    public void init(CharacterData characterData, bool isLock)
    {
        CharacterId = characterData.Id;
        // The saved entry for this id is split on '_', and its first part has to be a _State name,
        // because SwitchStateLogo parses it with Enum.Parse, which throws on any other text.
        List<string> state_strs = new List<string>(DataStatic.player.GetWorkerStateDic()[CharacterId.ToString()].Split('_'));
        state = state_strs[0];
        SwitchStateLogo();
        // Role children are indexed by character id; only the one for this id is activated here.
        transform.Find("role").GetChild(CharacterId).gameObject.SetActive(true);
        transform.Find("lock").gameObject.SetActive(isLock);
        AddListener();
    }

    public void AddListener()
    {
        if (OnClickCharacter == null)
            return;
        GetComponent<Button>().onClick.AddListener(OnClick);
    }

    public void IsSelected(bool Selected)
    {
        (transform.Find("bg/bg_card_blue").gameObject).SetActive(!Selected);
        (transform.Find("bg/bg_card_current").gameObject).SetActive(Selected);
    }

    public void SwitchStateLogo()
    {
        // Only player, milk, feed, fish, egg and cheese have a badge; packed, stop and none show
        // no badge.
        switch ((PlayerChangeItemCom._State)Enum.Parse(typeof(PlayerChangeItemCom._State), state))
        {
            case PlayerChangeItemCom._State.player:
                transform.Find("subscript/subscript_mainplayer").gameObject.SetActive(true);
                break;
            case PlayerChangeItemCom._State.milk:
                transform.Find("subscript/subscript_worker_milk").gameObject.SetActive(true);
                break;
            case PlayerChangeItemCom._State.feed:
                transform.Find("subscript/subscript_worker_fodder").gameObject.SetActive(true);
                break;
            case PlayerChangeItemCom._State.fish:
                transform.Find("subscript/subscript_worker_fish").gameObject.SetActive(true);
                break;
            case PlayerChangeItemCom._State.egg:
                transform.Find("subscript/subscript_worker_egg").gameObject.SetActive(true);
                break;
            case PlayerChangeItemCom._State.cheese:
                transform.Find("subscript/subscript_worker_cheese").gameObject.SetActive(true);
                break;
        }
    }

    public void OnClick()
    {
        OnClickCharacter(CharacterId);
        IsSelected(true);
    }

    public void SetOnClickCharacter(System.Action<int> action)
    {
        OnClickCharacter = action;
    }
    public int GetId()
    {
        return CharacterId;
    }
}
