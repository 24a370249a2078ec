/*
 * Drives the scene through connecting the virtual device, stopping the graph and opening the
 * report panel, then checks the popups, the values copied onto the report and the files makeReport
 * writes. Three tests run commands in this process through Scene.Do and read the objects directly.
 * The file test instead starts the program as its own process with Scene.Run and reads its printed
 * state.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class ReportTests
{
    [Fact]
    public void ReportWhileMeasuringAsksToStopFirstAndHidesTheLinesUntilThePopupCloses()
    {
        using (Scene scene = new Scene(Scene.SquareWave))
        {
            // Opening the report while the graph still draws is refused: a popup asks to stop
            // first, the lines stop drawing and the report panel stays closed, and closing the
            // popup turns drawing back on.
            scene.Do("click VirtualDevice connect", "wait 0.3", "click panel_parent openReportPanel");
            Assert.True(Player.Find("panel_popup").activeSelf);
            Assert.Equal("먼저 'stop' 버튼으로 측정을 멈추어 주세요", panel_popup.Instance.label_msg.text);
            Assert.False(VectorLine.Instance.drawLines);
            Assert.False(Player.Find("panel_reportMaker").activeSelf);
            scene.Do("click panel_popup close");
            Assert.True(VectorLine.Instance.drawLines);
        }
    }

    [Fact]
    public void ReportPanelShowsTheLastMeasuredValuesAndTheCapture()
    {
        using (Scene scene = new Scene(Scene.SquareWave))
        {
            // Scales 1000 and 100 turn the ±1.536 V and ±0.768 V square wave into 1536 and 76.8.
            // Setting ch1 to scale 1 after StopDrawGraph must not reach the report, which keeps
            // the values from before the stop.
            scene.Do("click VirtualDevice connect", "click middlewear setScaleNow1 1000", "click middlewear setScaleNow2 100", "wait 0.3",
                "click panel_Graph StopDrawGraph", "click middlewear setScaleNow1 1", "click panel_parent openReportPanel", "wait 0.1");
            panel_reportMaker report = panel_reportMaker.Instance;
            Assert.True(report.gameObject.activeSelf);
            Assert.Equal(DateTime.Now.ToString("yyyy.MM.dd"), report.label_date.text);
            Assert.Equal(1536f.ToString("N2"), report.label_highVolt.text);
            Assert.Equal(76.8f.ToString("N2"), report.label_lowVolt.text);
            // With the default liact start 0 and step 1, the liact value is 0 + 1.536 × 1.
            Assert.Equal(1.536f.ToString("N2"), report.label_liactance.text);
            Assert.Equal(20f.ToString("N1") + ":1", report.label_ratio.text); // high:low, as on the live panel
            Assert.Equal("문제없음", report.label_result.text);
            // The captured graph texture must be as large as the screen.
            Assert.Equal(new[] { Screen.width, Screen.height }, new[] { report.texture_graph.mainTexture.width, report.texture_graph.mainTexture.height });
            Assert.False(VectorLine.Instance.drawLines);
        }
    }

    [Fact]
    public void MakeReportWithoutAFolderAsksForOne()
    {
        using (Scene scene = new Scene(Scene.SquareWave))
        {
            // A new Scene deletes the saved settings, so no folderPath exists, and the report
            // panel stays open behind the popup asking for a folder.
            scene.Do("click VirtualDevice connect", "wait 0.2", "click panel_Graph StopDrawGraph", "click panel_parent openReportPanel", "wait 0.1", "click panel_reportMaker makeReport");
            Assert.True(Player.Find("panel_popup").activeSelf);
            Assert.Equal("저장될 폴더를 선택해 주세요", panel_popup.Instance.label_msg.text);
            Assert.True(Player.Find("panel_reportMaker").activeSelf);
        }
    }

    [Fact]
    public void MakeReportSavesTheGraphAndRunsReportmaker()
    {
        using (Scene scene = new Scene(Scene.SquareWave))
        {
            // The folder is made anew and empty so the single-HTML check below cannot find a file
            // from an earlier run.
            string folder = Path.Combine(Scene.Folder, "a folder for the transformer reports");
            if (Directory.Exists(folder)) Directory.Delete(folder, true);
            Directory.CreateDirectory(folder);
            PlayerPrefs.SetString("folderPath", folder);

            string shown = scene.Run("click VirtualDevice connect", "wait 0.3", "click panel_Graph StopDrawGraph", "click panel_parent openReportPanel",
                "wait 0.1", "show", "click panel_reportMaker makeReport", "show");
            // The path label shows only the last 30 characters of the folder, after three dots.
            Assert.Contains("panel_reportMaker.label_filepath: text \"..." + folder.Substring(folder.Length - 30) + "\"", shown);
            Assert.Contains("으로 저장되었습니다\"", shown);
            Assert.EndsWith("panel_reportMaker: hidden", shown.Split('\n').Last(l => l.StartsWith("panel_reportMaker:")));
            Assert.Contains("VectorLine.ch1: shown", shown.Substring(shown.LastIndexOf("panel_popup:")));

            // Waits up to 100 × 100 ms for the HTML, which may appear after the program has ended.
            for (int i = 0; i < 100 && Directory.GetFiles(folder, "*.html").Length == 0; i++) System.Threading.Thread.Sleep(100);
            string html = File.ReadAllText(Directory.GetFiles(folder, "*.html").Single());
            Assert.Contains("<td>변압기번호</td>", html);
            Assert.Contains("<td>" + DateTime.Now.ToString("yyyy.MM.dd") + "</td>", html);
            Assert.Contains("<td>문제없음</td>", html);
            byte[] png = File.ReadAllBytes(Path.Combine(folder, "temp.png"));
            Assert.Equal(new byte[] { 137, 80, 78, 71 }, png.Take(4));
            // The graph is saved as temp.png and again beside the HTML under its name, byte for
            // byte equal.
            Assert.Equal(png, File.ReadAllBytes(Path.ChangeExtension(Directory.GetFiles(folder, "*.html").Single(), ".png")));
        }
    }
}
