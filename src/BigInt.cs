/*
 * A non-negative integer stored as 34 base-10^6 limbs, least significant first, holding up to 204
 * decimal digits. Arithmetic works in place limb by limb, with carries and borrows, and comparison
 * runs from the top limb. Display uses a window of 7 limbs chosen by the player's digit_step
 * through Digit and Unit. GetStr, GetUpper and CheckDigitChange therefore read
 * GameManager.Instance.p_state and need it loaded.
 */
using System;
using UnityEngine;
using System.Xml.Serialization;

[Serializable]
public class BigInt {
	public static int[] digit;
	public static string[] unit;
	public static string[] col;
	public static BigInt limit;
	private int[] n = new int[34];// 下位桁から格納
	
	public BigInt() { }

	public BigInt(int num) {
		Set(num);
	}
	public BigInt(int[] num) {
		Set(num);
	}
	public BigInt(int num, int d) {
        Set(num, d);
    }
	public BigInt(float num, int d) {
		Set(num, d);
    }

	public BigInt(BigInt a) {
		Set(a);
	}

	/// <summary>
	/// Each static property builds a new array and stores it in the static field on every read.
	/// </summary>
	public static int[] Digit {
        get {
			BigInt.digit = new int[] { 0, 12, 24, 36, 48, 66, 78, 90, 102, 114, 132};
            return BigInt.digit;
        }
    }
	public static string[] Unit {
		get {
			BigInt.unit = new string[] {
				"", "兆", "抒", "澗", "極", "∞", "兆∞", "抒∞", "澗∞", "極∞", "∞∞"
			};
			return BigInt.unit;
		}
	}
	/// <summary>
	/// Seven tags, one per shown limb from the top; GetStr takes Col1 when siro is true and Col2
	/// otherwise.
	/// </summary>
	public static string[] Col1 {
        get {
			BigInt.col = new string[] {
				"<color=#ff0000>",
				"<color=#a457c8>",
				"<color=#ff9f00>",
				"<color=#00b0ff>",
				"<color=#ff68bc>",
				"<color=#1abb35>",
				"<color=#ffffff>"
			};
            return BigInt.col;
        }
    }
	public static string[] Col2 {
        get {
			BigInt.col = new string[] {
				"<color=\"#ff0000\">",
				"<color=\"#a457c8\">",
				"<color=\"#ff9f00\">",
				"<color=\"#00b0ff\">",
				"<color=\"#ff68bc\">",
				"<color=\"#1abb35\">",
				"<color=\"#301806\">"
			};
            return BigInt.col;
        }
    }

	public void Set(int num) {
		Reset();
		n[0] = num;
	}
	public void Set(int[] num) {
		Reset();
		for(int i=0; i<num.Length; i++) {
			n[i] = num[i];
		}
	}
	public void Set(int num, int d) {
        Reset();
        n[d / 6] = num;
    }
	/// <summary>
	/// The integer part goes to limb d/6. When d is at least 6, the fraction times 10^6 goes to the
	/// limb below, so (2.25, 6) gives limb 1 = 2 and limb 0 = 250000.
	/// </summary>
	public void Set(float num, int d) {
		Reset();
		n[d / 6] = (int)num;
		if(d >= 6){
			n[d / 6 - 1] = (int)(num%1 * 1000000);
		}
    }

	public void Set(BigInt a) {
		for(int i=0; i<this.n.Length; i++) {
			n[i] = a.Get(i);
		}
	}

	public static BigInt Limit {
		get {
            BigInt.limit = new BigInt();
            for (int i = 0; i < limit.n.Length; i++) {
                BigInt.limit.n[i] = 999999;
            }
            return limit;
		}
    }

	public void Reset() {
		for(int i=0; i<n.Length; i++) {
			n[i] = 0;
		}
	}

	public int[] Get() {
		return n;
	}

	public int Get(int d) {
		return n[d];
	}

	/// <summary>
	/// Six zero-padded digits per limb, from the top, give fixed-length text whose string order
	/// matches numeric order.
	/// </summary>
	public string GetSortStr() {
		string ret = string.Empty;
        for(int i=n.Length-1; i>=0; i--){
			ret += n[i].ToString("D6");
		}
		return ret;
	}

	public string GetStr(bool siro = true, bool no_digit = false) {
		string[] cols = siro == true? Col1: Col2;
		bool is_first = false;
		string str = string.Empty;
		int indx = -1;
		int step = GameManager.Instance.p_state.digit_step;
		int dimen = Digit[step];
		string unit = Unit[step];
		//整数部の桁数指定を無効化
		if(no_digit) {
			dimen = 0;
			unit = string.Empty;
		}
		// Walks the 7 shown limbs from the top. Leading zero limbs print only empty colour tags,
		// the first non-zero limb prints without padding, and later limbs print as two 3-digit
		// groups. At step 0, 1,234,567 prints as 1 from limb 1 followed by 234,567 from limb 0.
		for(int i=7+dimen/6-1; i>=dimen/6; i--) {
			if(IsEqual(new BigInt())) {
				return "0";
			}
			str += cols[++indx];
			if(!is_first) {
				if(n[i] == 0) {
					// A non-zero value with nothing inside the window shows as 1 followed by the
					// unit.
					if(i == dimen/6) {
						return "1"+unit;
					}
					str += "</color>";
					continue;
				}
				if(n[i]/1000 == 0) {
					str += (n[i]%1000).ToString();
					is_first = true;
				}
				else {
					str += (n[i]/1000).ToString()+","+(n[i]%1000).ToString("D3");
					is_first = true;
				}
			}
			else {
				str += (n[i]/1000).ToString("D3")+","+(n[i]%1000).ToString("D3");
			}
			if(i != dimen/6) str += ",";
			str += "</color>";
		}
		str += unit;
		return str;
	}

	/// <summary>
	/// Carries through all limbs; for example, limb 0 holding 999999 plus 1 becomes 0 and adds 1 to
	/// limb 1. A carry out of the top limb is only logged.
	/// </summary>
	public void Add(BigInt a) {// a>=0
		int upper = 0;
		int max = 1000000;
		for(int i=0; i<n.Length; i++) {
			n[i] += a.Get(i) + upper;
			upper = n[i]/max;
			n[i] %= max;
		}
		if(upper != 0) Debug.LogError("オーバーフロー");
	}

	/// <summary>
	/// Borrows 10^6 from the next limb when a limb is too small. Callers check IsGreaterEqual
	/// first, as CheckAndSub does.
	/// </summary>
	public void Sub(BigInt a) {// this - a >= 0
		int min = 0;
		int max = 1000000;
		for(int i=0; i<n.Length; i++) {
			int down = a.Get(i)+min;
			if(n[i] < down) {
				n[i] += max;
				min = 1;
			}
			else {
				min = 0;
			}
			n[i] -= down;
		}
	}

	public bool CheckAndSub(BigInt a) {//thisからaを減算できるならする
		if(!IsGreaterEqual(a)) {
			return false;
		}
		Sub(a);
		return true;
	}

	public bool IsGreaterEqual(BigInt a) {
		if(IsEqual(a)) {
			return true;
		}
		for(int i=n.Length-1; i>=0; i--) {
			if(n[i] > a.Get(i)) return true;
			if(n[i] < a.Get(i)) return false;
		}
		return false;
	}

	public bool IsEqual(BigInt a) {
		for(int i=n.Length-1; i>=0; i--) {
			if(n[i] != a.Get(i)) {
				return false;
			}
		}
		return true;
	}

	public void Mul(float a) {// a > 0
		long max = 1000000;
		// Values up to 10^6 are handled in limb 0 with round-half-to-even, so 5 times 0.5 gives 2
		// rather than 3.
		if(n[1]==0 && new BigInt(1, 6).IsGreaterEqual(this)) {
			n[0] = (int)System.Math.Round((double)n[0]*a, 0, MidpointRounding.ToEven);
			n[1] += (int)(n[0]/max);
			n[0] %= (int)max;
			return;
		}
		long upper = 0;
		// Larger values scale each limb by a times 10^6, so the fractional part of a limb's
		// product lands in the limb below and its excess carries upward.
		for(int i=0; i<n.Length; i++) {
			upper = (long)((double)n[i]*a*max) + upper*max;
			n[i] = (int)(upper / max%max);
			if(i != 0) {
				n[i-1] += (int)(upper % max);
				n[i] += n[i-1]/(int)max;
				n[i-1] %= (int)max;
			}
			if(n[i] > 999999) Debug.LogError("ああyし");
			upper /= max*max;
		}
		if(upper != 0) Debug.LogError("オーバーフロー");
	}

	public void Mul(BigInt a) {// a>=0
		long upper = 0;
		BigInt tmp = new BigInt();
		int max = 1000000;
		for(int i=0; i<n.Length; i++) {
			for(int j=0; j<n.Length; j++) {// n[i]*a.n[j]の計算
				if((i+j) > 33) break;
				upper = (long)n[j]*a.Get(i)+upper;// max^(i+j)の桁
				tmp.Add(new BigInt((int)(upper%max), (i+j)*6));
				upper /= max;
			}
		}
		if(upper != 0) Debug.LogError("オーバーフロー");
		Set(tmp);
	}

	/// <summary>
	/// Returns a divided by this, using this value's highest non-zero limb and the limb below it;
	/// for example, this 2,000,000 and a 1,000,000 give 0.5. A zero value gives 0.
	/// </summary>
	public float GetRate(BigInt a) {
		for(int i=n.Length-1; i>=0; i--) {
			if(n[i] == 0) continue;
			double ret = 0;
			if(i == 0) {
				ret = (double)(a.Get(i))/n[i];
			}
			else {
				ret = (double)(a.Get(i)*1000000L + a.Get(i-1))/(n[i]*1000000L + n[i-1]);
			}
			if(ret > 1.1) Debug.LogError("値が不正です:"+a.GetStr()+"/"+GetStr()+"="+ret);
			return (float)ret;
		}
		return 0;
	}

	/// <summary>
	/// Returns the 1-based position, up to 7, of the highest non-zero limb inside the window, or 0
	/// when the window is empty.
	/// </summary>
	public int GetUpper() {//0-6
		int step = GameManager.Instance.p_state.digit_step;
		int dimen = Digit[step];
		for(int i=7+dimen/6-1; i>=dimen/6; i--) {
			if(n[i] == 0) {
				if(i == dimen/6) return 0;//0
				else continue;
			}
			else {
				return (i-dimen/6)+1;
			}
		}
		return 0;
	}

	public int GetUpperAbs() {//0-*
		for(int i=n.Length-1; i>=0; i--) {
			if(n[i] == 0) continue;
			return (i+1);
		}
		return 0;
	}

	public int GetInt() {//max6桁
		int ret = 0;
		for(int i=0; i<6/2; i++) {
			ret += (int)(n[i]*Mathf.Pow(10, 6*(i)));
		}
		return ret;
	}

	/// <summary>
	/// True once the highest non-zero limb sits above the current window; at step 0, that is when
	/// limb 7 or higher is non-zero.
	/// </summary>
	public bool CheckDigitChange() {
		int step = GameManager.Instance.p_state.digit_step;
		if(GetUpperAbs() > (Digit[step]/6 + 7)) {
			return true;
		}
		return false;
	}
}
