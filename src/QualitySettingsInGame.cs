/*
 * Sets a quality level once at start from graphics memory in MB: 512 or less gives level 0, up to
 * 1024 gives level 2, and above that level 3.
 */
using UnityEngine;

public class QualitySettingsInGame : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        if (SystemInfo.graphicsMemorySize <= 512)
        {
            QualitySettings.SetQualityLevel(0);
        }
        else if (SystemInfo.graphicsMemorySize <= 1024)
        {
            QualitySettings.SetQualityLevel(2);
        }
        else
        {
            QualitySettings.SetQualityLevel(3);
        }
    }
}
