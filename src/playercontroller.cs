using UnityEngine;

/// <summary>
/// The player's health. Dino attacks lower it; at zero the resume page is offered.
/// </summary>
public class playercontroller : MonoBehaviour
{
    public static playercontroller _instance;

    public float _fCurrentHealth = 100f;
    public float _fMaxHealth = 100f;
    public Transform mycamera;

    void Awake()
    {
        _instance = this;
    }

    public void ApplyDamagetoPlayer(int _val)
    {
        _fCurrentHealth = Mathf.Max(_fCurrentHealth - _val, 0f);
        Debug.Log("---- Player Health :::: " + _fCurrentHealth);
        InGameUIHandler._instance.Update_PlayerHealth((int)_fCurrentHealth);
        InGameUIHandler._instance.Show_Scratch();
        // Call_Resume ignores calls outside play and pause, so further hits at zero change nothing.
        if (_fCurrentHealth <= 0)
        {
            GameManager._instance.Call_Resume();
        }
    }
}
