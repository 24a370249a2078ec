/*
 * Turns the newest raw buffer from VirtualDevice into per-channel measurements each frame. It
 * splits interleaved bytes into two channels, converts them to volts centred on their own average,
 * computes RMS, max and min, and keeps a two-entry RMS average for smoothed readings. When
 * graphMake is set it also builds normalized graph arrays. User settings (calibration offsets,
 * display ranges, period, scales, LIACT start and step) are loaded from PlayerPrefs in Start and
 * written back by each setter, and the display period also sets VirtualDevice's sampling period.
 */
using System.Collections.Generic;
using UnityEngine;

public class middlewear : Singleton<middlewear> {

    // 전역 최대 최소
    public float max_ch1 =0;
    /// <summary>
    /// Written each frame by getStatus on mean-removed volts, so max and min are extremes around
    /// the channel's average.
    /// </summary>
    public float min_ch1 = 0;
    /// <summary>
    /// Calibration offsets in volts, changed in 0.1 V steps and added to the graph's centre line in
    /// getGraphData.
    /// </summary>
    public float calebration1 = 0;

    public float max_ch2 = 0;
    public float min_ch2 = 0;
    public float calebration2 = 0;

    // 기타 플래그
    public bool graphMake = false;
    /// <summary>
    /// When set, getGraphData copies the previous point over any point above 1.
    /// </summary>
    public bool noizeFilter = false;

    /// <summary>
    /// Filled by Update only while graphMake is true; otherwise they keep their last arrays or stay
    /// null.
    /// </summary>
    public float[] graphdata_ch1 = null;
    public float[] graphdata_ch2 = null;

    /* LIACT Converter Setting Data */
    public float liact_Step_ch1 = 1;
    /// <summary>
    /// Start reloads both start values with a default of 0, not this initializer's 1.
    /// </summary>
    public float liact_Start_ch1 = 1;
    public float liact_Step_ch2 = 1;
    public float liact_Start_ch2 = 1;

    /// <summary>
    /// 진짜값 비율
    /// </summary>
    public float truth_valueRatio = 10000;

    public float freq_ch1 = -9999;
    /// <summary>
    /// Holds -9999 until Update processes the first buffer, then the latest RMS of the mean-removed
    /// volts.
    /// </summary>
    public float rmsVolt_ch1 = -9999;
    /// <summary>
    /// Half the vertical span of the graph in volts: average plus or minus this value maps to the
    /// graph's top and bottom.
    /// </summary>
    public float presentmaxVolt_ch1 = 2f;
    public float scaleValue1 = 1f;

    public float freq_ch2 = -9999;
    public float rmsVolt_ch2 = -9999;
    public float presentmaxVolt_ch2 = 2f;
    public float scaleValue2 = 1f;

    /// <summary>
    /// Display window in ms; graph data covers this much time per channel, and setPresentPriod
    /// derives the device's sampling period from it.
    /// </summary>
    private float presentedPreiodMS = 30f;

    /// <summary>
    /// RMS 보정을 위한 큐.
    /// </summary>
    limitedQueue rmsQueue_ch1 = new limitedQueue(2);
    /// <summary>
    /// Two entries each, so the smoothed RMS is the mean of the last two frame readings.
    /// </summary>
    limitedQueue rmsQueue_ch2 = new limitedQueue(2);

    /// <summary>
    /// 데이터 샘플링 주기 MS
    /// </summary>
    public float samplingLengthMs = 100.0f; // 한번에 읽을 데이터의 타임 

    /// <summary>
    /// Saved to PlayerPrefs at once so Start restores them next run; getScaledLiact_ch1 combines
    /// them with the live RMS.
    /// </summary>
    public void setLiactStep_ch1(float start, float step)
    {
        this.liact_Step_ch1 = step;
        this.liact_Start_ch1 = start;
        PlayerPrefs.SetFloat("liact_Step_ch1", this.liact_Step_ch1);
        PlayerPrefs.SetFloat("liact_Start_ch1", this.liact_Start_ch1);

    }

    public void setLiactStep_ch2(float start, float step)
    {
        this.liact_Step_ch2 = step;
        this.liact_Start_ch2 = start;
        PlayerPrefs.SetFloat("liact_Step_ch2", this.liact_Step_ch2);
        PlayerPrefs.SetFloat("liact_Start_ch2", this.liact_Start_ch2);
    }


    /// <summary>
    /// This scale feeds getScaledRmsVolt_ch1 only; the smoothed ch1 reading uses getFunctionedValue
    /// instead.
    /// </summary>
    public void setScaleNow1(float scaleValue)
    {
        this.scaleValue1 = scaleValue;
        PlayerPrefs.SetFloat("scaleV1", this.scaleValue1);
    }
    public void setScaleNow2(float scaleValue)
    {
        this.scaleValue2 = scaleValue;
        PlayerPrefs.SetFloat("scaleV2", this.scaleValue2);
    }

    /// <summary>
    /// Each key's fallback applies when nothing was saved before. The last step sends the 100 ms
    /// samplingLengthMs to the device, setting its buffer length before any setPresentPriod call.
    /// </summary>
    private void Start()
    {
        calebration1 = PlayerPrefs.GetFloat("calebration1",0);
        calebration2 = PlayerPrefs.GetFloat("calebration2",0);
        presentmaxVolt_ch1 = PlayerPrefs.GetFloat("presentmaxVolt_ch1", 2);
        presentmaxVolt_ch2 = PlayerPrefs.GetFloat("presentmaxVolt_ch2", 2);
        presentedPreiodMS = PlayerPrefs.GetFloat("presentedPreiodMS", 30);

        scaleValue1 = PlayerPrefs.GetFloat("scaleV1", 1);
        scaleValue2 = PlayerPrefs.GetFloat("scaleV2", 1);

        truth_valueRatio = PlayerPrefs.GetFloat("truth_valueRatio", 10000);
        
        liact_Step_ch1 = PlayerPrefs.GetFloat("liact_Step_ch1", 1);
        liact_Step_ch2 = PlayerPrefs.GetFloat("liact_Step_ch2", 1);

        liact_Start_ch1 = PlayerPrefs.GetFloat("liact_Start_ch1", 0);
        liact_Start_ch2 = PlayerPrefs.GetFloat("liact_Start_ch2", 0);

        VirtualDevice.Instance.setSamplingPeriod(samplingLengthMs);
    }


    public float get_presentmaxVolt_ch1()
    {
        return presentmaxVolt_ch1;
    }


    public float get_presentmaxVolt_ch2()
    {
        return presentmaxVolt_ch2;
    }

    public float getPresentPriod()
    {
        return presentedPreiodMS;
    }

    public void set_truthRatio(float v)
    {
        this.truth_valueRatio = v;
        PlayerPrefs.SetFloat("truth_valueRatio", this.truth_valueRatio);
    }


    public void set_presentmaxVolt_ch1(float v)
    {
        presentmaxVolt_ch1 = v;
        PlayerPrefs.SetFloat("presentmaxVolt_ch1", presentmaxVolt_ch1);
    }

    public void set_presentmaxVolt_ch2(float v)
    {
        presentmaxVolt_ch2 = v;
        PlayerPrefs.SetFloat("presentmaxVolt_ch2", presentmaxVolt_ch2);
    }

    public void setPresentPriod(float v)
    {
        // Example: 100 ms asks the device for 130 ms of data, while anything under 30 ms, such as
        // 20, asks for a fixed 45 ms.
        presentedPreiodMS = v;
        PlayerPrefs.SetFloat("presentedPreiodMS", presentedPreiodMS);
        // dll 전역 samplingLengthMs 조절
        if (presentedPreiodMS < 30)
        {
            VirtualDevice.Instance.setSamplingPeriod(45);
        }
        else
        {
            VirtualDevice.Instance.setSamplingPeriod(presentedPreiodMS * 1.3);
        }
    }

    /// <summary>
    /// Each step moves the offset by 0.1 V and saves it; repeated float additions can leave small
    /// rounding remainders.
    /// </summary>
    public void caleb1Up()
    {
        calebration1 += 0.1f;
        PlayerPrefs.SetFloat("calebration1", calebration1);
    }

    public void caleb1Down()
    {
        calebration1 -= 0.1f;
        PlayerPrefs.SetFloat("calebration1", calebration1);
    }

    public void caleb2Up()
    {
        calebration2 += 0.1f;
        PlayerPrefs.SetFloat("calebration2", calebration2);
    }

    public void caleb2Down()
    {
        calebration2 -= 0.1f;
        PlayerPrefs.SetFloat("calebration2", calebration2);
    }

    /// <summary>
    /// Period in microseconds to frequency: 20 us gives 1 / 0.00002 = 50000 Hz, so usToKHz returns
    /// 50.
    /// </summary>
    private double usToHz(double us)
    {
        return 1.0d / (us * 1e-6);
    }

    private double usToKHz(double us)
    {
        return usToHz(us) * 1e-3;
    }

    /// <summary>
    /// Pass-throughs to VirtualDevice; resuming also reconnects when its read thread is not
    /// running.
    /// </summary>
    public void pauseReadDate()
    {
        VirtualDevice.Instance.pauseReadData();
    }

    public void resumeReadDate()
    {
        VirtualDevice.Instance.resumeReadData();
    }

    /// <summary>
    /// 그래프를 그리기 위해 데이터 다운스케일링해서 가져옴. (Origin)
    /// </summary>
    /// <param name="startPos"></param>
    /// <param name="ms"></param>
    /// <param name="graphLength"></param>
    /// <param name="maxVolt"></param>
    /// <param name="minVolt"></param>
    /// <param name="refMaxVolt"></param>
    /// <returns></returns>
    private float[] getGraphData(byte[] originData, int startPos, int length,int finalLength, ref float maxVolt, ref float minVolt, float refMaxVolt,float avrData,float calebVolt)
    {
        float avrVolt = 0f;
        int minValue = 0;
        int maxValue = 255;

        // Too few samples for one window gives null, which getChannelGraphData passes straight
        // into graphdata_ch1 or graphdata_ch2.
        if (originData.Length < length)
        {
            return null;
        }
        // If the window from startPos would run past the end, it falls back to the start of the
        // buffer.
        if (originData.Length - startPos < length)
        {
            startPos = 0;
        }
        byte[] downScaled = myFunctions.getDownScaledData(myFunctions.subArray(originData, startPos, length), finalLength, ref avrVolt, ref maxValue, ref minValue);


        // The average from the down-scaling call is replaced by the caller's average code in volts
        // plus the calibration offset, so calibration shifts the graph's centre line.
        avrVolt = VirtualDevice.Data2Volt((int)avrData) + calebVolt; // 직류 바이어스를 지나치게 크게 잡는 경향이 있기 때문에 수동으로 평균치 사용

        // Sentinels so the first sample replaces both.
        minVolt = 9999;
        maxVolt = -9999;

        float[] graphData = new float[downScaled.Length];

        for (int i = 0; i < downScaled.Length; i++)
        {
            byte data = downScaled[i];
            // Each point becomes a 0 to 1 ratio around the centre, while max and min track the raw
            // volts of the down-scaled points.
            float volt = VirtualDevice.Data2Volt(data);
            graphData[i] = volt2RatioOfAC(volt, avrVolt, refMaxVolt);



            // The first point is never replaced, since it has no predecessor.
            if ((graphData[i] > 1) && (i != 0) && noizeFilter)
            {
                graphData[i] = graphData[i - 1];


            }

            if (volt > maxVolt)
            {
                maxVolt = volt;
            }
            if (volt < minVolt)
            {
                minVolt = volt;
            }

        }
        // Returned extremes are relative to the centre line; for example raw 1.2 V against a 0.2 V
        // centre gives 1.0.
        minVolt = minVolt - avrVolt;
        maxVolt = maxVolt - avrVolt;

        return graphData;
    }

    /// <summary>
    /// 그래프를 그리기 위해 데이터 가져옴.(FROM INDEX)
    /// </summary>
    /// <param name="startPos"></param>
    /// <param name="ms"></param>
    /// <param name="graphLength"></param>
    /// <param name="maxVolt"></param>
    /// <param name="minVolt"></param>
    /// <param name="refMaxVolt"></param>
    /// <returns></returns>
    private float[] getGraphDataFromIndex(byte[] originData, int startPos, double ms, int graphLength, ref float maxVolt, ref float minVolt, float refMaxVolt)
    {
        float avrVolt = 0f;
        int minValue = 0;
        int maxValue = 255;

        // Bytes needed for ms cover all enabled channels, so dividing by the channel count gives
        // one channel's sample count: 2000 bytes with two channels gives 1000 samples.
        int Length = VirtualDevice.Instance.getRequiredBufferLength(ms) / VirtualDevice.Instance.getEnabledChannelCount();

        if (originData.Length < Length)
        {
            return null;
        }
        if (originData.Length - startPos < Length)
        {
            startPos = 0;
        }
        byte[] downScaled = myFunctions.getDownScaledData(myFunctions.subArray(originData, startPos, Length), graphLength, ref avrVolt, ref maxValue, ref minValue);


        // Here the centre is the average from the down-scaling call, with no calibration offset.
        avrVolt = VirtualDevice.Data2Volt((int)avrVolt);

        minVolt = 9999;
        maxVolt = -9999;

        float[] graphData = new float[downScaled.Length];

        for (int i = 0; i < downScaled.Length; i++)
        {
            byte data = downScaled[i];
            float volt = VirtualDevice.Data2Volt(data);
            graphData[i] = volt2RatioOfAC(volt, avrVolt, refMaxVolt);

            // This replacement runs whether or not noizeFilter is set.
            if ((graphData[i] > 1) &&( i != 0))
            {
                graphData[i] = graphData[i - 1];
         

            }

            if (volt > maxVolt)
            {
                maxVolt = volt;
            }
            if (volt < minVolt)
            {
                minVolt = volt;
            }

        }
        minVolt = minVolt - avrVolt;
        maxVolt = maxVolt - avrVolt;

        return graphData;
    }


    /// <summary>
    /// 전압을 교류 그래프로 변환
    /// </summary>
    /// <param name="volt"></param>
    /// <param name="averageVoltage"></param>
    /// <param name="maxVoltage"></param>
    /// <returns></returns>
    private float volt2RatioOfAC(float volt, float averageVoltage, float maxVoltage)
    {
        // The average maps to 0.5 and average ± maxVoltage maps to 1 or 0. For example, max 2 V
        // with volt = average + 1 gives 0.75; anything outside the range is clipped.
        float result = (volt - averageVoltage) / (maxVoltage * 2f);
        result = result + 0.5f;

        if (result > 1)
        {
            result = 1;
        }
        else if(result < 0)
        {
            result = 0;
        }
        return result;
    }

    private float volt2RatioDC(byte data, float maxVoltage)
    {
        // Treats 0 V as the centre: code 128 gives 0 V and so 0.5, and plus or minus maxVoltage
        // reaches 1 or 0.
        float result = VirtualDevice.Data2Volt(data) / (maxVoltage*2f);
        result = result + 0.5f;

        if (result > 1)
        {
            result = 1;
        }
        else if (result < 0)
        {
            result = 0;
        }
        return result;
    }


    /// <summary>
    /// 시각 데이터 값에 대한 RMS, MAX, MIN 구함.
    /// </summary>
    /// <param name="volt"></param>
    public void getStatus(float[] volt, ref float rms, ref float max, ref float min)
    {
        // RMS is the root of the mean square: volts {1, -1} give sqrt(2 / 2) = 1.
        double t = 0;
        max = -999999;
        min = 999999;


        for (int i = 0; i < volt.Length; i++)
        {

            float v = (volt[i]);
            t += v * v;

            if (v > max)
            {
                max = v;
            }

            // Exact zeros are skipped for the minimum, so an all-zero input leaves min at 999999.
            if ((v != 0) &&(v < min))
            {
                min = v;
            }
        }
        rms = Mathf.Sqrt((float)(t / volt.Length));
    }

    /// <summary>
    /// 스캔한 데이터에서 CH1,CH2 분리해서 전압으로 반환.
    /// </summary>
    /// <param name="originData"></param>
    /// <returns></returns>
    private void getDivdeDataAndConvertToVolt(byte[] originData, ref float[] volt1, ref float[] volt2)
    {
        // Bytes alternate ch1, ch2, ch1 and so on; an odd trailing byte is dropped by the halving.
        byte[] divdedCh1 = new byte[originData.Length / 2];
        byte[] divdedCh2 = new byte[originData.Length / 2];
        volt1 = new float[divdedCh1.Length];
        volt2 = new float[divdedCh2.Length];
        double avrData_1 = 0;
        double avrData_2 = 0;

        for (int i = 0; i < divdedCh1.Length; i++)
        {
            byte d = originData[i * 2];
            byte d1 = originData[i * 2 + 1];
            // A zero code is replaced by Volt2Data(0), which is (int)(0 / 0.0768 + 128) = 128, the
            // code for 0 V.
            if (d == 0)
            {
                d = (byte)VirtualDevice.Volt2Data(0f);
            }

            if (d1 == 0)
            {
                d1 = (byte)VirtualDevice.Volt2Data(0f);
            }

            divdedCh1[i] = d;
            divdedCh2[i] = d1;

            volt1[i] = VirtualDevice.Data2Volt(divdedCh1[i]);
            volt2[i] = VirtualDevice.Data2Volt(divdedCh2[i]);

            avrData_1 += divdedCh1[i];
            avrData_2 += divdedCh2[i];

        }
        // The average code is truncated to an int before conversion; for example 130.7 becomes
        // 130, giving 0.1536 V.
        float avrvoltMeasured_1 = VirtualDevice.Data2Volt((int)(avrData_1 / divdedCh1.Length));
        float avrvoltMeasured_2 = VirtualDevice.Data2Volt((int)(avrData_2 / divdedCh2.Length));

        // Subtracting each channel's own average removes its DC part, so getStatus reports the RMS
        // of the varying part only.
        for (int i = 0; i < divdedCh1.Length; i++)
        {
            volt1[i] = volt1[i] - avrvoltMeasured_1;
            volt2[i] = volt2[i] - avrvoltMeasured_2;
        }


    }

    /// <summary>
    /// CH1의 스케일된 LIACT 반환
    /// </summary>
    /// <returns></returns>
    public float getScaledLiact_ch1()
    {
        // Example: start 0, step 1000 and RMS 0.25 give 250.
        return liact_Start_ch1 + this.rmsVolt_ch1 * liact_Step_ch1;
    }

    /// <summary>
    /// CH2의 스케일된 LIACT 반환
    /// </summary>
    /// <returns></returns>
    public float getScaledLiact_ch2()
    {
        return liact_Start_ch2 + this.rmsVolt_ch2 * liact_Step_ch2;
    }

    /// <summary>
    /// 스케일된 CH1의 RMS 반환
    /// </summary>
    public float getScaledRmsVolt_ch1()
    {
        // Multiplies the latest single-frame RMS, not the two-entry average.
        return rmsVolt_ch1*scaleValue1;
    }

    /// <summary>
    /// 스케일된 CH2의 RMS 반환
    /// </summary>
    public float getScaledRmsVolt_ch2()
    {
        return rmsVolt_ch2 * scaleValue2;
    }

    /// <summary>
    /// CH1의 스케일되고 보정된 RMS 반환
    /// </summary>
    public float getScaledSmoothedRmsVolt_ch1()
    {
        // Readings below ZeroSetting1 become 0 before the mapping, and getFunctionedValue(0) is
        // about 7610.9 × (−0.167) + 1000 ≈ −271.
        float val = this.rmsQueue_ch1.getAvr();
        if (val < ZeroSetting1)
        {
            val = 0;
        }

        return (float) getFunctionedValue(val);
    }

    /// <summary>
    /// CH2의 스케일되고 보정된 RMS 반환
    /// </summary>
    public float getScaledSmoothedRmsVolt_ch2()
    {
        float val = this.rmsQueue_ch2.getAvr();
        if (val < ZeroSetting2)
        {
            val = 0;
        }
        // ch2 is only multiplied by scaleValue2, with no linear mapping; for example an average of
        // 0.5 and a scale of 2 give 1.0.
        return val * scaleValue2;
    }

    private float ZeroSetting1 = 0.126f;
    private float ZeroSetting2 = 0.03f;

    /// <summary>
    /// Fixed-size window of recent floats: the newest sits at the front, and the oldest is dropped
    /// from the back once the limit is reached.
    /// </summary>
    private class limitedQueue
    {
        LinkedList<float> q = new LinkedList<float>();
        int limit = 10;

        public limitedQueue(int size)
        {
            limit = size;
        }

        public void enqueue(float v)
        {
            // With limit 2, enqueueing 0.2, 0.4 and 0.6 leaves 0.6 and 0.4, which average to 0.5.
            if (q.Count == limit)
            {
                q.RemoveLast();
            }

            this.q.AddFirst(v);

        }

        public float getAvr()
        {
            float sum = 0;

            foreach (float v in q)
            {
                sum += v;
            }


            // An empty queue divides 0 by 0 and returns NaN.
            return (sum / q.Count);
        }

    }

    /// <summary>
    /// Each rmsVoltPer1000 volts above 0.167 adds 1000 to getFunctionedValue's result, since the
    /// slope simplifies to 1000 / rmsVoltPer1000.
    /// </summary>
    static double rmsVoltPer1000 = 0.13139;

    public static double getFunctionedValue(double origin)
    {
        // The 0.167 terms cancel, so slope = 9000 / (9 * rmsVoltPer1000), about 7610.9. Origin 0.167 gives
        // 1000, and about 1.3495 gives 10000.
        double slope = 9000d / (0.167 + 9d * rmsVoltPer1000 - 0.167);
        return slope * (origin - 0.167) + 1000d;
    }

    /// <summary>
    /// Same line as getFunctionedValue: 0.167 maps to 1000.
    /// </summary>
    public static double getValue(double origin)
    {
        double slope = 9000d / (0.167 + 9d * rmsVoltPer1000 - 0.167);
        return slope * (origin - 0.167) + 1000d;
    }


    /// <summary>
    /// 데이터 강제로 생성. 디버깅용
    /// </summary>
    /// <returns></returns>
    private byte[] genRandomData()
    {
        // Even indexes get codes 0 to 99 and odd ones 100 to 229, like two interleaved channels;
        // integer Random.Range excludes its upper bound.
        byte[] data = new byte[1000000];
        for (int i = 0; i < data.Length; i++)
        {
            if (i % 2 == 0)
                data[i] = (byte)Random.Range(0, 100);
            else
                data[i] = (byte)Random.Range(100, 230);

        }

        return data;
    }

    private void Update()
    {
        System.GC.Collect();
        // One buffer is taken per frame; null means nothing new, and the frame is skipped.
        byte[] data = VirtualDevice.Instance.getRecentData();

        if (data == null) return;

        float[] volt_ch1 = null;
        float[] volt_ch2 = null;

        getDivdeDataAndConvertToVolt(data, ref volt_ch1, ref volt_ch2);

        // Results go straight into the public fields that adjust_liact and the scaled getters
        // read.
        getStatus(volt_ch1, ref this.rmsVolt_ch1, ref this.max_ch1, ref this.min_ch1);
        getStatus(volt_ch2, ref this.rmsVolt_ch2, ref this.max_ch2, ref this.min_ch2);

        // Feeds the two-entry windows behind the getScaledSmoothedRmsVolt methods.
        rmsQueue_ch1.enqueue(rmsVolt_ch1);
        rmsQueue_ch2.enqueue(rmsVolt_ch2);

        if (graphMake)
        {
            byte[] data_ch1 = null;
            byte[] data_ch2 = null;
            // The graph works on raw byte codes split by myFunctions, separately from the volt
            // arrays above.
            myFunctions.getDivdeDataAs2(data, ref data_ch1, ref data_ch2);
            graphdata_ch1 = getChannelGraphData(data_ch1, presentmaxVolt_ch1, calebration1);
            graphdata_ch2 = getChannelGraphData(data_ch2, presentmaxVolt_ch2, calebration2);
        }
    }

    /// <summary>
    /// 그래프에 찍을 점의 수.
    /// </summary>
    private int graphLength = 100;

    /// <summary>
    /// 한 채널의 데이터에서 getPresentPriod() ms 만큼을 그래프 데이터로 만듦. 직류 바이어스는 그 채널의 평균 코드.
    /// </summary>
    private float[] getChannelGraphData(byte[] channelData, float refMaxVolt, float calebVolt)
    {
        // getGraphDataFromIndex와 같이, 필요한 바이트 수를 채널 수로 나눈 것이 한 채널의 샘플 수.
        int length = VirtualDevice.Instance.getRequiredBufferLength(getPresentPriod()) / VirtualDevice.Instance.getEnabledChannelCount();
        float avrData = 0;
        // Only avrData from this call is used, as the centre code passed on to getGraphData.
        myFunctions.getDownScaledData(channelData, 1, ref avrData);

        float maxVolt = 0;
        float minVolt = 0;
        // Start position 0 means the graph shows the beginning of the buffer; the maxVolt and
        // minVolt results are discarded.
        return getGraphData(channelData, 0, length, graphLength, ref maxVolt, ref minVolt, refMaxVolt, avrData, calebVolt);
    }
}
