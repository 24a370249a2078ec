/*
 * Reads start and scale numbers typed into labels and hands them, per channel, to middlewear,
 * which stores and persists them. Each frame it shows each channel's measured RMS, its settings
 * and the resulting start plus RMS times scale.
 */
using UnityEngine;

public class adjust_liact : MonoBehaviour
{
    public UILabel label_ch1Start;
    public UILabel label_ch1Scale;
    public UILabel label_settingInfo_ch1;

    public UILabel label_ch2Start;
    public UILabel label_ch2Scale;
    public UILabel label_settingInfo_ch2;


    /// <summary>
    /// Empty label text leaves the stored values untouched; non-numeric text makes int.Parse throw,
    /// so nothing is saved.
    /// </summary>
    public void setch1()
    {
        if (label_ch1Scale.text.Length == 0) return;
        if (label_ch1Start.text.Length == 0) return;

        int val_start = int.Parse(label_ch1Start.text);
        int val_Scale = int.Parse(label_ch1Scale.text);

        middlewear.Instance.setLiactStep_ch1(val_start,val_Scale);
    }

    public void setch2()
    {
        if (label_ch2Scale.text.Length == 0) return;
        if (label_ch2Start.text.Length == 0) return;

        int val_start = int.Parse(label_ch2Start.text);
        int val_Scale = int.Parse(label_ch2Scale.text);

        middlewear.Instance.setLiactStep_ch2(val_start, val_Scale);
    }
    /// <summary>
    /// 실시간으로 측정되는 전압을 스케일링 해서 화면에 표시.
    /// </summary>
    private void Update()
    {
        middlewear mid = middlewear.Instance;

        // Example: RMS 0.5, start 10 and scale 20 shows 20.000 as the scaled result.
        label_settingInfo_ch1.text = "측정값:" + mid.rmsVolt_ch1.ToString("N3")  + " 시작값:"+mid.liact_Start_ch1 +" 스케일:" + mid.liact_Step_ch1  + " 시작값+측정값*스케일:" + mid.getScaledLiact_ch1().ToString("N3");
        label_settingInfo_ch2.text = "측정값:" + mid.rmsVolt_ch2.ToString("N3") + " 시작값:" + mid.liact_Start_ch2 + " 스케일:" + mid.liact_Step_ch2 + " 시작값+측정값*스케일:" + mid.getScaledLiact_ch2().ToString("N3");

    }
}
