/*
 * Pins the numbers behind the readings: the conversion between ADC codes and volts in both
 * directions, middlewear's linear function, the cycle search of myFunctions on a made-up square
 * wave, and the RMS, max and min readings from a live Scene along with their two-buffer mean.
 */
using Xunit;

public class MeasurementTests
{
    [Fact]
    public void AdcCodesAndVoltsConvertBothWays()
    {
        Assert.Equal(0.768f, VirtualDevice.Data2Volt(138), 4);
        // Code 138 is 10 codes times 0.0768 V = 0.768 V, and code 0 is -128 times 0.0768 V =
        // -9.8304 V, so code 128 is 0 V.
        Assert.Equal(-9.8304f, VirtualDevice.Data2Volt(0), 4);
        Assert.Equal(128, VirtualDevice.Volt2Data(0f));
        // truncated toward zero: 141.02 and 114.98
        Assert.Equal(141, VirtualDevice.Volt2Data(1f));
        Assert.Equal(114, VirtualDevice.Volt2Data(-1f));
    }

    [Fact]
    public void FunctionedValueMapsLinearlyFrom1000To10000()
    {
        // Each 0.13139 of input adds 1000 of output, so 9 steps from 0.167 take 1000 to 10000.
        Assert.Equal(1000d, middlewear.getFunctionedValue(0.167), 6);
        Assert.Equal(10000d, middlewear.getFunctionedValue(0.167 + 9 * 0.13139), 6);
    }

    [Fact]
    public void CycleIsFoundWithCrossingsNearTheBufferEnds()
    {
        // a square wave of 400 samples, ±60 codes around 128, crossing all along the buffer
        byte[] wave = new byte[4000];
        // i / 200 % 2 gives 188 for samples 0 to 199 and 68 for samples 200 to 399. Each period is
        // therefore 400 samples, and the expected start and end lie exactly one period apart.
        for (int i = 0; i < wave.Length; i++) wave[i] = (byte)(i / 200 % 2 == 0 ? 188 : 68);
        int start = 0, end = 0;
        myFunctions.findStartPosEndPos_ofFrequency2(wave, ref start, ref end, 188, 68, 128);
        Assert.Equal(1200, start);
        Assert.Equal(1600, end);
    }

    [Fact]
    public void ReadingsAreRmsMaxAndMinOfTheAcPart()
    {
        // ch1 swings ±10 codes around 128 and ch2 ±20 codes around 150, each with a zero between.
        using (Scene scene = new Scene("138 170", "128 150", "118 130"))
        {
            scene.Do("click VirtualDevice connect", "wait 0.5");
            middlewear m = middlewear.Instance;
            // Samples of +a, 0 and -a give an RMS of sqrt((a^2 + 0 + a^2) / 3) = a * sqrt(2/3).
            // Here a is 10 codes (0.768 V) on ch1 and 20 codes (1.536 V) on ch2.
            float share = (float)System.Math.Sqrt(2 / 3d);
            Assert.Equal(0.768f * share, m.rmsVolt_ch1, 3);
            Assert.Equal(0.768f, m.max_ch1, 3);
            Assert.Equal(-0.768f, m.min_ch1, 3); // the zeros between are not taken as the minimum
            Assert.Equal(1.536f * share, m.rmsVolt_ch2, 3);
            Assert.Equal(1.536f, m.max_ch2, 3);
            Assert.Equal(-1.536f, m.min_ch2, 3);
        }
    }

    [Fact]
    public void SmoothedReadingIsTheMeanOfTheLastTwoBuffers()
    {
        using (Scene scene = new Scene("128 138", "128 118"))
        {
            scene.Do("click VirtualDevice connect", "wait 0.3");
            middlewear m = middlewear.Instance;
            float before = m.rmsVolt_ch2;
            System.IO.File.WriteAllLines(scene.SignalFile, new[] { "128 148", "128 108" });
            // The new file is taken up after an unknown number of frames, so frames run until the
            // reading changes, up to 200 of them.
            for (int frame = 0; frame < 200 && m.rmsVolt_ch2 == before; frame++)
            {
                System.Threading.Thread.Sleep(5);
                UnityEngine.PlayerLoop.Frame();
            }
            Assert.Equal(1.536f, m.rmsVolt_ch2, 3);
            // The mean of the old 0.768 V and the new 1.536 V is 1.152 V.
            Assert.Equal((0.768f + 1.536f) / 2, m.getScaledSmoothedRmsVolt_ch2(), 3);
            Assert.Equal(middlewear.getFunctionedValue(0), m.getScaledSmoothedRmsVolt_ch1(), 1); // ch1 is flat: under ZeroSetting1
        }
    }
}
