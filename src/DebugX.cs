/*
 * Draws wireframe debug shapes with Debug.DrawLine: a box from its eight corners, a rectangle from
 * four corners in one plane, and a point marker made of three axis lines plus an octahedron
 * joining their tips. The Rect overloads turn a Rect into a center and a size and pass them to the
 * Vector3 rectangle method, so every rectangle is drawn by the same code. All methods are static,
 * and since no duration is passed to Debug.DrawLine, each line lasts one frame and must be redrawn
 * every frame to stay visible.
 */
using UnityEngine;

public class DebugX : MonoBehaviour
{
    /// <summary>
    /// Draws the cube.
    /// </summary>
    /// <param name="pos">Position.</param>
    /// <param name="col">Col.</param>
    /// <param name="scale">Scale.</param>
    public static void DrawCube(Vector3 pos, Color col, Vector3 scale)
    {
        // Half the size per axis; corners sit at pos plus or minus these, so scale (2,4,6) at the
        // origin gives corners at (±1,±2,±3).
        Vector3 extents = scale * 0.5f;
        Vector3[] allPoints = new Vector3[] { pos + new Vector3(extents.x, extents.y, extents.z), //TOP-FRT-RHT
                                 pos + new Vector3(-extents.x, extents.y, extents.z), //TOP-FRT-LFT
                                 pos + new Vector3(-extents.x, -extents.y, extents.z), //BOT-FRT-LFT
                                 pos + new Vector3(extents.x, -extents.y, extents.z), //BOT-FRT-RHT
                                 pos + new Vector3(extents.x, extents.y, -extents.z), //TOP-BCK-RHT
                                 pos + new Vector3(-extents.x, extents.y, -extents.z), //TOP-BCK-LFT
                                 pos + new Vector3(-extents.x, -extents.y, -extents.z), //BOT-BCK-LFT
                                 pos + new Vector3(extents.x, -extents.y, -extents.z) }; //BOT-BCK-RHT
        Debug.DrawLine(allPoints[0], allPoints[1], col); //TOP-FRT
        Debug.DrawLine(allPoints[1], allPoints[2], col); //LFT-FRT
        Debug.DrawLine(allPoints[2], allPoints[3], col); //BOT-FRT
        Debug.DrawLine(allPoints[3], allPoints[0], col); //RHT-FRT
        Debug.DrawLine(allPoints[4], allPoints[5], col); //TOP-BCK
        Debug.DrawLine(allPoints[5], allPoints[6], col); //LFT-BCK
        Debug.DrawLine(allPoints[6], allPoints[7], col); //BOT-BCK
        Debug.DrawLine(allPoints[7], allPoints[4], col); //RHT-BCK
        // These four join each corner of the +z face to the matching corner of the -z face,
        // completing the twelve edges.
        Debug.DrawLine(allPoints[0], allPoints[4], col); //TOP-RHT
        Debug.DrawLine(allPoints[1], allPoints[5], col); //TOP-LFT
        Debug.DrawLine(allPoints[2], allPoints[6], col); //BOT-LFT
        Debug.DrawLine(allPoints[3], allPoints[7], col); //BOT-RHT
    }

    /// <summary>
    /// Draws the rect.
    /// </summary>
    /// <param name="rect">Rect.</param>
    /// <param name="col">Col.</param>
    public static void DrawRect(Rect rect, Color col) {
        // Rect x and y are its minimum corner, so the center adds half the size: a 4×2 Rect at
        // (0,0) becomes center (2,1,0) and size (4,2,0), drawn flat on z=0.
        Vector3 pos = new Vector3(rect.x + rect.width/2, rect.y + rect.height/2, 0);
        Vector3 scale = new Vector3(rect.width, rect.height, 0);
        DrawRect(pos, col, scale);
    }

    /// <summary>
    /// Draws the rect.
    /// </summary>
    /// <param name="rect">Rect.</param>
    /// <param name="col">Col.</param>
    public static void DrawRect(Rect rect, Color col, float scale) {
        // Center and size are both multiplied by scale, so the rect grows about the world origin,
        // not about its own center: Rect (1,1,2,2) with scale 2 gives center (4,4) and size (4,4),
        // covering 2 to 6 instead of 1 to 3.
        Vector3 pos = new Vector3((rect.x + rect.width/2)*scale, (rect.y + rect.height/2)*scale, 0);
        Vector3 newScale = new Vector3(rect.width*scale, rect.height*scale, 0);
        DrawRect(pos, col, newScale);
    }

    /// <summary>
    /// Draws the rect.
    /// </summary>
    /// <param name="pos">Position.</param>
    /// <param name="col">Col.</param>
    /// <param name="scale">Scale.</param>
    public static void DrawRect(Vector3 pos, Color col, Vector3 scale)
    {
        // Only x and y spread the corners; extents.z shifts all four alike, so the outline stays
        // in a plane parallel to XY at pos.z plus half of scale.z.
        Vector3 extents = scale * 0.5f;
        Vector3[] allPoints = new Vector3[] { pos + new Vector3(extents.x, extents.y, extents.z), //TOP-RHT
                                 pos + new Vector3(-extents.x, extents.y, extents.z), //TOP-LFT
                                 pos + new Vector3(-extents.x, -extents.y, extents.z), //BOT-LFT
                                 pos + new Vector3(extents.x, -extents.y, extents.z)}; //BOT-RHT
        Debug.DrawLine(allPoints[0], allPoints[1], col); //TOP-FRT
        Debug.DrawLine(allPoints[1], allPoints[2], col); //LFT-FRT
        Debug.DrawLine(allPoints[2], allPoints[3], col); //BOT-FRT
        Debug.DrawLine(allPoints[3], allPoints[0], col); //RHT-FRT
    }

    /// <summary>
    /// Draws the point.
    /// </summary>
    /// <param name="pos">Position.</param>
    /// <param name="col">Col.</param>
    /// <param name="scale">Scale.</param>
    public static void DrawPoint(Vector3 pos, Color col, float scale)
    {
        // Each tip lies scale units from pos along ±Y, ±X or ±Z, so scale is the half-length of
        // each axis line.
        Vector3[] allPoints = new Vector3[] { pos + (Vector3.up * scale), //UP
                                              pos - (Vector3.up * scale), //DOWN
                                              pos + (Vector3.right * scale), //RIGHT
                                              pos - (Vector3.right * scale), //LEFT
                                              pos + (Vector3.forward * scale), //FORWARD
                                              pos - (Vector3.forward * scale)}; //BACKWARD
        Debug.DrawLine(allPoints[0], allPoints[1], col); //VERTICAL
        Debug.DrawLine(allPoints[2], allPoints[3], col); //HORIZONTAL
        Debug.DrawLine(allPoints[4], allPoints[5], col); //LATERAL
        //MAKING THE SPHERE
        Debug.DrawLine(allPoints[0], allPoints[2], col); //X QUADRANT
        // Together with the line above, these twelve lines each join two tips on different axes,
        // so up and down each connect to the four horizontal tips and forward and back connect to
        // left and right, forming an octahedron around pos.
        Debug.DrawLine(allPoints[0], allPoints[3], col); //X QUADRANT
        Debug.DrawLine(allPoints[0], allPoints[4], col);
        Debug.DrawLine(allPoints[0], allPoints[5], col);
        Debug.DrawLine(allPoints[1], allPoints[2], col);
        Debug.DrawLine(allPoints[1], allPoints[3], col);
        Debug.DrawLine(allPoints[1], allPoints[4], col); //X QUADRANT
        Debug.DrawLine(allPoints[1], allPoints[5], col); //X QUADRANT
        Debug.DrawLine(allPoints[4], allPoints[2], col);
        Debug.DrawLine(allPoints[4], allPoints[3], col);
        Debug.DrawLine(allPoints[5], allPoints[2], col);
        Debug.DrawLine(allPoints[5], allPoints[3], col);
    }
}
