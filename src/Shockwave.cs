/*
 * Grows a shockwave centred on the object named Player, widening by scaleChange each physics step,
 * and destroys it once activeTimer falls below zero.
 */
using UnityEngine;

public class Shockwave : MonoBehaviour
{
    // Start is called before the first frame update
    public int activeTimer;
    public float scaleChange;
    Vector3 applyScale;
    void Start()
    {
        applyScale = new Vector3(scaleChange, scaleChange, 0);
    }

    void FixedUpdate()
    {
        GameObject player = GameObject.Find("Player");
        transform.position = player.transform.position;
        transform.localScale += applyScale;
        activeTimer--;
        if (activeTimer < 0)
            Destroy(gameObject);
    }
}
