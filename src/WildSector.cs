using UnityEngine;

public class WildSector : MonoBehaviour
{
    private GameObject Camera;
    // Start is called before the first frame update
    void Start()
    {
        Camera = GameObject.FindGameObjectWithTag("MainCamera");
    }

    // Update is called once per frame
    void Update()
    {

    }
    private float secspeed = 10;
    private void LateUpdate()
    {
        if (Staticchecks.isStopped == false)
        {
            // Moves left at 10 units per second and goes back to the pool once it is more than 30
            // units left of the camera.
            transform.Translate(Vector2.left * secspeed * Time.deltaTime);
            float lim = Camera.transform.position.x - 30;
            if (transform.position.x < lim)
            {
                SimplePool.Despawn(this.gameObject);
            }
        }
    }
}
