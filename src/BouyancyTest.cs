/*
 * Lays out a grid of prefab copies, rows by cols, under this object and floats each copy on the
 * ocean surface computed by worldBouyancy; because of ExecuteInEditMode this also happens in the
 * editor. On each Update, UpdateLayout rebuilds the grid only when the layout hash has changed.
 * Each copy then gets its local height and tilt from the water height and normal, and any
 * RendererMaterialProperties is stripped from it.
 */
using UnityEngine;

[ExecuteInEditMode]
public class BouyancyTest : MonoBehaviour
{
    [HeaderAttribute("Layout")]
    public Transform prefab;
    public Transform[] tx;

    [HeaderAttribute("Material Settings")]
    public WorldBouyancy worldBouyancy;

    [System.NonSerialized]
    private int lastHash;

    public int rows = 10;
    public int cols = 10;
    public Vector2 spacing = Vector2.one;

    [HeaderAttribute("Hackery")]
    public Vector2 transformPos = Vector2.one;
    public float translatePower = 1;
    public float rotPower = 1;

    public string nameFormat = "Float_{0:000}.{1:000}";

    private int GetLayoutHash()
    {
        // Mixes the layout inputs with the multiply-by-31 pattern, so changing rows, cols,
        // spacing, prefab or format usually changes the result.
        int hash = rows * 31 + cols;
        hash = hash * 31 + spacing.GetHashCode();
        hash = hash * 31 + (prefab != null ? prefab.GetHashCode() : 0);
        hash = hash * 31 + nameFormat.GetHashCode();

        return hash;
    }

    void UpdateLayout()
    {
        rows = Mathf.Min(100, rows);
        cols = Mathf.Min(100, cols);

        if (lastHash != GetLayoutHash() && prefab != null)
        {
            GameObjectUtils.DestroyChildren(transform);

            tx = new Transform[rows * cols];

            // Centres the grid on this object: with 10 rows, 10 cols and spacing (1,1) the grid
            // starts at (-5,-5), so copies span -5 to 4 on each axis.
            Vector2 startPos = spacing.Multiplied(new Vector2(rows, cols)) * -0.5f;

            for (int x = 0; x < rows; x++)
                for (int y = 0; y < cols; y++)
                {
                    int id = x * cols + y;
                    tx[id] = GameObjectUtils.CreateFromPrefab<Transform>(prefab);
                    tx[id].name = string.Format(nameFormat, x, y);
                    tx[id].SetParent(transform, false);

                    tx[id].localPosition = (startPos + spacing.Multiplied(new Vector2(x, y))).ToVec3XZ();
                }

            lastHash = GetLayoutHash();
        }
    }

    private void Update()
    {
        UpdateLayout();

        if (worldBouyancy.oceanMaterial != null)
        {
            foreach (var t in tx)
            {
                // transformPos scales each axis of the position used for sampling, so the wave
                // pattern can be stretched without moving the copies sideways.
                Vector3 transformedPos =  t.localPosition.Multiplied( transformPos.ToVec3XZ() );
                Vector3 normal;
                float height = worldBouyancy.GetWaterHeight(transformedPos, out normal) * translatePower;

                t.localPosition = t.localPosition.WithY(height);
                // rotPower blends from no tilt at 0 to local up fully aligned with the water
                // normal at 1.
                t.localRotation = Quaternion.Lerp(Quaternion.identity, Quaternion.FromToRotation(Vector3.up, normal), rotPower);
                RendererMaterialProperties props = t.gameObject.GetComponent<RendererMaterialProperties>();
                
                if (props != null)
                {
                    t.gameObject.GetComponent<Renderer>().SetPropertyBlock(new MaterialPropertyBlock());
                    GameObjectUtils.SafeDestroy(props);
                }

            }
        }
    }
}
