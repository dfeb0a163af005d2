/*
 * Stores the wind state passed to WindSetting. When an animation starts, it shows one sweat object
 * only if the wind direction is the side opposite that animation; AnimationEnd hides both.
 */
using UnityEngine;

public class SweatControl : MonoBehaviour {

    bool iswind;
    char winddirection;
    GameObject leftSweat;
    GameObject rightSweat;

	// Use this for initialization
	void Start () {
        leftSweat = transform.FindChild("SweatLeft").gameObject;
        rightSweat = transform.FindChild("SweatRight").gameObject;

        leftSweat.SetActive(false);
        rightSweat.SetActive(false);
	}
	
    public void WindSetting(bool isWind, char direction)
    {
        iswind = isWind;
        winddirection = direction;
    }

    void AnimationStart(bool isleft)
    {
        if (isleft)
        {
            // Example: a left animation with wind 'r' shows the right sweat; with wind 'l' or no
            // wind, nothing appears.
            if (iswind && winddirection == 'r')
            {
                rightSweat.SetActive(true);
            }
        }
        else
        {
             if (iswind && winddirection == 'l')
            {
                leftSweat.SetActive(true);
            }
        }

    }

    void AnimationEnd()
    {
        leftSweat.SetActive(false);
        rightSweat.SetActive(false); 
    }
}
