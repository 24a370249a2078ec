using UnityEngine;
using System.Threading;
using System;

using System.Runtime.InteropServices;

using mystack;

/// <summary>
/// 가상의 오실로스코프 클래스. DLL 직접 호출해서 사용함.
/// </summary>
public class VirtualDevice : Singleton<VirtualDevice>
{
    private double samplingPeriodMs = 0;
    [DllImport("unitydll_ocsiloscope", EntryPoint = "test")]
    private static extern uint test(uint t);

    [DllImport("unitydll_ocsiloscope", EntryPoint = "Connect")]
    private static extern int Connect();

    [DllImport("unitydll_ocsiloscope", EntryPoint = "isConnected")]
    private static extern bool isConnected();

    [DllImport("unitydll_ocsiloscope", EntryPoint = "setChannel2Enable")]
    private static extern bool setChannel2Enable(bool val);

    [DllImport("unitydll_ocsiloscope", EntryPoint = "isChannel2Enabled")]
    private static extern bool isChannel2Enabled();

    

    [DllImport("unitydll_ocsiloscope", EntryPoint = "getIndexToTime")]
    private static extern double getIndexToTime(int index_OfSample);

    [DllImport("unitydll_ocsiloscope", EntryPoint = "getRequiredBytes")]
    private static extern int getRequiredBytes(double ms);

    [DllImport("unitydll_ocsiloscope", EntryPoint = "ReadData")]
    private static extern bool ReadData(System.IntPtr data, int length);


    [DllImport("unitydll_ocsiloscope", EntryPoint = "getEnabledChanelNumber")]
    private static extern int getEnabledChanelNumber();

    private bool isPauseReadData = false;

    /// <summary>
    /// Filled by the read thread and drained on the main thread through getRecentData, so both
    /// threads touch it.
    /// </summary>
    private ConcurrentStack<byte[]> stack_data = new ConcurrentStack<byte[]>();

    private volatile bool isThreadOn = false;

    /// <summary>
    /// Holds 10000 only until setSamplingPeriod replaces it with the byte count the driver reports.
    /// </summary>
    private int dataLength = 10000;

    public VirtualDevice()
    {
        
    }

    public bool isConnected_()
    {
        return isConnected();
    }

    public int getEnabledChannelCount()
    {
        return getEnabledChanelNumber();
    }

    public double lengthToTime(int length)
    {

        return getIndexToTime(length);
    }

    public int getRequiredBufferLength(double ms)
    {
        return getRequiredBytes(ms);
    }

    public void connect()
    {
        Connect();
        setChannel2Enable(true);
        // The byte count depends on the enabled channels, so it is worked out again now that ch2 is on.
        setSamplingPeriod(samplingPeriodMs);

        // isThreadOn keeps repeated connect calls from starting a second read thread.
        if (!isThreadOn)
        {
            Start_readData();
        }

    }
    /// <summary>
    /// 전압으로 변환.
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    public static float Data2Volt(int data)
    {
        // Code 128 is 0 V and each step is 0.0768 V. For example, 138 gives 0.768 V and 0 gives
        // -9.8304 V.
        return (float)(data - 128) * 0.0768f;
    }

    public static int Volt2Data(float volt)
    {
        // Inverse of Data2Volt; the int cast truncates toward zero. Volt2Data(0f) is 128.
        int v = (int)(volt / 0.0768f + 128);


        return v;
    }

    private void Start_readData()
    {
        isThreadOn = true;
        new Thread(thread_readDataLoop).Start();
    }

    /// <summary>
    /// 새로운 데이터가 있는지 확인.
    /// 없으면 null, 있으면 데이터 반환
    /// </summary>
    /// <returns></returns>
    public byte[] getRecentData()
    {
        // Returns null on an empty stack so callers can skip the frame.
        if (stack_data.Count == 0) return null;

        return stack_data.pop();
    }

    public void setSamplingPeriod(double ms)
    {
        this.samplingPeriodMs = ms;
        // The next pass of the read loop allocates with this new length.
        dataLength = getRequiredBytes(ms);
    }

    public double getSamplingPeriodMS()
    {
        return samplingPeriodMs;
    }

    public int getCurDataLength()
    {
        return dataLength;
    }

    public void pauseReadData()
    {
        isPauseReadData = true;
    }

    public void resumeReadData()
    {
        isPauseReadData = false;
        // Restarts the device only when no read thread is running.
        if (!isThreadOn)
        {
            connect();
        }
    }
    /// <summary>
    /// 지속적으로 데이터를 읽음.
    /// </summary>
    private void thread_readDataLoop()
    {
        // Runs until OnApplicationQuit clears isThreadOn. While paused, nothing is read or pushed.
        while (true == isThreadOn)
        {
            if (false == isPauseReadData)
            {
                /* 샘플링 주기에 따른 데이타 크기는 필요에 따라 동적으로 바뀜에 주의. (200 고정 아님 ) */
                byte[] data = new byte[dataLength];
                // A fresh array each pass means a buffer already pushed is never overwritten by a
                // later read, and the read asks for no more than this array holds.
                _ReadData(data, data.Length);

                stack_data.push(data);
            }
        }
    }
    /// <summary>
    /// 오실로스코프에서 데이터를 직접적으로 읽음.
    /// </summary>
    /// <param name="byteArray"> 필요 data 크기만큼 미리 할당해서 준비해야 함.</param>
    /// <param name="length"> 읽을 데이터의 길이, 보통 byteArray.Length와 같음 .</param>
    /// <returns></returns>
    private bool _ReadData(byte[] byteArray, int length)
    {
        // GCHandle.Alloc needs an object to pin, so null is swapped for a one-byte array.
        if (byteArray == null)
        {
            byteArray = new byte[1];
        }

        //Pin the buffer and get back buffer address         
        GCHandle pinnedBuffer = GCHandle.Alloc(byteArray, GCHandleType.Pinned); //Pinned prevent it to be moved or disposed by garbage collector
        // The buffer must stay pinned for the whole native call, or the collector could move it
        // mid-write.
        bool ret = ReadData(pinnedBuffer.AddrOfPinnedObject(), length);


        // Unpinned right after the read so the collector can move the array again.
        pinnedBuffer.Free();

        return ret;
    }
    /// <summary>
    /// 종료
    /// </summary>
    private void OnApplicationQuit()
    {
        // The read loop stops after finishing its current pass.
        isThreadOn = false;
    }
}
