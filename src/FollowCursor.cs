/*
 * Moves its object toward the mouse's world position at a capped speed each frame, keeping its own
 * z. When an area collider is set, the target is clamped to the closest point inside that area.
 */
using UnityEngine;

public class FollowCursor : MonoBehaviour
{
    public float followSpeed = 2f;
    public Collider2D area;
    private Camera cam;

    void Start()
    {
        cam = Camera.main;
    }

    void Update()
    {
        Vector3 mouse = cam.ScreenToWorldPoint(Input.mousePosition);
        mouse.z = transform.position.z;

        Vector3 target = mouse;
        if (area != null)
        {
            Vector2 inside = area.ClosestPoint(mouse);
            target = new Vector3(inside.x, inside.y, transform.position.z);
        }

        transform.position = Vector3.MoveTowards(
            transform.position,
            target,
            followSpeed * Time.deltaTime
        );
    }
}
