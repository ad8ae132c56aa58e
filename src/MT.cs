/*
 * Static helpers, grouped around a few jobs: setting or easing one axis of a Transform, building
 * colors, formatting prices and scores as text, building NGUI markup, and replacing characters
 * through a lookup table. The methods do not call one another except where noted, and they share
 * no state except the read-only VietnameseSigns table, which only RemoveSymbols reads. Every
 * axis-taking method uses 1 for x, 2 for y and 3 for z, and does nothing for any other number or a
 * null target. The class derives from MonoBehaviour, which lets PrintObjects call print.
 */
using UnityEngine;
using System;

public class MT : MonoBehaviour
{
	//
	// VIETNAMESIZE SIGN
	//
	static readonly string[] VietnameseSigns = new string[]
	{
	    "aAeEoOuUiIdDyY",
	    
	    "áàạảãâấầậẩẫăắằặẳẵ",
	    		"ÁÀẠẢÃÂẤẦẬẨẪĂẮẰẶẲẴ",
	    
	    "éèẹẻẽêếềệểễ",
				"ÉÈẸẺẼÊẾỀỆỂỄ",
	    
	    "óòọỏõôốồộổỗơớờợởỡ",
				"ÓÒỌỎÕÔỐỒỘỔỖƠỚỜỢỞỠ",
	    
	    "úùụủũưứừựửữ",
				"ÚÙỤỦŨƯỨỪỰỬỮ",
	    
	    "íìịỉĩ",
				"ÍÌỊỈĨ",
	    
	    "đ",
	    "Đ",
	    
	    "ýỳỵỷỹ",
				"ÝỲỴỶỸ"
	};

	//
	// GAMECONTENT HELPERS
	//
	public static bool IsMobile()
	{
		// result starts false and is never changed, so the first branch always runs. Only the
		// Android, BlackBerry, iPhone, Metro ARM and WP8 players return true. Every other platform
		// returns false, whether or not it is listed.
		bool result = false;
		if (!result)
		{
			if (Application.platform == RuntimePlatform.Android ||
					Application.platform == RuntimePlatform.BlackBerryPlayer ||
					Application.platform == RuntimePlatform.IPhonePlayer ||
					Application.platform == RuntimePlatform.MetroPlayerARM ||
					Application.platform == RuntimePlatform.WP8Player)
			{
				return true;
			}
			else if (Application.platform == RuntimePlatform.LinuxPlayer ||
				Application.platform == RuntimePlatform.MetroPlayerX64 ||
				Application.platform == RuntimePlatform.MetroPlayerX86 ||
				Application.platform == RuntimePlatform.NaCl ||
				Application.platform == RuntimePlatform.OSXDashboardPlayer ||
				Application.platform == RuntimePlatform.OSXEditor ||
				Application.platform == RuntimePlatform.OSXPlayer ||
				Application.platform == RuntimePlatform.OSXWebPlayer ||
				Application.platform == RuntimePlatform.WindowsEditor ||
				Application.platform == RuntimePlatform.WindowsPlayer ||
					Application.platform == RuntimePlatform.WindowsWebPlayer)
			{
				return false;
			}
			else
				return false;
		}
		else
			return true;
	}

	/// <summary>
	/// Writes one axis of localPosition and keeps the other two. For example, direction 2 with
	/// value 5 turns (1, 2, 3) into (1, 5, 3).
	/// </summary>
	public static void VecPos(Transform target,int direction,float value)
	{
		if(target!=null)
		{
			if(direction==1)
				target.localPosition = new Vector3(value,target.localPosition.y,target.localPosition.z);
			else if(direction==2)
				target.localPosition = new Vector3(target.localPosition.x,value,target.localPosition.z);
			else if(direction==3)
				target.localPosition = new Vector3(target.localPosition.x,target.localPosition.y,value);
		}
	}

	/// <summary>
	/// Same as VecPos, but it writes the world position rather than the position relative to the
	/// parent.
	/// </summary>
	public static void VecPosAbs(Transform target,int direction,float value)
	{
		if(target!=null)
		{
			if(direction==1)
				target.position = new Vector3(value,target.position.y,target.position.z);
			else if(direction==2)
				target.position = new Vector3(target.position.x,value,target.position.z);
			else if(direction==3)
				target.position = new Vector3(target.position.x,target.position.y,value);
		}
	}

	public static void VecScale(Transform target,int direction,float value)
	{
		if(target!=null)
		{
			if(direction==1)
				target.localScale = new Vector3(value,target.localScale.y,target.localScale.z);
			else if(direction==2)
				target.localScale = new Vector3(target.localScale.x,value,target.localScale.z);
			else if(direction==3)
				target.localScale = new Vector3(target.localScale.x,target.localScale.y,value);
		}
	}


	/// <summary>
	/// The Vector2 converts to a Vector3 with z set to 0, so any existing local z is lost.
	/// </summary>
	public static void VecPos2(Transform target,float x,float y)
	{
		if(target!=null)
		{
			target.localPosition = new Vector2(x,y);
		}
	}

	/// <summary>
	/// Adds to one axis instead of replacing it, so calling it every frame moves the object by
	/// value each frame.
	/// </summary>
	public static void VecAdd(Transform target,int direction,float value)
	{
		if(target!=null)
		{
			if(direction==1)
				target.localPosition = new Vector3(target.localPosition.x + value,target.localPosition.y,target.localPosition.z);
			else if(direction==2)
				target.localPosition = new Vector3(target.localPosition.x,target.localPosition.y + value,target.localPosition.z);
			else if(direction==3)
				target.localPosition = new Vector3(target.localPosition.x,target.localPosition.y,target.localPosition.z + value);
		}
	}

	/// <summary>
	/// Meant to be called every frame. Each call closes a share of the gap equal to deltaTime*22,
	/// because Lerp clamps its factor to 1. For example, x=0 and valTo=10 at deltaTime 0.02 gives
	/// 4.4. At deltaTime 1/22 or more, it snaps straight to valTo.
	/// </summary>
	public static void VecLerp(Transform target,int direction,float valTo)
	{
		if(target!=null)
		{
			float t = 0;
			if(direction == 1)
			{
				t = Mathf.Lerp(target.localPosition.x,valTo,Time.deltaTime*22);
				target.localPosition = new Vector3(t,target.localPosition.y,target.localPosition.z);
			}
			else if(direction == 2)
			{
				t = Mathf.Lerp(target.localPosition.y,valTo,Time.deltaTime*22);
				target.localPosition = new Vector3(target.localPosition.x,t,target.localPosition.z);
			}
			else if(direction == 3)
			{
				t = Mathf.Lerp(target.localPosition.z,valTo,Time.deltaTime*22);
				target.localPosition = new Vector3(target.localPosition.x,target.localPosition.y,t);
			}
		}
	}

	/// <summary>
	/// Same easing as VecLerp at half the rate. For example, a factor of 0.22 at deltaTime 0.02
	/// moves x from 0 to 2.2 toward 10.
	/// </summary>
	public static void VecLerpSlower(Transform target,int direction,float valTo)
	{
		if(target!=null)
		{
			float t = 0;
			if(direction == 1)
			{
				t = Mathf.Lerp(target.localPosition.x,valTo,Time.deltaTime*11);
				target.localPosition = new Vector3(t,target.localPosition.y,target.localPosition.z);
			}
			else if(direction == 2)
			{
				t = Mathf.Lerp(target.localPosition.y,valTo,Time.deltaTime*11);
				target.localPosition = new Vector3(target.localPosition.x,t,target.localPosition.z);
			}
			else if(direction == 3)
			{
				t = Mathf.Lerp(target.localPosition.z,valTo,Time.deltaTime*11);
				target.localPosition = new Vector3(target.localPosition.x,target.localPosition.y,t);
			}
		}
	}

	/// <summary>
	/// Eases localScale instead of position, with a factor of deltaTime*12.
	/// </summary>
	public static void VecLerpS(Transform target,int direction,float valTo)
	{
		if(target!=null)
		{
			float t = 0;
			if(direction == 1)
			{
				t = Mathf.Lerp(target.localScale.x,valTo,Time.deltaTime*12);
				target.localScale = new Vector3(t,target.localScale.y,target.localScale.z);
			}
			else if(direction == 2)
			{
				t = Mathf.Lerp(target.localScale.y,valTo,Time.deltaTime*12);
				target.localScale = new Vector3(target.localScale.x,t,target.localScale.z);
			}
			else if(direction == 3)
			{
				t = Mathf.Lerp(target.localScale.z,valTo,Time.deltaTime*12);
				target.localScale = new Vector3(target.localScale.x,target.localScale.y,t);
			}
		}
	}

	/// <summary>
	/// Gray with equal r, g and b. For example, 0.5 gives mid gray, fully opaque.
	/// </summary>
	public static Color Col(float rgbAre)
	{
		return new Color (rgbAre, rgbAre, rgbAre, 1);
	}

	/// <summary>
	/// Subtracts 0.1 from each channel and sets alpha to 1, whatever alpha the input had.
	/// </summary>
	public static Color ColDarker(Color c)
	{
		return new Color(c.r - .1f, c.g - .1f, c.b - .1f, 1);
	}

	public static Color JALMEZAOrange()
	{
		return new Color(0.917f, 0.482f, 0.047f, 1);
	}
	
	/// <summary>
	/// Rounds to two places by going through float. For example, 3.14159 becomes 3.14.
	/// </summary>
	public static decimal ShorterDecimal(decimal value)
	{
		return (decimal)(Mathf.Round((float)value * 100) / 100);
	}
	public static float ShorterFloat(float value)
	{
		return Mathf.Round(value * 100) / 100;
	}

	public static string PriceToString(decimal val)
	{
		string str = string.Empty;
		// Zero and negative prices give an empty string.
		if(val>0)
		{
			string strVal = ShorterDecimal(val).ToString();
			// The groups count from the end of the whole part, before any decimals.
			int wholeLength = strVal.Contains(".") ? strVal.IndexOf(".") : strVal.Length;
			if(strVal.Length>3)
			{
				// Walks right to left and puts a dot before the 3rd, 6th and 9th digits from the end
				// of the whole part. For example "12500" becomes "12.500".
				for(int i = strVal.Length-1 ; i>=0 ; i--)
				{
					str = strVal[i] + str;
					if(i == wholeLength-3 || i == wholeLength-6 || i == wholeLength-9)
					{
						if(i!=0)
						{
							str = "."+str;
						}
					}
				}
			}
			// Turns a trailing group of zeros into a k suffix. For example, "12.000" becomes "12
			// k".
			str = str.Replace(".000", " k");
		}
		else
		{
			str = string.Empty;
		}
		return str;
	}

	/// <summary>
	/// For example, "3.14" becomes "3,14".
	/// </summary>
	public static string VieDecStr(string strIn)
	{
		return strIn.Replace(".", ",");
	}
	
	public static string LinesToComas(string line)
	{
		string returnString = string.Empty;
		// Splits on the newline character, drops empty pieces and joins the rest with commas. For
		// example, "a\n\nb" becomes "a,b".
		string[] allParagarphs = line.Split ("\n" [0]);
		foreach(string para in allParagarphs)
		{
			if(!string.IsNullOrEmpty(para) && string.IsNullOrEmpty(returnString))
			{
				returnString += para;
			}
			else if(!string.IsNullOrEmpty(para) && !string.IsNullOrEmpty(returnString))
			{
				returnString += "," + para;
			}
		}
		return returnString;
	}
	
	/// <summary>
	/// Inverts each channel, then adds 0.1. For example, 0.5 becomes 0.6, and white becomes 0.1
	/// gray. Alpha is set to 1.
	/// </summary>
	public static Color ColInvert(Color c)
	{
		return new Color(1 - c.r + .1f, 1 - c.g + .1f, 1 - c.b + .1f,1);
	}
	
	public static void PrintObjects(params object[] arr)
	{
		string stringToPrint = string.Empty;
		for(int i = 0; i < arr.Length ; i++)
		{
			// Every item gets the " _ " separator after it, including the last.
			stringToPrint += arr[i] + " _ ";
		}
		print(stringToPrint);
	}
	
	public static string LbFormat(string symbols, string input)
	{
		string opeingString = string.Empty;
		string closingString = string.Empty;
		// A null or empty symbols string returns input unchanged.
		if(!string.IsNullOrEmpty(symbols))
		{
			string[] symbolsArr = symbols.Split(',');
			foreach(string sym in symbolsArr)
			{
				opeingString += "[" + sym + "]";
				// Only these six tags get their own closing tag; every other symbol closes with
				// "[ff]". Closing tags follow the opening order, so "b,i" gives "[b][i]" + input +
				// "[/b][/i]".
				if(sym == "b" || sym == "i" || sym == "u" || sym == "s" || sym == "sub" || sym == "sup")
				{
					closingString += "[/" + sym + "]";
				}
				else
				{
					closingString += "[ff]";
				}
			}
		}
		return opeingString + input + closingString;
	}
	
	public static string LbColor(string input, Color color)
	{
		// EncodeColor gives the color as NGUI hex, and "[-]" ends the color after input.
		return "[" + NGUIText.EncodeColor (color) + "]" + input + "[-]";
	}
	
	public static bool StringNotNull(string str)
	{
		return !string.IsNullOrEmpty(str);
	}
	
	public static string RemoveSymbols(string str)
	{
		for(int i=1;i<VietnameseSigns.Length;i++)
		{
			for(int j=0;j<VietnameseSigns[i].Length;j++)
			{
				// Each row from index 1 maps every one of its characters to character i-1 of row
				// 0. So every character of row 1 becomes 'a' and every character of row 2 becomes
				// 'A'. This needs row 0 to hold exactly one character per later row.
				str = str.Replace(VietnameseSigns[i][j],VietnameseSigns[0][i-1]);
			}
		}
		return str;
	}
	
	// Game Helpers
	public static uint DistanceToScore(float dis)
	{
		// Keeps two decimals as an integer. For example, 12.347 becomes 1235.
		return (uint)Mathf.RoundToInt(dis *100);
	}
	public static string ScoreToDisplayString(uint score)
	{
		// The reverse of DistanceToScore. For example, 1235 becomes "12.35".
		return MT.ShorterFloat(score / 100f).ToString();
	}
	
	public static string IntToOrder(int vl,bool capitalized)
	{
		string s = string.Empty;
		// Any value below 10 takes these word branches. So 0 and negative numbers match no word
		// and return an empty string.
		if(vl<10&&!capitalized)
		{
			if(vl==1)s = "first";
			if(vl==2)s = "second";
			if(vl==3)s = "third";
			if(vl==4)s = "fourth";
			if(vl==5)s = "fifth";
			if(vl==6)s = "sixth";
			if(vl==7)s = "seventh";
			if(vl==8)s = "eighth";
			if(vl==9)s = "ninth";
			return s;
		}
		else if(vl<10&&capitalized)
		{
			if(vl==1)s = "First";
			if(vl==2)s = "Second";
			if(vl==3)s = "Third";
			if(vl==4)s = "Fourth";
			if(vl==5)s = "Fifth";
			if(vl==6)s = "Sixth";
			if(vl==7)s = "Seventh";
			if(vl==8)s = "Eighth";
			if(vl==9)s = "Ninth";
			return s;
		}
		string strVal = vl.ToString();
		// The last digit picks the suffix, except that 11, 12 and 13 (and 111, 112 ...) take "th".
		string lastDigit = strVal[strVal.Length-1].ToString();
		if(vl%100>=11 && vl%100<=13)
		{
			s = "th";
		}
		else if(lastDigit=="1")
		{
			s = "st";
		}
		else if(lastDigit=="2")
		{
			s = "nd";
		}
		else if(lastDigit=="3")
		{
			s = "rd";
		}
		else
		{
			s = "th";
		}
		// For example, 22 gives "22nd", 101 gives "101st" and 112 gives "112th".
		return vl + s;
	}
}
