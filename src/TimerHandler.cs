/*
 * Runs a countdown or count-up timer each frame and writes it to a UI Text in one of several
 * formats. Update picks TimerInc or TimerDec from m_TimeType. Each advances TimeInSec by the frame
 * time only while TimerCanRun is set, splits it into minutes, seconds and hundredths, and calls
 * Update_TimeText. Leaving the valid range clears TimerCanRun, so the timer stays stopped until it
 * is set again.
 */
using UnityEngine.UI;
using UnityEngine;

public class TimerHandler : MonoBehaviour
{
    public static TimerHandler _instance;

    public enum e_TimeType
    {
        Increment, Decrement
    }

    public enum e_TimeFormat
    {
        SS,
        SS_MS,
        MM_SS,
        MM_SS_MS,
        Auto
    }

    public Text Text_Timer;
    public float TimeInSec;
    public float mf_ElapsedTime;
    public e_TimeType m_TimeType;
    public e_TimeFormat m_TimeFormat = e_TimeFormat.SS;

    private int min;
    private int Sec;
    private int MilliSec;
    public bool TimerCanRun;

    void Awake()
    {
        _instance = this;
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (m_TimeType == e_TimeType.Decrement)
        {
            TimerDec();
        }
        if (m_TimeType == e_TimeType.Increment)
        {
            TimerInc();
        }
    }

    public void TimerInc()
    {
        // Counts up from zero or more. A negative TimeInSec stops it and clears TimerCanRun.
        if (TimeInSec >= 0 && TimerCanRun)
        {
            TimeInSec += Time.deltaTime;
            // Minutes and seconds round up: 61.2 s becomes 62, shown as 1 min 2 s.
            min = Mathf.CeilToInt(TimeInSec) / 60;
            Sec = Mathf.CeilToInt(TimeInSec) % 60;
            // MilliSec holds the hundredths, from 0 to 99. For example, 61.234 s gives 6124 % 100 =
            // 24.
            MilliSec = Mathf.CeilToInt(TimeInSec * 100) % 100;
            Update_TimeText();
        }
        else if (TimerCanRun)
        {
            TimerCanRun = false;
            Debug.Log("---- Call Revive");
        }
    }

    public void TimerDec()
    {
        // Stops once TimeInSec is zero or below. The last step can overshoot, for example 0.01
        // minus a 0.02 s frame gives -0.01, which still rounds up to 0 s.
        if (TimeInSec > 0 && TimerCanRun)
        {
            TimeInSec -= Time.deltaTime;
            min = Mathf.CeilToInt(TimeInSec) / 60;
            Sec = Mathf.CeilToInt(TimeInSec) % 60;
            // Clamped at zero so that overshoot can't make the hundredths negative.
            MilliSec = Mathf.CeilToInt(Mathf.Max(TimeInSec, 0) * 100) % 100;
            Update_TimeText();
        }
        else if (TimerCanRun)
        {
            TimerCanRun = false;
        }
    }

    void Update_TimeText()
    {
        if (m_TimeFormat == e_TimeFormat.SS)
        {
            Text_Timer.text = Sec.ToString("00");
        }
        else if (m_TimeFormat == e_TimeFormat.SS_MS)
        {
            // MilliSec uses format "0", so hundredths below 10 show as one digit: 5.0625 s
            // displays as 06:7s.
            Text_Timer.text = Sec.ToString("00") + ":" + MilliSec.ToString("0") + "s";
        }
        else if (m_TimeFormat == e_TimeFormat.MM_SS)
        {
            Text_Timer.text = min.ToString("00") + ":" + Sec.ToString("00");
        }
        else if (m_TimeFormat == e_TimeFormat.MM_SS_MS)
        {
            Text_Timer.text = min.ToString("00") + ":" + Sec.ToString("00") + ":" + MilliSec.ToString("0") + "s";
        }
        else if (m_TimeFormat == e_TimeFormat.Auto)
        {
            // The minutes test uses the rounded-up value, so 59.5 s already counts as one minute
            // and shows the longer form.
            if (min <= 0)
            {
                Text_Timer.text = Sec.ToString("00") + ":" + MilliSec.ToString("0") + "s";
            }
            else
            {
                Text_Timer.text = min.ToString("00") + ":" + Sec.ToString("00") + ":" + MilliSec.ToString("0") + "s";
            }
        }
    }
}
