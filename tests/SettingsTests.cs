/*
 * Checks the settings screens: scale and liact values typed on the number pad reach middlewear and
 * the adjust labels, the info table and popup open and close by command, and saved settings come
 * back when a Scene is built again with keepSettings. Each test works in this process through
 * Scene.Do and direct calls on the singletons.
 */
using UnityEngine;
using Xunit;

public class SettingsTests
{
    [Fact]
    public void ScaleIsTypedOnTheNumberPadAndSet()
    {
        using (Scene scene = new Scene(Scene.SquareWave))
        {
            // Keys 1 0 0 5, backspace, 0 leave 1000 in the ch1 field.
            scene.Do("click VirtualDevice connect", "click panel_currentState openAdjust", "click panel_adjust.input_Scale_ch1 selected",
                "click numberpad num1", "click numberpad num0", "click numberpad num0", "click numberpad num5", "click numberpad backspace", "click numberpad num0",
                "click panel_adjust setCh1Scale", "click panel_adjust setCh2Scale", "wait 0.3");
            Assert.Equal("1000", Player.Find("panel_adjust.input_Scale_ch1").GetComponent<UILabel>().text);
            Assert.Equal(1000f, middlewear.Instance.scaleValue1);
            Assert.Equal(1f, middlewear.Instance.scaleValue2); // its input was left empty
            // 1.536 V × 1000 = 1536, printed with three decimals in the adjust label and as a
            // whole number on the live panel.
            Assert.Contains("스케일1000 측정값*스케일: " + 1536f.ToString("N3"), Player.Find("panel_adjust.label_state1").GetComponent<UILabel>().text);
            Assert.Equal("1536", panel_currentState.Instance.label_volt1.text);

            // Selecting the ch1 field again loads its text back into the pad, so the pad holds
            // 1000 rather than the empty ch2 text.
            scene.Do("click panel_adjust.input_Scale_ch2 selected", "click panel_adjust.input_Scale_ch1 selected");
            Assert.Equal("1000", numberpad.Instance.str);
            // One backspace turns 1000 into 100.
            scene.Do("click numberpad backspace", "click numberpad close", "click panel_adjust setCh1Scale");
            Assert.Equal(100f, middlewear.Instance.scaleValue1); // the typed value outlives the pad
            // Closing the adjust panel must also hide the number pad.
            scene.Do("click panel_adjust close");
            Assert.False(Player.Find("panel_adjust").activeSelf);
            Assert.False(Player.Find("numberpad").activeSelf);
        }
    }

    [Fact]
    public void LiactStartAndStepAreTypedAndSet()
    {
        using (Scene scene = new Scene(Scene.SquareWave))
        {
            // Only ch1 gets start 5 and step 2. ch2 is set with nothing typed and keeps start 0
            // and step 1.
            scene.Do("click VirtualDevice connect", "click panel_currentState openAdjustLiact",
                "click adjust_liact.label_ch1Start selected", "click numberpad num5",
                "click adjust_liact.label_ch1Scale selected", "click numberpad num2",
                "click panel_adjust_liact setch1", "click panel_adjust_liact setch2", "click panel_currentState setLiactMode", "wait 0.3");
            middlewear m = middlewear.Instance;
            Assert.Equal(new[] { 5f, 2f, 0f, 1f }, new[] { m.liact_Start_ch1, m.liact_Step_ch1, m.liact_Start_ch2, m.liact_Step_ch2 });
            // Liact is start + measured × step: 5 + 1.536 × 2 = 8.072, which the live label shows
            // as 8.
            Assert.Contains("시작값:5 스케일:2 시작값+측정값*스케일:" + 8.072f.ToString("N3"), Player.Find("adjust_liact.label_settingInfo_ch1").GetComponent<UILabel>().text);
            Assert.Equal("8", panel_currentState.Instance.label_liact1.text);
        }
    }

    [Fact]
    public void InfoTableAndPopupOpenAndClose()
    {
        using (Scene scene = new Scene(Scene.SquareWave))
        {
            scene.Do("click panel_infotable open", "click panel_popup setText hello", "click panel_popup open");
            Assert.True(Player.Find("panel_infotable").activeSelf);
            Assert.Contains("panel_popup.label_msg: text \"hello\"", scene.Do("show"));
            scene.Do("click panel_infotable close", "click panel_popup close");
            Assert.False(Player.Find("panel_infotable").activeSelf);
            Assert.False(Player.Find("panel_popup").activeSelf);
        }
    }

    [Fact]
    public void SettingsComeBackAfterANewStart()
    {
        using (Scene scene = new Scene(Scene.SquareWave))
        {
            // One caleb1Up and one caleb2Down step end at 0.1 and -0.1. The liact values are set
            // by direct calls rather than commands.
            scene.Do("click middlewear setScaleNow1 1000", "click middlewear setScaleNow2 50", "click middlewear caleb1Up", "click middlewear caleb2Down");
            middlewear.Instance.setLiactStep_ch1(5, 2);
            middlewear.Instance.setLiactStep_ch2(7, 3);
            PlayerPrefs.SetString("folderPath", "/reports");
        }
        // keepSettings keeps the saved settings file, so this Scene starts with what the first one
        // stored.
        using (Scene scene = new Scene(true, Scene.SquareWave))
        {
            middlewear m = middlewear.Instance;
            Assert.Equal(new[] { 1000f, 50f, 5f, 2f, 7f, 3f }, new[] { m.scaleValue1, m.scaleValue2, m.liact_Start_ch1, m.liact_Step_ch1, m.liact_Start_ch2, m.liact_Step_ch2 });
            Assert.Equal(new[] { 0.1f, -0.1f }, new[] { m.calebration1, m.calebration2 });
            // The report panel is switched on directly and given one short wait to fill its folder
            // label from the saved folderPath.
            Player.Find("panel_reportMaker").SetActive(true);
            scene.Do("wait 0.05");
            Assert.Equal("/reports", panel_reportMaker.Instance.label_filepath.text);
        }
    }
}
