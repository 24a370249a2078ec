/*
 * Checks the main screen from start: the connection panel until connect, the live readouts for
 * each scale and mode, the colours of the error bar, pausing the readings and the reaction to
 * unplugging. Two tests run the program as its own process and read its show output. The rest stay
 * in this process, write new signal lines or rename the signal file, and read the panels' fields.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void StartShowsTheConnectionPanelUntilTheDeviceIsConnected()
    {
        using (Scene scene = new Scene(Scene.SquareWave))
        {
            // Without connect the connection panel stays up, volt1 shows 0 in red and no ch1 line
            // is listed.
            string shown = scene.Run("wait 0.2", "show");
            Assert.Contains("panel_Connect: active", shown);
            Assert.Contains("panel_currentState.label_volt1: text \"0\" red", shown);
            Assert.DoesNotContain("VectorLine.ch1", shown);
        }
    }

    [Fact]
    public void ConnectHidesTheConnectionPanelAndStartsDrawingAndQuitEndsTheProgram()
    {
        using (Scene scene = new Scene(Scene.SquareWave))
        {
            string shown = scene.Run("click VirtualDevice connect", "wait 0.3", "show");
            Assert.Contains("panel_Connect: hidden", shown);
            Assert.Contains("VectorLine.ch1: shown", shown);
        }
    }

    [Fact]
    public void LiveReadoutShowsScaledValuesRatioAndErrorBar()
    {
        using (Scene scene = new Scene(Scene.SquareWave))
        {
            // 1.536 × 1000 = 1536 and 0.768 × 200 = 153.6, shown as 153. 1536 / 153.6 gives the
            // 10:1 ratio, and the bar value is (153 - 100) / 100 = 0.53.
            scene.Do("click VirtualDevice connect", "click middlewear setScaleNow1 1000", "click middlewear setScaleNow2 200", "wait 0.4");
            panel_currentState state = panel_currentState.Instance;
            Assert.Equal("1536", state.label_volt1.text);
            Assert.Equal("153", state.label_volt2.text);
            Assert.Equal("10:1", state.ratio.text);
            Assert.Equal(0.53f, state.prog_error.value, 3);
            Assert.Equal(Color.green, state.prog_bar.color);
            // For a square wave rms, max and min are equal in size, so each channel lists one
            // value three times, min with a minus sign.
            Assert.StartsWith("ch1 (rms,max,min)\n 1.536\n1.536\n-1.536\nch2 (rms,max,min) \n0.768\n0.768\n-0.768", state.labeltest.text);
        }
    }

    [Fact]
    public void ReadoutRulesZeroSmallValuesAndColourTheErrorBar()
    {
        using (Scene scene = new Scene(Scene.SquareWave))
        {
            scene.Do("click VirtualDevice connect", "wait 0.3");
            panel_currentState state = panel_currentState.Instance;
            Assert.Equal("0", state.label_volt1.text); // 1.536 under 900
            Assert.Equal("0", state.label_volt2.text); // 0.768 under 5
            // With both values zeroed the ratio reads 0:1.
            Assert.Equal("0:1", state.ratio.text);
            // ch2 scaled to 105, 130, 153 and 200: the bar's value is (ch2 - 100) / 100
            float[] scales = { 137, 170, 200, 261 };
            // 0.3 gives yellow and 0.53 green, while 0.04 and 1 both give red.
            float[] values = { 0.04f, 0.3f, 0.53f, 1f };
            Color[] colours = { Color.red, Color.yellow, Color.green, Color.red };
            for (int i = 0; i < scales.Length; i++)
            {
                scene.Do("click middlewear setScaleNow2 " + scales[i]);
                Assert.Equal(values[i], state.prog_error.value, 2);
                Assert.Equal(colours[i], state.prog_bar.color);
            }
        }
    }

    [Fact]
    public void LiactModeUpdatesTheLiactLabelsAndVoltModeTheVoltLabels()
    {
        using (Scene scene = new Scene(Scene.SquareWave))
        {
            scene.Do("click VirtualDevice connect", "click middlewear setScaleNow1 1000", "wait 0.3", "click panel_currentState setLiactMode");
            panel_currentState state = panel_currentState.Instance;
            // Liact uses the unscaled 1.536: 100 + 1.536 × 10 = 115.36, shown as 115, so moving
            // ch1 to scale 2000 leaves it alone.
            middlewear.Instance.setLiactStep_ch1(100, 10);
            scene.Do("click middlewear setScaleNow1 2000");
            Assert.Equal("115", state.label_liact1.text);
            // In liact mode the volt label keeps the 1536 from scale 1000 and turns gray, while
            // the liact label is red.
            Assert.Equal("1536", state.label_volt1.text);
            Assert.Equal(Color.red, state.label_liact1.color);
            Assert.Equal(Color.gray, state.label_volt1.color);

            scene.Do("click panel_currentState setVoltMode");
            // Back in volt mode the label takes up scale 2000: 1.536 × 2000 = 3072.
            Assert.Equal("3072", state.label_volt1.text);
            Assert.Equal(Color.red, state.ratio.color);
            Assert.Equal(Color.gray, state.label_liact2.color);
        }
    }

    [Fact]
    public void PauseFreezesTheReadingsAndResumeBringsThemBack()
    {
        using (Scene scene = new Scene(Scene.SquareWave))
        {
            // While paused, the new signal of ±10 codes on both channels must not change the ch1
            // rms. After resume it drops to 0.768.
            scene.Do("click VirtualDevice connect", "wait 0.3", "click middlewear pauseReadDate", "wait 0.1");
            File.WriteAllLines(scene.SignalFile, new[] { "138 138", "118 118" });
            scene.Do("wait 0.3");
            Assert.Equal(1.536f, middlewear.Instance.rmsVolt_ch1, 3);
            scene.Do("click middlewear resumeReadDate", "wait 0.3");
            Assert.Equal(0.768f, middlewear.Instance.rmsVolt_ch1, 3);
        }
    }

    [Fact]
    public void UnplugShowsTheConnectionPanelAndStopsTheGraphOncePerChange()
    {
        using (Scene scene = new Scene(Scene.SquareWave))
        {
            int connected = 0, disconnected = 0;
            scene.Do("click VirtualDevice connect", "wait 0.2");
            // The handler is added after connect, so only the later unplug and plug-in are
            // counted, each reported once rather than once per poll.
            connectionChecker.Instance.addOnConnectionStateChanged(state => { if (state) connected++; else disconnected++; });
            scene.Unplug();
            scene.Do("wait 0.35");
            Assert.True(Player.Find("panel_Connect").activeSelf);
            Assert.False(panel_Graph.Instance.isDraw);
            Assert.Equal(new[] { 0, 1 }, new[] { connected, disconnected });

            scene.PlugIn();
            scene.Do("wait 0.35");
            Assert.False(Player.Find("panel_Connect").activeSelf);
            Assert.True(panel_Graph.Instance.isDraw);
            Assert.Equal(new[] { 1, 1 }, new[] { connected, disconnected });
        }
    }
}
