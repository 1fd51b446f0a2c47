using UnityEngine;

public class Ship : MonoBehaviour
{
    public GameObject RetryBtn;
    public GameObject FadeImage;
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {


    }
    public void OnTriggerEnter2D(Collider2D other)
    {
        // Only colliders tagged "spike" end the run.
        if (other.gameObject.tag == "spike")
        {
            Staticchecks.isGameOver = true;
            GetComponent<SpriteSlicer>().Slice();
            SoundManager.PlaySFX("ShipDestroyedSound");
            // The one-second delay lets the pieces fly before the game-over screen.
            Invoke("GameOver", 1);
        }
    }
    public void GameOver()
    {
        GameController.Instance.GameOver0Func();
    }
}
