// Stand-ins for the outside Asset Store packages the game uses: plain components with only the members its scripts touch.
using UnityEngine;

// Realistic Car Controller's AI car: the jeep the player rides on (GameManager parents the player to it).
public class RCC_AICarController : MonoBehaviour { }

// Camera Filter Pack's RGB filter: the red hurt tint on the main camera, switched by enabled.
public class CameraFilterPack_Color_RGB : MonoBehaviour { }

// Camera Filter Pack's colour-adjust filter: the x-ray look on the main camera, switched by enabled.
public class CameraFilterPack_Colors_Adjust_ColorRGB : MonoBehaviour { }

// Blood-splatter screen effect asset: the bleed overlay on the main camera, switched by enabled.
public class BleedBehavior : MonoBehaviour { }

// Minimap asset's marker: the icon a tracked object shows on the map.
public class MapMarker : MonoBehaviour
{
    public bool isActive = true;
    public Sprite markerSprite;
}

// Minimap asset's canvas: the map centred on the player's transform.
public class MapCanvasController : MonoBehaviour
{
    public static MapCanvasController Instance;
    public Transform playerTransform;

    void Awake()
    {
        Instance = this;
    }
}

// Simple Waypoint System's path mover (hoMove): no path here, so Stop() has nothing to stop.
public class hoMove : MonoBehaviour
{
    public void Stop()
    {
    }
}

// Virtual joystick asset: the on-screen stick GameManager holds a reference to.
public class Virtualjoystick : MonoBehaviour { }
