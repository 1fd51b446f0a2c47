/*
 * Turns single-finger swipes into vertical nudges of the Spikes object. Update runs each frame
 * while at most one touch exists and the pointer is not over UI, and tracks the touch from its
 * Began position. Once the finger has moved more than minSwipeDist pixels, the dominant axis
 * decides the swipe. A vertical swipe lerps Spikes a step toward a target one unit up or down,
 * clamped to -10..10. isSwipeUp and currentValue keep the last direction seen.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class PlayerController : MonoBehaviour
{
    private bool isSwipe;

    private Vector2 fingerStartPos = Vector2.zero;
    private float fingerStartTime, gestureDist;

    /// <summary>
    /// Screen pixels the finger must travel from its start before any movement counts as a swipe.
    /// </summary>
    private float minSwipeDist = 10f;

    private bool isSwipeUp = false, isSwipeDown = false;
    public float speed = 5;

    private float currentValue;

    public GameObject Spikes;

    // Start is called before the first frame update
    void Start()
    {
        isSwipeUp = false;
        isSwipeDown = false;
    }
    // Update is called once per frame
    void Update()
    {
        Vector3 pos = Spikes.transform.localPosition;
        pos.y = Mathf.Clamp(pos.y, 10, -10);
        // Two or more fingers skip all handling for that frame.
        if (Input.touchCount <= 1 && !IsPointerOverUIObject())
        {
            foreach (Touch touch in Input.touches)
            {
                switch (touch.phase)
                {
                    case TouchPhase.Began:
                        isSwipe = true;
                        fingerStartPos = touch.position;
                        break;

                    case TouchPhase.Canceled:
                        isSwipe = false;
                        break;

                    case TouchPhase.Moved:
                        float gestureTime = Time.time - fingerStartTime;
                        // Distance is measured from the Began position, not from the previous
                        // frame, so once past the threshold every further Moved frame applies
                        // another step.
                        gestureDist = (touch.position - fingerStartPos).magnitude;

                        if (isSwipe && gestureDist > minSwipeDist)
                        {
                            Vector2 direction = touch.position - fingerStartPos;
                            Vector2 swipeType = Vector2.zero;

                            // Equal absolute components, an exact diagonal, leave swipeType at
                            // zero and nothing moves; for direction (3, 12) the vertical branch
                            // gives (0, 1).
                            if (Mathf.Abs(direction.x) > Mathf.Abs(direction.y))
                            {
                                swipeType = Vector2.right * Mathf.Sign(direction.x);
                            }
                            else if (Mathf.Abs(direction.x) < Mathf.Abs(direction.y))
                            {
                                swipeType = Vector2.up * Mathf.Sign(direction.y);
                            }

                            if (swipeType.y != 0.0f)
                            {
                                Debug.Log(swipeType.y);
                                if (swipeType.y > 0.0f)
                                {
                                    // With speed 5 and a frame time of 0.02 the lerp factor is
                                    // 0.1, so each Moved frame covers a tenth of the one-unit gap,
                                    // about 0.1 units.
                                    Spikes.transform.localPosition =Vector2.Lerp(Spikes.transform.position,
                                        new Vector2(Spikes.transform.position.x, Mathf.Clamp(Spikes.transform.position.y + 1.0f, -10, 10)), Time.deltaTime * speed);
                                    currentValue = swipeType.y;
                                    isSwipeUp = true;
                                }
                                else if (swipeType.y < 0.0f)
                                {
                                    Spikes.transform.localPosition = Vector2.Lerp(Spikes.transform.position,
                                        new Vector2(Spikes.transform.position.x, Mathf.Clamp(Spikes.transform.position.y - 1.0f, -10, 10)), Time.deltaTime * speed);
                                    isSwipeUp = false;
                                }
                            }
                        }

                        break;

                    case TouchPhase.Stationary:
                        break;

                    case TouchPhase.Ended:
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Returns true when any UI raycaster hits the current mouse position; needs an EventSystem in
    /// the scene.
    /// </summary>
    private bool IsPointerOverUIObject()
    {
        PointerEventData eventDataCurrentPosition = new PointerEventData(EventSystem.current);
        eventDataCurrentPosition.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(eventDataCurrentPosition, results);
        return results.Count > 0;
    }
}
