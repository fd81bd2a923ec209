/*
 * Drains the player's health bar while an attacking dino's collider on layer 10 stays inside this
 * trigger during GamePlay, and calls GameManager.Call_LF once the fill is at or below 0.05.
 */
using UnityEngine;
using UnityEngine.UI;
public class HealthChecker : MonoBehaviour
{
    public Image im_HealthBar;
    public float mf_Healthval = 1;

    private void OnTriggerStay(Collider _obj)
    {
        if (GameManager._instance.m_GameState != GameManager.e_GameState.GamePlay)
        {
            return;
        }
        if (_obj.gameObject.layer == 10 &&
            _obj.GetComponentInParent<DinoBehaviourHandler>().m_DinoState == DinoBehaviourHandler.e_DinoState.Attack && _obj.GetComponentInParent<DinoBehaviourHandler>().m_DinoState != DinoBehaviourHandler.e_DinoState.Died)
        {
            // The fill lost per step scales with mf_Healthval: at 1 with a 0.02 step, the fill
            // drops by 0.0002.
            mf_Healthval -= 0.005f * Time.deltaTime;
            im_HealthBar.fillAmount -= (mf_Healthval / 100) * Time.deltaTime;

              
            if (im_HealthBar.fillAmount <= 0.05f)
            {
                GameManager._instance.Call_LF();
            }
        }
    }
}
