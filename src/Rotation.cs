using UnityEngine;

public class Rotation : MonoBehaviour
{
    public float rotspeed = 0f;
    // Start is called before the first frame update
    void Start()
    {
    }

    void FixedUpdate()
    {
        // Spins about Z at rotspeed degrees per second; inside FixedUpdate, Time.deltaTime is the
        // fixed step.
        transform.Rotate( 0, 0, rotspeed * Time.deltaTime);
    }
}
