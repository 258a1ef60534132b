/*
 * Shows the detail page for a chosen case and handles the switch back to the main menu. ShowCase
 * copies the case's name, color and images, hands the case to caseBuyPanel, swaps from the main
 * menu with a scale transition and starts a looping fade on the background. Both BackButton
 * overloads rewind that fade and swap back to the main menu.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using DG.Tweening;

public class CasePanel : MonoBehaviour
{
    /// <summary>
    /// The looping background fade; it is rewound on leaving so CaseBG returns to its start alpha,
    /// and it is replaced on each ShowCase.
    /// </summary>
    private Sequence sequence;

    public Image CaseBG;
    public TextMeshProUGUI CaseName;
    public Image CaseImage;
    public Image SkinImage;
    public CaseBuyPanel caseBuyPanel;

    public GameObject[] casePanels;
    public GameObject backButton;

    public void ShowCase(CaseItem caseItem)
    {
        ActivePanel(0);
        CaseName.text = caseItem.CaseName.text;
        CaseName.color = caseItem.CaseName.color;
        CaseImage.sprite = caseItem.CaseImage.sprite;
        SkinImage.sprite = caseItem.SkinImage.sprite;
        caseBuyPanel.SetCase(caseItem);
        PanelEffect(CoreManager.Instance.caseOpenerManager.MainMenu, gameObject);
        FadeImage(CaseBG);
    }

    public void BackButton()
    {
        CoreManager.Instance.audioManager.PlayAudio(CoreManager.Instance.audioManager.ClickButton);
        sequence.Rewind();
        PanelEffect(gameObject, CoreManager.Instance.caseOpenerManager.MainMenu);
    }

    public void BackButton(GameObject obj)
    {
        sequence.Rewind();
        PanelEffect(obj, CoreManager.Instance.caseOpenerManager.MainMenu);
    }

    private void PanelEffect(GameObject gmHide, GameObject gmShow)
    {
        // Scrolling in the incoming panel is off during the transition and comes back on once the
        // panel reaches full scale.
        ScrollRect sr = gmShow.GetComponentInChildren<ScrollRect>();
        if (sr != null) sr.enabled = false;

        gmShow.transform.DOScale(0, 0);
        gmHide.transform.DOScale(0, 0.2f).OnComplete(() =>
        {
            gmHide.SetActive(false);
            // The hidden panel is reset to scale 1 after deactivation, so it is at full size the
            // next time it is activated.
            gmHide.transform.DOScale(1, 0);
            gmShow.SetActive(true);
            gmShow.transform.DOScale(1, 0.2f).OnComplete(() =>
            {
                if (sr != null) sr.enabled = true;
            });
        });
    }

    void FadeImage(Image img)
    {
        sequence.Rewind();
        sequence.Kill();
        sequence = DOTween.Sequence();
        // Alpha goes to 0.25 over 1 s and back to 1 over 1 s, and a loop count of -1 repeats this
        // forever.
        sequence.Append(img.DOFade(0.25f, 1f));
        sequence.Append(img.DOFade(1f, 1f));
        sequence.SetLoops(-1);
    }

    void ActivePanel(int index)
    {
        // The back button is visible only on panel 0, and only the panel at index is left active.
        backButton.SetActive(index == 0);

        for (int i = 0; i < casePanels.Length; i++)
        {
            casePanels[i].SetActive(i == index);
        }
    }
}
