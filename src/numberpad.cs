/*
 * A singleton number pad that edits one shared string. Each myinput registers itself. Selecting an
 * input unfocuses every registered input before that one takes focus, open seeds the string and
 * shows the pad, the digit methods append, and close unfocuses all inputs, clears the text and
 * hides the pad.
 */
using UnityEngine;

public class numberpad : Singleton<numberpad> {
	
	System.Collections.Generic.List<myinput> inputlist= new System.Collections.Generic.List<myinput>();
	
	
	public string str = string.Empty;
	
	
	public void assignInput(myinput input)
	{
		inputlist.Add(input);
	}
	
	public void OnSelectedInput()
	{
		foreach(myinput c in inputlist)
		{
			c.focused = false;
		}
		
	}
	
	public void open(string initstr)
	{
		str =initstr;
		this.gameObject.SetActive(true);
	}
	public void close()
	{
		OnSelectedInput();
		str = string.Empty;
		this.gameObject.SetActive(false);
	}
	
	public void num0()
	{
		str += "0";
	}
	
	public void num1()
	{
		str += "1";
	}
	
	public void num2()
	{
		str += "2";
	}	
	public void num3()
	{
		str += "3";
	}
	public void num4()
	{
		str += "4";
	}
	public void num5()
	{
		str += "5";
	}
	public void num6()
	{
		str += "6";
	}
	public void num7()
	{
		str += "7";
	}
	public void num8()
	{
		str += "8";
	}
	public void num9()
	{
		str += "9";
	}
	
	public void backspace()
	{
		
		// The early return keeps Substring from getting a length of -1.
		if(str.Length==0)
			return;
		
		str = str.Substring(0,str.Length -1);
	}
	
}
