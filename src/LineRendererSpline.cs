/*
 * Samples a Spline into LineRenderer positions over the splineArea part of its length. It can also
 * set the cutout texture tiling so the pattern repeats per unit of drawn length. Points are
 * rebuilt only in Start and when splineArea is assigned through its property.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(LineRenderer))]
public class LineRendererSpline : MonoBehaviour
{
    public float segmentLength = 0;

    public Spline spline;
    public LineRenderer line;
    [DefaultSelf]
    public RendererMaterialProperties materialProperties;

    public bool fixMaterialRepeating;
    public float yOffset = 0;
    public float repeatsPerLength = 1;
    public float offsetTextureWrapFromStart = 1;

    [MinMaxSlider(0,1)]
    public FloatRange _splineArea = new FloatRange(0,1);
    public FloatRange splineArea
    {
        get => _splineArea;
        // Assigning the property rebuilds the line; writing _splineArea directly does not.
        set 
        {
            _splineArea = value;
            InitPoints();
        }
    }

    void Start()
    {
        InitPoints();
    }

    void Update()
    {}

    void InitPoints()
    {
        if (spline == null)
            spline = gameObject.GetComponent<Spline>();
        if (line == null)
            line = gameObject.GetComponent<LineRenderer>();
        
        if ( spline == null 
            || line == null 
            || spline.Length <= 0)
            return;

        // Spacing is at least a hundredth of the spline length. With Length 20 and segmentLength
        // 0.5, spacing is 0.5, and a full area gives 41 points.
        float spacing = Mathf.Max(spline.Length /100 ,segmentLength);
        float areaLength = Mathf.Max(0, splineArea.Range * spline.Length);
        line.positionCount = 1 + Mathf.FloorToInt(areaLength / spacing);
        CreatePoints();

        if (fixMaterialRepeating && materialProperties != null)
        {
            // With Length 10, Range 0.5, from 0.2 and repeatsPerLength 1, the tiling is 5 and the
            // offset is 2 times offsetTextureWrapFromStart.
            var total = spline.Length * splineArea.Range;
            var offset = spline.Length * splineArea.from;
            var repeat = total * repeatsPerLength;
            var offsetTexture = offsetTextureWrapFromStart * offset * repeatsPerLength;
            materialProperties.Set(new MaterialBlockProperty("_CutoutTex_ST", new Vector4(repeat, 1, offsetTexture, 0)));
        }
    }
    void CreatePoints()
    {
        float delta = 1f / (line.positionCount - 1);
 
        for (int i = 0; i < line.positionCount; i++)
        {
            // Points are spread evenly in spline parameter across splineArea, each lifted by
            // yOffset.
            var lerp = splineArea.GetValue( i * delta );
            line.SetPosition(i, spline.GetPositionOnSpline(lerp) + new Vector3(0, yOffset, 0));
        }
    }
}
