/*
 * Scrolls this object left each LateUpdate while Staticchecks.isStopped is false, at a speed that
 * rises with GameController's score. It despawns the object to SimplePool once it is 20 units left
 * of the main camera.
 */
using UnityEngine;

public class sector : MonoBehaviour
{
    private GameObject Camera;
    // Start is called before the first frame update
    private float secspeed = 2.5f;
    void Start()
    {
        Camera = GameObject.FindGameObjectWithTag("MainCamera");
    }

    // Update is called once per frame
    void Update()
    {
        // Highest threshold first: score 150 gives 4, and below 10 the last speed, initially 2.5,
        // is kept.
        if (GameController.Instance.score > 200)
        {
            secspeed = 5f;
        }
        else if (GameController.Instance.score >= 100)
        {
            secspeed = 4f;
        }
        else if (GameController.Instance.score >= 30)
        {
            secspeed = 3.5f;

        }
        else if (GameController.Instance.score >= 10)
            secspeed = 3f;
    }
    private void LateUpdate()
    {
        if (Staticchecks.isStopped == false)
        {
            transform.Translate(Vector2.left * secspeed * Time.deltaTime);
            float lim = Camera.transform.position.x - 20;
            if (transform.position.x < lim)
            {
                //destroy obj 
                SimplePool.Despawn(this.gameObject);
            }
        }
    }

}
