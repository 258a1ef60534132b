/*
 * Holds one case's display widgets and data; a click plays the button sound and then hands this
 * component to either the case panel or the battle case list, depending on the current scene.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class CaseItem : MonoBehaviour
{
    public CaseType CaseType;
    public Image CaseImage;
    public Image SkinImage;
    public Image CaseButtonImage;
    public TextMeshProUGUI CaseName;
    public TextMeshProUGUI CasePrice;
    public GameObject Stattrak;
    public GameObject Popular;
    public GameObject NewCase;
    public GameObject SelectItem;
    public int id;
    public double price;
    public List<int> items;
    public bool selected = false;
    public void CaseClick()
    {
        CoreManager.Instance.audioManager.PlayAudio(CoreManager.Instance.audioManager.ClickButton);
        // Only the Cases and Battle scenes react; in any other scene the click just plays the
        // sound.
        switch (CoreManager.Instance.uiSceneManager.CurrentScene)
        {
            case SceneGame.Cases:
                CoreManager.Instance.caseOpenerManager.casePanel.ShowCase(this);
                break;
            case SceneGame.Battle:
                CoreManager.Instance.battleManager.battleAddCases.AddCase(this);
                break;
        }
    }
}
