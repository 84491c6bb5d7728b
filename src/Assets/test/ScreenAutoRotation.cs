/*
 * Holds two small components. One destroys its object once dtime has run out, checked on every
 * tenth frame. The other limits automatic rotation to the two landscape orientations in Awake.
 */
using UnityEngine;


public class AutoDestorySelf : MonoBehaviour
{
    public float dtime = 2.0f;

    void Update()
    {
        dtime -= Time.deltaTime;
        if (Time.frameCount % 10 == 0 && dtime < 0)
        {
            Destroy(gameObject);
        }
    }
}
public class ScreenAutoRotationScript : MonoBehaviour
{
    void Awake()
    {
        Screen.orientation = ScreenOrientation.AutoRotation;
        Screen.autorotateToLandscapeLeft = true;
        Screen.autorotateToLandscapeRight = true;
        Screen.autorotateToPortrait = false;
        Screen.autorotateToPortraitUpsideDown = false;
    }
}
