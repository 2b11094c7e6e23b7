/*
 * Keeps a UI arrow tied to a world-space target each frame, doing nothing until setTarget supplies
 * one. Update converts the target to viewport coordinates and sorts it into one of three zones.
 * When the target is well inside the view, the child image shows just above it. In the band near
 * the edges, both images are hidden and the arrow sits nudged toward the center. When the target
 * is far off-screen, the arrow's own image shows, clamped inside the screen. Finally lookat2D
 * turns the arrow about the z axis so its local x axis faces the target's screen point.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class ARArrowTip : MonoBehaviour
{

    private Transform target;

    private int zone = 1;

    /// <summary>
    /// Margin beyond the viewport edges that separates zone 2 from zone 3; for example, x = -0.3 is
    /// below -0.2 and gives zone 3, while x = -0.1 gives zone 2.
    /// </summary>
    private float fixedV = 0.2f;
    private Vector3 TargerPosition;
    public GameObject selfChild;
    // Use this for initialization
    void Start()
    {
        this.GetComponent<Image>().enabled = false;
        selfChild.GetComponent<Image>().enabled = false;
    }

    public void setTarget(Transform tf)
    {
        target = tf;
    }

    // Update is called once per frame
    void Update()
    {
        if (target == null)
        {
            return;
        }
        TargerPosition = Camera.main.WorldToViewportPoint(target.transform.position);
        // Zone 1 is the centre box 0.2 to 0.8 on both axes; zone 3 is anything past -0.2 or 1.2;
        // the rest is zone 2.
        if (TargerPosition.x >= 0.2 && TargerPosition.x <= 0.8 && TargerPosition.y >= 0.2 && TargerPosition.y <= 0.8)
        {
            zone = 1;
        }
        else if (TargerPosition.x < (-1) * fixedV || TargerPosition.x > 1 + fixedV || TargerPosition.y < (-1) * fixedV || TargerPosition.y > 1 + fixedV)
        {
            zone = 3;
        }
        else
        {
            zone = 2;
        }

        if (zone == 1)
        {
            this.GetComponent<Image>().enabled = false;
            selfChild.GetComponent<Image>().enabled = true;
            TargerPosition = Camera.main.WorldToScreenPoint(target.transform.position);
            // Places the arrow 100 pixels above the target's screen point, so the final rotation
            // points it straight down (-90 degrees).
            transform.position = new Vector3(TargerPosition.x, TargerPosition.y + 100, 0);
        }
        else if (zone == 2)
        {
            this.GetComponent<Image>().enabled = false;
            selfChild.GetComponent<Image>().enabled = false;
            int directionA = 0;
            int directionB = 0;
            // TargerPosition still holds viewport values here, so 0.5 is the screen centre; for x
            // = 0.7, directionA = -50 shifts the arrow left, toward the centre.
            if (TargerPosition.x > 0.5)
            {
                directionA = -50;
            }
            else
            {
                directionA = 50;
            }

            if (TargerPosition.y > 0.5)
            {
                directionB = -50;
            }
            else
            {
                directionB = 50;
            }
            TargerPosition = Camera.main.WorldToScreenPoint(target.transform.position);
            transform.position = new Vector3(TargerPosition.x + directionA, TargerPosition.y + directionB, 0);
        }
        else if (zone == 3)
        {

            this.GetComponent<Image>().enabled = true;
            selfChild.GetComponent<Image>().enabled = false;

            TargerPosition = Camera.main.WorldToScreenPoint(target.transform.position);
            // Keeps the arrow at least 50 pixels inside every edge; for a 1080-wide screen, x =
            // 1500 becomes 1030.
            TargerPosition.x = Mathf.Clamp(TargerPosition.x, 50, Screen.width - 50);
            TargerPosition.y = Mathf.Clamp(TargerPosition.y, 50, Screen.height - 50);
            transform.position = new Vector3(TargerPosition.x, TargerPosition.y, 0);
        }

        // Aims from wherever the zone logic just placed the arrow toward the target's actual
        // screen point.
        Vector3 framePos = Camera.main.WorldToScreenPoint(target.position);
        this.transform.rotation = lookat2D(this.transform.position, framePos);
    }



    /// <summary>
    /// Builds a z-axis rotation from the 2D direction; for example, a direction of (0, 1) gives
    /// atan2 = 90 degrees and (-1, 0) gives 180.
    /// </summary>
    Quaternion lookat2D(Vector3 self, Vector3 Targer)
    {
        Vector2 dir = Targer - self;
        float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
        return Quaternion.AngleAxis(angle, Vector3.forward);
    }
}
