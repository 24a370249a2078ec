/*
 * Runs the graph end to end. Each test builds a Scene from lines of two sample codes, drives it
 * with the player's typed commands, and reads the VectorLine points back as fractions of the graph
 * height, with 0.5 as the midline. Expected heights are worked from 0.0768 V a code, the value
 * MeasurementTests pins for VirtualDevice.Data2Volt: 0.5 plus the swing in volts divided by the
 * volt span.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class GraphTests
{
    /// <summary>A square wave of 30 samples a period (15 high, 15 low) around code 128 on each channel.</summary>
    static string[] Square(int ch1, int ch2, int half = 15)
    {
        return Enumerable.Repeat((128 + ch1) + " " + (128 + ch2), half)
            .Concat(Enumerable.Repeat((128 - ch1) + " " + (128 - ch2), half)).ToArray();
    }

    static float[] Points(int channel)
    {
        LineRenderer line = VectorLine.Instance.getLines()[channel];
        return Enumerable.Range(0, line.positionCount).Select(i => line.GetPosition(i).y / VectorLine.Instance.height).ToArray();
    }

    [Fact]
    public void WaveformsSwingByTheAmplitudeOverTwiceTheVoltRange()
    {
        using (Scene scene = new Scene(Square(20, 10)))
        {
            scene.Do("click VirtualDevice connect", "wait 0.3");
            Assert.Equal(100, Points(0).Length);
            // 20 codes at 0.0768 V are 1.536 V. Over the 4 V of the ±2 V range that Player.Build
            // picks, this is 0.384 of the height, so the top sits at 0.884 and the bottom at
            // 0.116.
            Assert.Equal(0.5f + 1.536f / 4, Points(0).Max(), 3);
            Assert.Equal(0.5f - 1.536f / 4, Points(0).Min(), 3);
            Assert.Equal(0.5f + 0.768f / 4, Points(1).Max(), 3);
            Assert.Equal(0.5f - 0.768f / 4, Points(1).Min(), 3);
        }
    }

    [Fact]
    public void VoltRangeSetsTheLabelsAndShrinksTheClippedSwing()
    {
        using (Scene scene = new Scene(Square(40, 10)))
        {
            scene.Do("click VirtualDevice connect", "wait 0.3");
            Assert.Equal(new[] { 1f, 0f }, new[] { Points(0).Max(), Points(0).Min() }); // ±3.072 V is past ±2 V
            scene.Do("pick panel_Graph.pop_maxvolt_ch1 5 V", "click panel_Graph setMaxVolt_ch1", "click panel_Graph setScaleNow2 4", "wait 0.3");
            Assert.Equal("5.0V", panel_Graph.Instance.label_maxVolt_ch1.text);
            Assert.Equal("-5.0V", panel_Graph.Instance.label_minVolt_ch1.text);
            // At 5 V the span is 10 V, so 3.072 V rises 0.307. At scale 4, ch2 is expected to span
            // 8 V, which puts its top at 0.596.
            Assert.Equal(0.5f + 3.072f / 10, Points(0).Max(), 3);
            Assert.Equal(0.5f + 0.768f / 8, Points(1).Max(), 3);
        }
    }

    [Fact]
    public void TimeSpanSetsTheBufferAndTheWindow()
    {
        // 20 ms a period: 100 ms of it holds five periods, so ten edges or one fewer.
        using (Scene scene = new Scene(Square(20, 20, 100)))
        {
            scene.Do("click VirtualDevice connect", "pick panel_Graph.pop_xLength 100 ms", "click panel_Graph setPresentPriod", "wait 0.5");
            // 2600 divided by 2 channels and 130 ms is 10 samples a millisecond. At that rate,
            // Square with a half of 100 (200 samples) is 20 ms a period.
            Assert.Equal(2600, VirtualDevice.Instance.getCurDataLength()); // 130 ms on two channels
            float[] points = Points(0);
            // A jump of more than 0.2 of the height counts as an edge. Each edge of this wave
            // moves 1.536 * 2 / 4 = 0.768, far above that threshold.
            int edges = Enumerable.Range(1, points.Length - 1).Count(i => System.Math.Abs(points[i] - points[i - 1]) > 0.2f);
            Assert.InRange(edges, 9, 10);

            scene.Do("pick panel_Graph.pop_xLength 20 ms", "click panel_Graph setPresentPriod");
            Assert.Equal(900, VirtualDevice.Instance.getCurDataLength()); // under 30 ms, 45 ms are read
        }
    }

    [Fact]
    public void CalibrationMovesTheBaselineAndIsSaved()
    {
        using (Scene scene = new Scene(Square(20, 10)))
        {
            scene.Do("click VirtualDevice connect", "click panel_Graph Caleb1Up", "click panel_Graph Caleb2Down", "click panel_Graph Caleb2Down", "click panel_Graph Caleb2Up", "wait 0.3");
            // Caleb1Up is expected to lower ch1's drawn top by 0.1 V. Down, Down, Up leaves ch2 at
            // -0.1, which lifts its top by 0.1 V.
            Assert.Equal(0.5f + (1.536f - 0.1f) / 4, Points(0).Max(), 3);
            Assert.Equal(0.5f + (0.768f + 0.1f) / 4, Points(1).Max(), 3);
            // Dropping the cached values makes GetFloat read PlayerPrefs.txt again, so the check
            // proves the values reached the file.
            PlayerPrefs.Reload();
            Assert.Equal(0.1f, PlayerPrefs.GetFloat("calebration1", 0), 4);
            Assert.Equal(-0.1f, PlayerPrefs.GetFloat("calebration2", 0), 4);
        }
    }

    [Fact]
    public void StopFreezesTheLinesAndStartBringsThemBack()
    {
        using (Scene scene = new Scene(Square(20, 10)))
        {
            scene.Do("click VirtualDevice connect", "wait 0.3", "click panel_Graph StopDrawGraph");
            float[] frozen = Points(0);
            // Changes the signal the scene reads while drawing is stopped. The later top of 0.768
            // / 4 shows the new 10-code swing is picked up once drawing restarts.
            File.WriteAllLines(scene.SignalFile, Square(10, 10));
            scene.Do("wait 0.3");
            Assert.Equal(frozen, Points(0));
            scene.Do("click panel_Graph StartDrawGraph", "wait 0.3");
            Assert.Equal(0.5f + 0.768f / 4, Points(0).Max(), 3);
        }
    }

    [Fact]
    public void UnpluggingClearsTheGraph()
    {
        using (Scene scene = new Scene(Square(20, 10)))
        {
            scene.Do("click VirtualDevice connect", "wait 0.3");
            scene.Unplug();
            scene.Do("wait 0.2");
            // After unplugging, ch1 is expected to hold one point at height 0 and ch2 no points.
            Assert.Equal(new[] { 0f }, Points(0));
            Assert.Empty(Points(1));
        }
    }
}
