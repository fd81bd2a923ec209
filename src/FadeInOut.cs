/*
 * Fades a full-screen image in to opaque and back out, reached through a static instance set in
 * Awake. Call_Fade waits, shows the image and tweens its alpha up to 1. iTween calls SpriteFade by
 * name on each step and OnFadeComplete at the end. OnFadeComplete tweens the alpha back to 0 and
 * then hides the image.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FadeInOut : MonoBehaviour
{
    public static FadeInOut _instance;

    public GameObject FadeImage;

    void Awake()
    {
        _instance = this;
    }

    /// <summary>
    /// Runs only when driven by StartCoroutine. The fade-in starts from the image's current alpha,
    /// so a half-faded image carries on from where it is rather than jumping.
    /// </summary>
    public IEnumerator Call_Fade(float _delay, float _time = 0.5f)
    {
        yield return new WaitForSeconds(_delay);

        FadeImage.gameObject.SetActive(true);
        iTween.ValueTo(FadeImage.gameObject, iTween.Hash
            ("from", FadeImage.gameObject.GetComponent<Image>().color.a, "to", 1,
            "Time", _time,
            "easetype", iTween.EaseType.linear,
            "OnUpdate", "SpriteFade",
            "OnComplete", "OnFadeComplete",
            "OnCompleteTarget", this.gameObject,
            "onupdatetarget", this.gameObject));
    }

    void SpriteFade(float _val)
    {
        FadeImage.gameObject.GetComponent<Image>().color = new Color(FadeImage.gameObject.GetComponent<Image>().color.r, FadeImage.gameObject.GetComponent<Image>().color.g, FadeImage.gameObject.GetComponent<Image>().color.b, _val);
    }

    void OnFadeComplete()
    {
        iTween.ValueTo(FadeImage.gameObject, iTween.Hash
            ("from", FadeImage.gameObject.GetComponent<Image>().color.a, "to", 0,
            "Time", 0.5f, "delay", 0.15F,
            "easetype", iTween.EaseType.linear,
            "OnUpdate", "SpriteFade",
            "onupdatetarget", this.gameObject));
        // 0.7 s covers the 0.15 s delay plus the 0.5 s fade-out, so the image is hidden just after
        // it reaches zero.
        Invoke("DisableObj", 0.7f);
    }

    void DisableObj()
    {
        FadeImage.gameObject.SetActive(false);
    }
}
