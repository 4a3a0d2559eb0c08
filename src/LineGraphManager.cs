/*
 * Plots one side of a rumble file as line graphs of amp, loAmp, hiAmp, loFreq and hiFreq, redrawn
 * in the editor as well as in play mode. Every Start and Update, ResetAndDraw empties the five
 * lists, resamples the file through RumbleFilePlayer, destroys the previous holder object and
 * builds a new one. Each shown GraphData then gets one pointer and one two-point line segment per
 * sample under that holder.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class LineGraphManager : MonoBehaviour
{
    public GameObject linerenderer;
    public GameObject pointerPrefab;
    public GameObject HolderPrefb;

    public Transform origin;
    public Text idLabel;

    /// <summary>
    /// Serialized so ClearGraph can still destroy the graph built on an earlier editor update.
    /// </summary>
    [SerializeField] GameObject holder;

    public RumbleFile rumbleFile;
    public float graphWidth = 14;
    public float graphHeight = 7;
    public bool left = true;
    /// <summary>
    /// A float so that the step division in FillDataValuesFromRumbles is not integer division.
    /// </summary>
    public float numDataPoints = 300;

    float lrWidth = 0.03f;

    public GraphData amp = new GraphData();
    public GraphData loAmp = new GraphData();
    public GraphData hiAmp = new GraphData();
    public GraphData loFreq = new GraphData();
    public GraphData hiFreq = new GraphData();

    [System.Serializable]
    public class GraphData
    {
        public Material mat;
        public bool show;
        public float highestValue;
        /// <summary>
        /// Rebuilt from the rumble file on every redraw, so it is not saved with the scene.
        /// </summary>
        [System.NonSerialized]
        public List<float> values = new List<float>();

        public void Reset()
        {
            values.Clear();
        }

        public void Add(float value)
        {
            values.Add(value);
        }
    }

    void Start()
    {
        ResetAndDraw();
    }

    void Update()
    {
        ResetAndDraw();
    }

    public void ResetAndDraw()
    {
        amp.Reset();
        loAmp.Reset();
        hiAmp.Reset();
        loFreq.Reset();
        hiFreq.Reset();

        FillDataValuesFromRumbles();
        ShowGraph();
    }

    public void FillDataValuesFromRumbles()
    {
        if (rumbleFile == null)
        {
            return;
        }

        var rfp = new RumbleFilePlayer(rumbleFile);

        // Spaces samples evenly across the file, e.g. a 3 second file with 300 points gives a step
        // of 0.01.
        var step = rfp.Duration() / numDataPoints;

        if (rfp.Duration() > 0)
        {
            idLabel.text = rumbleFile.id;

            // The sample count is set by when the player reports an invalid sample, not by
            // numDataPoints directly.
            while (rfp.IsCurrentSampleValid())
            {
                var currentSample = rfp.GetCurrentValue();
                var myValue = (left) ? currentSample.left : currentSample.right;

                amp.Add(myValue.amp);
                loAmp.Add(myValue.loAmp);
                loFreq.Add(myValue.loFreq);
                hiAmp.Add(myValue.hiAmp);
                hiFreq.Add(myValue.hiFreq);

                rfp.playbackHead += step;
            }
        }
    }

    public void ShowGraph()
    {
        ClearGraph();

        holder = Instantiate(HolderPrefb, Vector3.zero, Quaternion.identity);
        holder.name = "graphParent";
        holder.transform.parent = transform;

        BarGraph(amp);
        BarGraph(loAmp);
        BarGraph(loFreq);
        BarGraph(hiAmp);
        BarGraph(hiFreq);
    }

    public void ClearGraph()
    {
        if (holder)
        {
            // Destroy is deferred and meant for play mode, so edit mode uses DestroyImmediate.
            if (Application.isPlaying) Destroy(holder);
            else DestroyImmediate(holder);
        }
    }

    //Instantiates a pointer and a line segment for each data value in the values list
    void BarGraph(GraphData gd)
    {
        if (!gd.show) return;
        if (gd.values.Count <= 0) return;

        // With graphWidth 14 and 350 values each step is 0.04, so points run from x = 0.04 to x =
        // 14 from the origin.
        var plotWidth = graphWidth / gd.values.Count;

        var barPosition = new Vector3(plotWidth, 0.0f, 0.0f);

        float plotHeight;

        int index = 0;
        // highestValue is the inspector-set full-scale value, clamped above zero for the division;
        // with highestValue 2 and graphHeight 7, a value of 1 plots at y = 3.5, and values above
        // highestValue rise past graphHeight.
        plotHeight = Mathf.Max(gd.highestValue, 0.001f);

        // Starting prevPos at the first point makes the first segment zero length.
        var prevPos = origin.position + barPosition + new Vector3(0, gd.values[index] / plotHeight * graphHeight, 0);

        while (index < gd.values.Count)
        {
            var currPos = origin.position + barPosition + new Vector3(0, gd.values[index] / plotHeight * graphHeight, 0);

            prevPos.z = origin.position.z;

            var pointer = Instantiate(pointerPrefab, new Vector3(prevPos.x, prevPos.y, origin.position.z), Quaternion.identity);
            pointer.transform.parent = holder.transform;

            var _linerenderer = Instantiate(linerenderer, prevPos, Quaternion.identity);
            _linerenderer.transform.parent = holder.transform;
            _linerenderer.name = index.ToString();

            var lineRend = _linerenderer.GetComponent<LineRenderer>();
            lineRend.material = gd.mat;
            lineRend.startWidth = lrWidth;
            lineRend.endWidth = lrWidth;
            lineRend.positionCount = 2;

            // Slides the pointer toward the new point within this same call, stretching the
            // segment behind it; a zero deltaTime exits at once.
            while (Vector3.Distance(pointer.transform.position, currPos) > 0)
            {
                var pointerSpeed = 1000 * Time.deltaTime;
                if (pointerSpeed <= 0) break;

                pointer.transform.position = Vector3.MoveTowards(pointer.transform.position, currPos, pointerSpeed);
                lineRend.SetPosition(0, prevPos);
                lineRend.SetPosition(1, pointer.transform.position);
            }

            // Sets the final segment and pointer position whether or not the loop ran.
            lineRend.SetPosition(0, prevPos);
            lineRend.SetPosition(1, currPos);
            pointer.transform.position = currPos;

            prevPos = currPos;

            index++;

            barPosition.x = barPosition.x + plotWidth;
        }
    }
}
