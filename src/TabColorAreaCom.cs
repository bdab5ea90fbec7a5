/*
 * Runs a tab bar in which each button shows one matching tab object. The selected button gets
 * selectColor and the others get unSelectColor. Awake requires equal button and tab counts, wires
 * each button to select its own index, and applies the starting currentIndex.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TabColorAreaCom : MonoBehaviour
{
    public Color selectColor;
    public Color unSelectColor;
    public List<Button> buttons;
    public List<GameObject> tabs;
    public int currentIndex;
    void Awake()
    {
        // Buttons and tabs are paired by list index, so both lists must be the same length.
        if(buttons.Count != tabs.Count)
            throw new System.Exception("Tab buttons cannot match tab gameobjects!");
        else
        {
            for(int i = 0; i < buttons.Count;i ++)
                AddButtonListener(buttons[i],OnClickButton,i);
        }
        RefreshColors();
    }

    void RefreshColors()
    {
        for(int i = 0; i < buttons.Count; i++)
        {
            buttons[i].targetGraphic.color = currentIndex == i ? selectColor : unSelectColor;
            // A currentIndex outside the list range leaves every tab hidden and every button
            // unselected.
            tabs[i].SetActive(currentIndex == i);
        }
    }

    public void AddButtonListener<T>(Button btn,System.Action<T> action,T para)
    {
        if (action != null)
        {
            btn.onClick.AddListener(delegate 
            { 
                action(para);
            });
        }
    }

    void OnClickButton(int i)
    {
        Debug.Log("index::" + i);
        currentIndex = i;
        RefreshColors();
    }
}
