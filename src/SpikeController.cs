/*
 * Drags the object toward the first touch in world space by setting its Rigidbody2D velocity each
 * physics step, and halts it when the touch ends or no touch exists.
 */
using UnityEngine;

public class SpikeController : MonoBehaviour
{
    private Rigidbody2D rb;
    private Vector3 touchPosition, direction;
    public float verticalSpeed = 20f;
    public float minValue = -10f;
    public float maxValue = 10f;
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
    }

    void FixedUpdate()
    {

        if (Input.touchCount > 0)
        {
            Touch touch = Input.GetTouch(0);
            touchPosition = Camera.main.ScreenToWorldPoint(touch.position);
            touchPosition.z = 0;
            direction = (touchPosition - transform.position);
            // Velocity scales with distance: a touch 0.5 units away with verticalSpeed 20 gives
            // speed 10, and the object slows as it closes in.
            rb.velocity = new Vector2(direction.x, direction.y) * verticalSpeed;
            if (touch.phase == TouchPhase.Ended)
                rb.velocity = Vector2.zero;
        }
        // Also stops it when the fixed step missed the Ended touch.
        else
            rb.velocity = Vector2.zero;
    }
}
