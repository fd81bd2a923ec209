/*
 * Gives press feedback by scaling the parent object, not this one, down to 85% and then bouncing
 * it back to full size.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ButtonClickEffect : MonoBehaviour, IPointerUpHandler, IPointerDownHandler
{
    Image _img;
    GameObject _obj;

    void Start()
    {
        _obj = transform.parent.gameObject;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        iTween.ScaleTo(_obj.gameObject, iTween.Hash
            ("scale", new Vector3(0.85f, 0.85f, 0.85f),
            "time", 0.1f, "delay", 0f,
            "easetype", iTween.EaseType.linear));

        // The 0.1 s delay equals the first tween's time, so the bounce back starts as the shrink
        // ends, 0.2 s in all.
        iTween.ScaleTo(_obj.gameObject, iTween.Hash
            ("scale", Vector3.one,
            "time", 0.1f, "delay", 0.1f,
            "easetype", iTween.EaseType.easeOutBounce));
    }

    public void OnPointerUp(PointerEventData eventData)
    {
    }
}
