using UnityEngine;
using UnityEngine.Rendering;

[ExecuteInEditMode]
public class FCP_SpriteMeshEditor : MonoBehaviour
{
  public int x;
  public int y;
  public Sprite sprite;	// Assign this for one-time editing

  void Update()
  {
    if (sprite != null)
    {
      MakeMesh(sprite, x, y);
      Debug.Log("Set sprite mesh to " + x + "x" + y + " resolution");
      // Cleared after one rebuild so the mesh is regenerated once per assignment, not on every
      // editor frame.
      sprite = null;
    }
  }

  // x/y = the width/height of the generated mesh in vertices
  private void MakeMesh(Sprite sprite, int x, int y)
  {
    int cellsX = x - 1; // Width of the mesh in cells
    int cellsY = y - 1; // Height of the mesh in cells

    // Grid points plus one centre vertex per cell, e.g. x=y=3 gives 9 + 4 = 13 vertices.
    int noCorners = x * y;
    int noMids = cellsX * cellsY;

    // Create vertex array: positions in the sprite rect, in pixels
    Vector2[] vertex2Ds = new Vector2[noCorners + noMids];
    // ushort indices limit the vertex count to 65536, which allows at most a 181x181 grid
    // including centres.
    ushort[] triangleIndices = new ushort[noMids * 4 * 3]; // 4 triangles * 3 trinagle indices per cell

    // Create corners
    for (int x1 = 0; x1 < x; x1++)
    {
      float u = x1 / (float)cellsX; // Calculate horizontal texture coordinate

      for (int y1 = 0; y1 < y; y1++)
      {
        float v = y1 / (float)cellsY; // Calculate vertical texture coordinate

        vertex2Ds[x * y1 + x1] = new Vector2(u * sprite.rect.width, v * sprite.rect.height); // Fill another vertex position every loop
      }
    }

    // Create mids (per-cell)
    for (int x1 = 0; x1 < cellsX; x1++)
    {
      float u = (x1 + 0.5f) / (float)cellsX; // Calculate horizontal texture coordinate

      for (int y1 = 0; y1 < cellsY; y1++)
      {
        float v = (y1 + 0.5f) / (float)cellsY; // Calculate vertical texture coordinate

        vertex2Ds[y1 * cellsX + x1 + noCorners] = new Vector2(u * sprite.rect.width, v * sprite.rect.height); // Fill another vertex position every loop
      }
    }

    // Create counter-clockwise triangle indices for each cell
    for (int x1 = 0; x1 < cellsX; x1++)
    {
      for (int y1 = 0; y1 < cellsY; y1++)
      {
        // Each cell fans four triangles around its centre in twelve indices: BL-mid-BR, BR-mid-TR,
        // TR-mid-TL, TL-mid-BL.
        int index = 12 * (y1 * cellsX + x1); // This cells triangleIndices starting index in the triangleIndices array

        int index_0 = (y1 * x) + x1;

        ushort cornerBL = (ushort)(y1 * cellsX + x1 + noCorners); // 'mid' IS CORRECT AS BL ON SPRITE... trust me

        triangleIndices[index + 11] =
        triangleIndices[index + 0] = (ushort)(index_0); // BL

        triangleIndices[index + 3] =
        triangleIndices[index + 2] = (ushort)(index_0 + 1); // BR

        triangleIndices[index + 6] =
        triangleIndices[index + 5] = (ushort)(index_0 + x + 1); // TR

        triangleIndices[index + 9] =
        triangleIndices[index + 8] = (ushort)(index_0 + x); // TL

        triangleIndices[index + 1] =
        triangleIndices[index + 4] =
        triangleIndices[index + 7] =
        triangleIndices[index + 10] = cornerBL;	// MID
      }
    }

    sprite.OverrideGeometry(vertex2Ds, triangleIndices);
  }
}
