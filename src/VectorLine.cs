/*
 * Draws up to two waveforms, each as a LineRenderer on a child object named after this one with
 * ".ch1" or ".ch2". getLines creates those children on first use, so drawLines and either
 * SetValues overload may be called first. Each sample becomes a point: x spreads the samples
 * evenly over width, and y is the value times height.
 */
using UnityEngine;

/// <summary>
/// 파형 그래프. 값 0..1을 그래프 높이에 맞춰 채널마다 LineRenderer 하나로 그림.
/// </summary>
public class VectorLine : Singleton<VectorLine>
{
    public float width = 800;
    public float height = 300;

    private LineRenderer[] lines;

    public LineRenderer[] getLines()
    {
        if (lines == null)
        {
            lines = new LineRenderer[2];
            for (int i = 0; i < lines.Length; i++)
            {
                GameObject line = new GameObject(gameObject.name + ".ch" + (i + 1));
                line.transform.parent = transform;
                lines[i] = line.AddComponent<LineRenderer>();
            }
        }
        return lines;
    }

    /// <summary>
    /// false면 두 선을 숨김.
    /// </summary>
    public bool drawLines
    {
        get { return getLines()[0].enabled; }
        set
        {
            foreach (LineRenderer line in getLines())
            {
                line.enabled = value;
            }
        }
    }

    /// <summary>
    /// length must not exceed either array, because draw indexes both up to length - 1; a shorter
    /// length draws only the first length samples of each.
    /// </summary>
    public void SetValues(float[] ch1, float[] ch2, int length)
    {
        draw(getLines()[0], ch1, length);
        draw(getLines()[1], ch2, length);
    }

    /// <summary>
    /// 한 벌만 그리고 다른 선은 비움.
    /// </summary>
    public void SetValues(float[] values)
    {
        draw(getLines()[0], values, values.Length);
        draw(getLines()[1], values, 0);
    }

    private void draw(LineRenderer line, float[] values, int length)
    {
        Vector3[] points = new Vector3[length];
        for (int i = 0; i < length; i++)
        {
            // With 100 samples and width 800, sample 99 lands at x 800, and a value of 0.5 lands
            // at y 150. A single sample sits at x 0, and a length of 0 empties the line.
            points[i] = new Vector3(length > 1 ? width * i / (length - 1) : 0, values[i] * height, 0);
        }
        line.positionCount = length;
        line.SetPositions(points);
    }
}
