/*
 * Plays a looping pulse on go: a one-second rest at scale 1, then 1.08, 1.04 and 1.08 for 0.1,
 * 0.05 and 0.1 seconds.
 */
using UnityEngine;

public class SelectRamkaAnimation : MonoBehaviour {

    public GameObject go;
    Vector3 scale;
    Vector3 newscale;
    int state;
    float m_timer = 0.1f;
    float currentScale = 1f;

	void Start () {

        // Captured as the starting target, so the first second holds the prefab's own scale.
        scale = new Vector3(go.transform.localScale.x, go.transform.localScale.y, go.transform.localScale.z);
        newscale = scale;
        m_timer = 1f;
	
	}
	
	void Update () {
        // A Lerp factor of 1 returns newscale itself, so the scale jumps straight to each step.
        go.transform.localScale = Vector3.Lerp(go.transform.localScale, newscale, 1f);
        // A timer step is chosen only when m_timer runs out; e.g. after state 1 ends, 0.05 s at
        // 1.04 follows, then state 2.
        m_timer -= 1f*Time.deltaTime;
        if (m_timer <= 0f)
        {
            if (state == 0)
            {
                currentScale = 1.08f;
                state = 1;
                m_timer = 0.1f;
            }
            else if (state == 1)
            {
                currentScale = 1.04f;
                state = 2;
                m_timer = 0.05f;
            }
            else if (state == 2)
            {
                currentScale = 1.08f;
                state = 3;
                m_timer = 0.1f;
            }
            else if (state == 3)
            {
                currentScale = 1f;
                state = 0;
                m_timer = 1f;
            }
            // Every step resets the scale to a value from the table, whatever scale Start
            // captured.
            newscale = new Vector3(currentScale, currentScale, 0);
        }
	}
}
