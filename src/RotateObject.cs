using UnityEngine;

public class RotateObject : MonoBehaviour
{
    public float RoteationSpeed;
    public bool mb_ZAxis;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // RoteationSpeed is in degrees per second about the object's own up axis, or its Z axis
        // when mb_ZAxis is set. Scaling by deltaTime keeps the spin independent of frame rate.
        transform.Rotate((mb_ZAxis ? Vector3.forward : Vector3.up) * RoteationSpeed * Time.deltaTime);
    }
}
