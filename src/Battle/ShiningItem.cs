/*
 * Sweeps the shader float _TimeController on this Image's material from 0 to 1 at a constant rate
 * over shiningTime seconds, repeating forever; Start fetches the Image, sets the _Width float
 * once, then starts the tween.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ShiningItem : MonoBehaviour
{
    public float shiningTime = 5f;
    public float width = 0.1f;
    private Image sr;
    private bool isShining = false;

    // Start is called before the first frame update
    void Start()
    {
        sr = GetComponent<Image>();
        sr.material.SetFloat("_Width", width);
        ShineLoop();
    }

    void Update()
    {
    }

    void ShineLoop()
    {
        float value = 0f;
        float end = 1;
        // The tween is linked to this GameObject, so destroying the object kills the endless loop
        // instead of leaving it writing to a dead material.
        DOTween.To(() => value, x => value = x, end, shiningTime)
            .SetEase(Ease.Linear).SetUpdate(UpdateType.Normal).OnUpdate(() => {
                sr.material.SetFloat("_TimeController", value);
            }).OnComplete(() => {
                value = 0;
            }).SetLoops(-1).SetLink(gameObject);
    }

    System.Collections.IEnumerator Shine()
    {
        float currentTime = 0;
        float speed = 1 / shiningTime;
        sr.material.SetFloat("_Width", width);
        while (currentTime <= shiningTime)
        {
            currentTime += Time.deltaTime;
            float val = Mathf.Lerp(0, 1, speed * currentTime);
            sr.material.SetFloat("_TimeController", val);
            yield return null;
        }
        isShining = false;
    }
}
