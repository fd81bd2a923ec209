/*
 * Plays or reverses the tweens of the TweenHandlers under this page, either all together or one by
 * index. MenuHandler calls it when swapping pages.
 */
using UnityEngine;

public class PageAnimHandler : MonoBehaviour
{
    public TweenHandler[] Tween_Objs;

    bool mb_FstTime;

    void OnEnable()
    {
        if (!mb_FstTime)
        {
            mb_FstTime = true;
            return;
        }
    }

    void Awake()
    {
        // Collected once in Awake from active children only, so handlers inactive at that moment
        // are never tweened.
        Tween_Objs = gameObject.GetComponentsInChildren<TweenHandler>(false);
    }


    public void Call_TweenIn()
    {
        for (int i = 0; i < Tween_Objs.Length; i++)
        {
            if (Tween_Objs[i] != null)
            {
                Tween_Objs[i].Call_Anim();
            }
        }
    }

    public void Call_TweenIn(int index)
    {
        if (Tween_Objs[index] != null)
        {
            Tween_Objs[index].Call_Anim();
        }
    }

    public void Call_TweenOut()
    {
        for (int i = 0; i < Tween_Objs.Length; i++)
        {
            if (Tween_Objs[i] != null)
            {
                Tween_Objs[i].Reverse_Anim();
            }
        }
    }
}
