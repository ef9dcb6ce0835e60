/*
 * Once at Start, places a wall collider along one edge of the main camera's view, or centres the
 * object on the camera. positioning picks the edge and thickness sets the wall's depth.
 * outerBorder moves the wall one thickness farther out and lengthens it to cover the corners.
 */
using UnityEngine;

public class BorderScaling : MonoBehaviour
{
    [Tooltip("0 Center, 1 Top, 2 Right, 3 Bottom, 4 Left")]
    [Range(0, 4)] public int positioning;
    [Min(0.1f)] public float thickness = 1f;
    private float camX, camY;
    private Camera cam;
    private BoxCollider2D border;
    public bool outerBorder;

    void Start()
    {
        if (positioning != 0) {
            border = GetComponent<BoxCollider2D>();
        }
        cam = Camera.main;
        // The rest of Start uses -camX and -camY as the half-width and half-height of the view,
        // and centres the edge walls on world x = 0 and y = 0 rather than on the camera.
        Vector3 edge = cam.ScreenToWorldPoint(cam.transform.position);

        camX = edge.x - cam.transform.position.x;
        camY = edge.y - cam.transform.position.y;

        // Position 0 only moves the object and returns; border is never fetched or enabled in this
        // case.
        if (positioning == 0) {
            transform.position = new(cam.transform.position.x, cam.transform.position.y, 0f);
            return;
        }
        else if(positioning == 1) {

            if (outerBorder) {
                // Example with camX = -8, camY = -5 and thickness = 1: the outer top wall sits at
                // y = 6 with size 20 by 1, and the inner one below sits at y = 5 with size 18 by
                // 1. The half-thickness offset shifts the box outward so its inner face lies on
                // the placed position.
                transform.position = new(0f, -camY + thickness, 0f);
                border.offset = new Vector2(0f, thickness / 2);                
                border.size = new Vector2((-camX + thickness * 2) * 2, thickness);
            } else {
                transform.position = new(0f, -camY, 0f);
                border.offset = new Vector2(0f, thickness / 2);
                border.size = new Vector2((-camX + thickness) * 2, thickness);
            }
        }
        else if(positioning == 2) {

            if (outerBorder) {
                transform.position = new(-camX + thickness, 0, 0);
                border.offset = new Vector2(thickness / 2, 0f);                
                border.size = new Vector2(thickness, (-camY + thickness * 2) * 2);
            } else {
                transform.position = new(-camX, 0, 0);
                border.offset = new Vector2(thickness / 2, 0f);
                border.size = new Vector2(thickness, (-camY + thickness) * 2);
            }
        }
        else if(positioning == 3) {
            if (outerBorder) {
                transform.position = new(0f, camY - thickness, 0f);
                border.offset = new Vector2(0f, -thickness / 2);                
                border.size = new Vector2((-camX + thickness * 2) * 2, thickness);
            } else {
                transform.position = new(0f, camY, 0f);
                border.offset = new Vector2(0f, -thickness / 2);
                border.size = new Vector2((-camX + thickness) * 2, thickness);
            }
        }
        else if(positioning == 4) {
            if (outerBorder) {
                transform.position = new(camX - thickness, 0, 0);
                border.offset = new Vector2(-thickness / 2, 0f);                
                border.size = new Vector2(thickness, (-camY + thickness * 2) * 2);
            } else {
                transform.position = new(camX, 0, 0);
                border.offset = new Vector2(-thickness / 2, 0f);
                border.size = new Vector2(thickness, (-camY + thickness) * 2);
            }
        }

        // The collider is switched on only after its offset and size are set.
        border.enabled = true;
    }
}
