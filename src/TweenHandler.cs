using UnityEngine;

/// <summary>
/// One UI element's tween: Call_Anim springs it in from zero scale, Reverse_Anim shrinks it back.
/// </summary>
public class TweenHandler : MonoBehaviour
{
    public void Call_Anim()
    {
        // A reverse tween left over from a page that was hidden mid-tween would fight this one.
        iTween.Stop(gameObject);
        transform.localScale = Vector3.zero;
        iTween.ScaleTo(gameObject, iTween.Hash
            ("scale", Vector3.one,
            "time", 0.4f,
            "easetype", iTween.EaseType.spring));
    }

    public void Reverse_Anim()
    {
        iTween.Stop(gameObject);
        iTween.ScaleTo(gameObject, iTween.Hash
            ("scale", Vector3.zero,
            "time", 0.2f,
            "easetype", iTween.EaseType.linear));
    }
}
