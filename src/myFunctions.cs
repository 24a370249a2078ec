/*
 * Static helpers for byte-sample waveforms. They split interleaved two-channel data, average
 * fixed-size blocks down to a graph width while gathering max, min, average and RMS, and scan for
 * level crossings that mark the start and end of one cycle. The methods share no state and pass
 * extra results back through ref parameters.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
public static class myFunctions
{
	public static void saveTexture_As_PngFile(Texture2D t,string path)
	{
		System.IO.File.WriteAllBytes(path,t.EncodeToPNG());
	}

	public static bool IsBetween(float testValue, float bound1, float bound2)
	{
		// Inclusive at both ends, and the bounds may be given in either order, so IsBetween(5, 10,
		// 0) is true.
		return (testValue >= Math.Min(bound1, bound2) && testValue <= Math.Max(bound1, bound2));
	}

	public static byte[] subArray(byte[] source, int startpos,int length)
	{ 
		byte[] output = new byte[length];
		// Array.Copy throws when startpos plus length runs past the end of source.
		Array.Copy(source, startpos, output, 0, length);
		return output;
	}
	
	public static void findStartPosEndPos_ofFrequency(byte[] originData,ref int startPos,ref int endPos,double max,double min,double avr,double triggerValue)
	{
		
		byte[] origin = originData;
		
		byte fromval, toval;
		
		
		// Scans backward from just below the midpoint toward index 2 for a rising crossing, where
		// the sample before i is below the trigger and the sample after it is above. If none is
		// found, startPos keeps the caller's value.
		for(int i = (int)(origin.Length*0.5) - 2; i > 1 ; i--)
		{
			fromval = origin[i-1];
			toval = origin[i];
			byte nexttoval = origin[i+1];
			
			if(triggerValue > fromval && triggerValue <nexttoval)
			{
				startPos = i;
				break;
			}
		}
		
		// Starts two samples past the start crossing and looks forward for the next rising
		// crossing. If none is found, endPos keeps the caller's value.
		for(int i = startPos+2; i < origin.Length-1;i++)
		{
			fromval = origin[i-1];
			toval = origin[i];
			byte nexttoval = origin[i+1];
			
			if(triggerValue > fromval && triggerValue <nexttoval)
			{
				endPos = i;
				break; 
			}
		}

		
	}
	
	
	
	public static  void	findStartPosEndPos_ofFrequency(byte[] originData,ref int startPos,ref int endPos,double max,double min,double avr)
	{
		
		
		System.GC.Collect ();

		byte[] origin = originData;
		
		// The average is truncated to a byte, so 127.8 becomes 127.
		byte t = (byte)avr;
		
		
		
		int loopLen = 100;
		// Both positions are reset, so 0 is returned for any crossing that is not found.
		startPos = 0;
		endPos =0;
		
		// A candidate sample lies within 2 of the average. It is accepted when the 100 deviations
		// ending at i sum below zero, the 100 starting at i sum above zero, and the two sums
		// nearly cancel. For example, -300 and +200 give 100, which is under 150 and passes.
		for(int i= loopLen; i < origin.Length - loopLen ; i++)
		{
			int gap = origin[i] - t;

			if(Mathf.Abs(gap)<3)
			{			
				
				int acc_front = 0;
				int acc_back = 0;
				
				for(int j = i; j > i-loopLen;j--)
				{
					acc_front += origin[j] - t;
				}
				for(int j = i; j < i+loopLen;j++)
				{
					acc_back +=origin[j]- t;
				}

			
				if(System.Math.Abs(acc_back+ acc_front)<150 && acc_back>0  && acc_front<0)
				{
					
				
					startPos = i;
					break;
				}
			}
		
			}
			
		

		
		
		
		// The search for the end starts 100 samples past the start, so the same crossing is not
		// found again.
		for(int i= startPos + loopLen; i < origin.Length - loopLen ; i++)
		{
			
			int gap2 = origin[i] - t;
			
			if(Mathf.Abs(gap2)<3)
			{			
				
				
				int acc_front = 0;
				int acc_back = 0;
				
				for(int j = i; j > i-loopLen;j--)
				{
					acc_front += origin[j] - t;
				}
				for(int j = i; j < i+loopLen;j++)
				{
					acc_back +=origin[j]- t;
				}


			
				if( System.Math.Abs(acc_back+ acc_front)<150 && acc_back>0 && acc_front<0)
				{

					endPos = i;
					break;
				}
			
			}
		}
		

	
	}
	
	/// <summary>
	/// Zero counts as false, the same as a negative value.
	/// </summary>
	public static bool getSign(int data)
	{
		if(data>0)
			return true;
		else
			return false;
	}

	public static  void	findStartPosEndPos_ofFrequency2(byte[] originData,ref int startPos,ref int endPos,double max,double min,double avr)
	{
		
		
		System.GC.Collect ();
		
		byte[] origin = originData;
		
		byte t = (byte)avr;


		List<int> possibleStartPositions = new List<int>();


		// Every sign change of the deviation from the average, with 1000 samples of margin on each
		// side, is checked. The 1000 samples up to i must sum negative and the samples after i
		// positive. The combined-sum test is signed, so any total under 100 passes, including
		// negative totals.
		for(int i = 1000; i < origin.Length -1000; i++)
		{

			bool sign = getSign(origin[i]-t);
			bool nextSign = getSign(origin[i+1]-t);
			
			if(sign!=nextSign)
			{

				int accSameDir_bef = 0;
				int accSameDir_aft = 0;
				for(int j = i-1000; j <i+1 ; j++)
				{
					accSameDir_bef += origin[j] - t;
				}
				for(int j = i+1; j <i+1000 ; j++)
				{
					accSameDir_aft +=origin[j] - t;
				}

				if(accSameDir_aft >0 && accSameDir_bef< 0 && accSameDir_aft+ accSameDir_bef < 100)
					possibleStartPositions.Add(i+1);

			
			
			}
		
						
		
		
		}
	

		Debug.Log(possibleStartPositions.Count);
		float averageDist = 0;



		for(int i = 0; i < possibleStartPositions.Count-1;i++)
		{
			float dist = Mathf.Abs(possibleStartPositions[i+1] - possibleStartPositions[i]);
			averageDist += dist;
		}
		// This is the mean spacing between consecutive candidates.
		averageDist /= possibleStartPositions.Count-1;

		int minDistIndex = 0;
		float minValue = 999999999;
		// Picks the pair of consecutive candidates whose spacing is closest to the mean. For
		// candidates 1200, 1700, 2150 and 2700 the spacings are 500, 450 and 550, the mean is 500,
		// and index 0 wins, giving 1200 to 1700.
		for(int i = 0; i < possibleStartPositions.Count-1;i++)
		{
			float dist = Mathf.Abs(possibleStartPositions[i+1] - possibleStartPositions[i]);

			float distFromAverage = Mathf.Abs(dist - averageDist);

			if(distFromAverage < minValue)
			{
				minDistIndex = i;
				minValue = distFromAverage;
			}
		}

		// With fewer than two candidates, startPos and endPos keep the caller's values.
		if(possibleStartPositions.Count < 2)
			return ;
		
		startPos = possibleStartPositions[minDistIndex];
		endPos =possibleStartPositions[minDistIndex+1];

		int cycleSum = 0;

		int halfCycle = (int)((endPos - startPos)*0.5f);

		for(int i =startPos; i < startPos + halfCycle; i++)
		{
			cycleSum += origin[i] - t;
			
		}
		// If the first half of the cycle lies mostly below the average, both ends shift by half a
		// cycle. In the example above, a half of 250 moves 1200–1700 to 1450–1950.
		if(cycleSum <0)
		{
			startPos =  startPos + halfCycle;
			endPos = endPos + halfCycle;
		}


	}

	
	
	/// <summary>
	/// Returns null when graphLength exceeds the data length. Integer division drops trailing
	/// samples: 1000 samples at width 300 give blocks of 3, and the last 100 samples are ignored.
	/// </summary>
	public static byte[] getDownScaledData(byte[] originData,int graphLength , ref double max,ref double min,ref double avrr,ref double rmsVolt)
	{
		if(graphLength > originData.Length)
			return null;
		
		int divided = originData.Length / graphLength;
		byte[] downscaledData = new byte[graphLength];
		double acc = 0;
		
		// These are sentinels that the first block mean always replaces.
		max = -9999;
		min = 9999;

		double acc2 =0;
		for(int i =0; i < graphLength; i++)
		{
			int accOfRange = 0;
			for(int j = 0;j < divided;j++)
			{
				accOfRange += originData[i * divided + j];
			}
			float resultMed = (float)accOfRange / divided;
			downscaledData[i] = (byte)resultMed;
			// RMS, max, min and average are computed from the block means, not from the raw
			// samples. VirtualDevice.Data2Volt converts each truncated mean before it is squared.
			acc2 += VirtualDevice.Data2Volt((int)resultMed) * VirtualDevice.Data2Volt((int)resultMed);
			
			
			acc += resultMed;
			
			if(resultMed > max)
				max = resultMed;
			
			if(resultMed < min)
				min = resultMed;
		}
		rmsVolt = System.Math.Sqrt(acc2/(graphLength));
	
		avrr = acc / graphLength;
		return downscaledData;
	
	}
	
	/// <summary>
	/// The same block averaging for floats, with no statistics.
	/// </summary>
	public static float[] getDownScaledData(float[] originData,int graphLength)
	{
		if(graphLength > originData.Length)
			return null;
		
		int divided = originData.Length / graphLength;
		float[] downscaledData = new float[graphLength];
		
		for(int i =0; i < graphLength; i++)
		{
			float accOfRange = 0;
			for(int j = 0;j < divided;j++)
			{
				accOfRange += originData[i * divided + j];
			}
			float resultMed = accOfRange / divided;
			downscaledData[i] = resultMed;
		}
		return downscaledData;
		
	}
	
	public static void getDivdeDataAs2(byte[] originData, ref byte[] data1, ref byte[] data2)
	{
		
		// Even-indexed bytes go to data1 and odd-indexed bytes to data2. An odd trailing byte is
		// dropped.
		data1 = new byte[originData.Length/2];
		data2 = new byte[originData.Length/2];
		for(int i=0; i < data1.Length; i++)
		{
			data1[i] = originData[i*2];
			data2[i] = originData[i*2+1];
		}
	}
	
	
	public static byte[] getDownScaledData(byte[] originData,int graphLength , ref float average , ref int minData, ref int maxData)
	{
		
		// Unlike the other overloads, this returns the input array itself when it is shorter than
		// graphLength.
		if(graphLength > originData.Length)
			return originData;
		
		int divided = originData.Length / graphLength;
		byte[] downscaledData = new byte[graphLength];
		
		minData = 255;
		maxData = 0;
		int sum = 0;
		int wrongDataCount = 0;
		for(int i =0; i < graphLength; i++)
		{
			int accOfRange = 0;
			for(int j = 0;j < divided;j++)
			{
				byte data = originData[i * divided + j];
				accOfRange += data;
				// Zero samples still add to the block sum, but they are counted and left out of
				// the min and max.
				if(data==0)
					wrongDataCount++;
				else
				{
					if(data > maxData)
						maxData = data; 
					if(data < minData)
						minData = data; 
				}
				
			}
			
			sum +=accOfRange;
			float resultMed = (float)accOfRange/ divided;
			downscaledData[i] = (byte)resultMed;
			
		}
		
		// The sum minus the single largest and smallest samples, divided by the sample count less
		// those two and the zero samples. For example, 10 samples summing to 1000 with max 150,
		// min 50 and no zeros give 800 / 8 = 100.
		average = (float)(sum - maxData - minData) / (originData.Length - 2 - wrongDataCount);
		return downscaledData;
	}
	
	public static byte[] getDownScaledData(byte[] originData,int graphLength , ref float average)
	{
		
		if(graphLength > originData.Length)
			return null;
		
		int divided = originData.Length / graphLength;
		byte[] downscaledData = new byte[graphLength];
		int sum = 0;
		for(int i =0; i < graphLength; i++)
		{
			int accOfRange = 0;
			for(int j = 0;j < divided;j++)
			{
				byte data = originData[i * divided + j];
				accOfRange += data;
			}
			sum +=accOfRange;
			float resultMed = (float)accOfRange/ divided;
			downscaledData[i] = (byte)resultMed;
			
		}
		average = (float)sum / originData.Length;
		return downscaledData;
	}
	
}
