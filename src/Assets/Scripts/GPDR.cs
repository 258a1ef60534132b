/*
 * Shows a consent panel on first launch unless a "GPDR" preference is already stored. Awake checks
 * that key and otherwise starts a coroutine that fetches a remote config. The panel is shown on
 * any network or HTTP error, or when the response contains "true". Any other response stores the
 * key, so later launches skip the request. Accepting stores the key as 1 and hides the panel.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

public class GPDR : MonoBehaviour
{
    public GameObject _panel;
    public GameObject GPDRText;
    public GameObject DetailsPanel;

    public void ExitGame()
    {
        Application.Quit();
    }

    private void Awake()
    {
        GPDRPanel();
    }

    public void AcceptGPDR()
    {
        PlayerPrefs.SetInt("GPDR", 1);
        PlayerPrefs.Save();

        HideGPDRPanel();
    }
    public void Details()
    {
        GPDRText.SetActive(false);
        DetailsPanel.SetActive(true);
    }

    public void OpenURL(string url)
    {
        Application.OpenURL(url);
    }

    private void GPDRPanel()
    {
        if (PlayerPrefs.HasKey("GPDR"))
        {
            return;
        }
        StartCoroutine(ShowGPDRPanelIfInEea());
    }

    private void HideGPDRPanel()
    {
        _panel.SetActive(false);
    }

    IEnumerator ShowGPDRPanelIfInEea()
    {
        bool show = true;
        using (UnityWebRequest www = UnityWebRequest.Get("http://adservice.google.com/getconfig/pubvendors"))
        {
            www.chunkedTransfer = false;
            yield return www.SendWebRequest();

            if (www.isNetworkError || www.isHttpError)
            {
                show = true;
            }
            else if (www.isDone)
            {
                string response = System.Text.Encoding.UTF8.GetString(www.downloadHandler.data);
                // This is a plain substring test, so "true" anywhere in the body counts.
                show = response.Contains("true"); 

                if(!show)
                {
                    PlayerPrefs.SetInt("GPDR", 1);
                    PlayerPrefs.Save();
                }
                else
                {
                    show = true;
                }
            }
            if(show)
            {
                _panel.SetActive(true);
            }
        }
    }
}
