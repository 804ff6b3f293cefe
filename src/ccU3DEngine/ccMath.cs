/*
 * Static helpers for table data and game logic: C-style string-to-number parsing, splitting array
 * fields, random values drawn from one shared System.Random, a counter for local record keys,
 * Unix-time conversion, a facing test between two points and a recursive-descent evaluator for
 * arithmetic expressions.
 */
using System;
using System.Globalization;
using UnityEngine;

// 数值与字符串工具: 脚本表字段的转换与拆分, 随机数, 键值, 时间, 算式
public static class ccMath
{
    static System.Random _Rand = new System.Random();
    static int _iKeyId = (int)((DateTime.UtcNow - new DateTime(2020, 1, 1)).TotalSeconds * 4);

    // C 的 atoi: 跳过前导空白, 读可选符号与数字, 遇到别的字符停下; 读不出为 0
    public static int atoi(string strData)
    {
        if (strData == null)
        {
            return 0;
        }
        // For example, "  -12ab" skips the spaces, reads the sign and 12, stops at 'a' and returns
        // -12; "abc" returns 0.
        string s = strData.TrimStart();
        int i = 0;
        bool bNeg = false;
        if (i < s.Length && (s[i] == '-' || s[i] == '+'))
        {
            bNeg = s[i] == '-';
            i++;
        }
        long lValue = 0;
        // Digits stop being read once the value passes int.MaxValue, so the long accumulator
        // itself cannot overflow.
        while (i < s.Length && s[i] >= '0' && s[i] <= '9' && lValue <= int.MaxValue)
        {
            lValue = lValue * 10 + (s[i] - '0');
            i++;
        }
        return (int)(bNeg ? -lValue : lValue);
    }

    // C 的 atof: 读最长的一段数 (符号, 数字, 小数, 指数); 读不出为 0
    public static float atof(string strData)
    {
        if (strData == null)
        {
            return 0f;
        }
        string s = strData.TrimStart();
        int i = 0;
        if (i < s.Length && (s[i] == '-' || s[i] == '+')) i++;
        while (i < s.Length && char.IsDigit(s[i])) i++;
        if (i < s.Length && s[i] == '.')
        {
            i++;
            while (i < s.Length && char.IsDigit(s[i])) i++;
        }
        if (i < s.Length && (s[i] == 'e' || s[i] == 'E'))
        {
            int j = i + 1;
            if (j < s.Length && (s[j] == '-' || s[j] == '+')) j++;
            if (j < s.Length && char.IsDigit(s[j]))
            {
                while (j < s.Length && char.IsDigit(s[j])) j++;
                i = j;
            }
        }
        float fValue;
        // Only the matched prefix is parsed: "3.5e2x" parses "3.5e2" to 350, and "1e" leaves the
        // bare 'e' out and gives 1. An empty or sign-only prefix fails TryParse, which leaves 0.
        float.TryParse(s.Substring(0, i), NumberStyles.Float, CultureInfo.InvariantCulture, out fValue);
        return fValue;
    }

    // 脚本表里的数组字段: 默认以 ";" 分隔 ("1;2;3"); 空串得到一个空项
    public static string[] f_String2ArrayString(this string str, string strSplit = ";")
    {
        return str.Split(new string[] { strSplit }, StringSplitOptions.None);
    }

    public static int[] f_String2ArrayInt(this string str, string strSplit = ";")
    {
        // Each item goes through atoi, so "" becomes {0} and "1;x;3" becomes {1, 0, 3}.
        return Array.ConvertAll(f_String2ArrayString(str, strSplit), atoi);
    }

    public static float[] f_String2ArrayFloat(this string str, string strSplit = ";")
    {
        return Array.ConvertAll(f_String2ArrayString(str, strSplit), atof);
    }

    // [iMin, iMax) 的随机整数
    public static int f_GetRand(int iMin, int iMax)
    {
        if (iMax <= iMin)
        {
            // An empty or reversed range such as (5, 5) or (5, 3) returns iMin.
            return iMin;
        }
        return _Rand.Next(iMin, iMax);
    }

    // [fMin, fMax] 的随机数
    public static float f_GetRand(float fMin, float fMax)
    {
        return fMin + (float)_Rand.NextDouble() * (fMax - fMin);
    }

    // 以 fPro (0..1) 的机率返回 true
    public static bool f_CheckRandIsOK_0_1(float fPro)
    {
        // NextDouble is in [0, 1), so 0 never succeeds and 1 always does.
        return _Rand.NextDouble() < fPro;
    }

    // 本地新建记录的键: 从启动时刻 (2020 年起每秒 4 个) 起递增, 前后两次运行的键不重复
    public static int f_CreateKeyId()
    {
        return ++_iKeyId;
    }

    // Unix 秒 -> 本地时间
    public static DateTime time_t2DateTime(int iTime)
    {
        return DateTimeOffset.FromUnixTimeSeconds(iTime).LocalDateTime;
    }

    // 从 pos1 走向 pos2 的朝向 (FACE2WAY): 目标在左为 FACE2LEFT, 在右为 FACE2RIGHT, 同一竖线上按 z 为 FACE2UP/FACE2DOWN
    public static int f_CheckPointIsWay(Vector3 pos1, Vector3 pos2)
    {
        float fX = pos1.x - pos2.x;
        if (fX > 0)
        {
            // For example, pos1.x 3 and pos2.x 1 give fX 2, so the result is FACE2LEFT.
            return (int)FACE2WAY.FACE2LEFT;
        }
        if (fX < 0)
        {
            return (int)FACE2WAY.FACE2RIGHT;
        }
        // On an equal x, a greater pos2.z means up; an equal z also falls to FACE2DOWN.
        return pos2.z > pos1.z ? (int)FACE2WAY.FACE2UP : (int)FACE2WAY.FACE2DOWN;
    }

    // 算式求值 (整数结果): + - * / 与括号, 如脚本表的 "(LV*100+50)/2" 换入数值后
    public static int CalcByCalcParenthesesExpression(string strExp)
    {
        int iPos = 0;
        // Spaces are removed first. For example, "(3*100+50)/2" evaluates the parentheses to 350
        // and divides to 175; "7/2" gives 3.5, which the cast truncates to 3.
        double dValue = CalcSum(strExp.Replace(" ", string.Empty), ref iPos);
        return (int)dValue;
    }

    static double CalcSum(string s, ref int iPos)
    {
        double dValue = CalcProduct(s, ref iPos);
        // Operators of the same level fold left to right, so "10-3-2" is (10-3)-2 = 5.
        while (iPos < s.Length && (s[iPos] == '+' || s[iPos] == '-'))
        {
            char c = s[iPos++];
            double d = CalcProduct(s, ref iPos);
            dValue = c == '+' ? dValue + d : dValue - d;
        }
        return dValue;
    }

    static double CalcProduct(string s, ref int iPos)
    {
        double dValue = CalcFactor(s, ref iPos);
        while (iPos < s.Length && (s[iPos] == '*' || s[iPos] == '/'))
        {
            char c = s[iPos++];
            double d = CalcFactor(s, ref iPos);
            dValue = c == '*' ? dValue * d : dValue / d;
        }
        return dValue;
    }

    static double CalcFactor(string s, ref int iPos)
    {
        // Unary minus recurses, so "-(2+3)" gives -5 and "--4" gives 4.
        if (s[iPos] == '-')
        {
            iPos++;
            return -CalcFactor(s, ref iPos);
        }
        if (s[iPos] == '(')
        {
            iPos++;
            double dValue = CalcSum(s, ref iPos);
            iPos++;   // ')'
            return dValue;
        }
        int iStart = iPos;
        while (iPos < s.Length && (char.IsDigit(s[iPos]) || s[iPos] == '.'))
        {
            iPos++;
        }
        // A factor with no digits, as in "2+*3", hands an empty string to Parse, which throws
        // FormatException; input that ends after an operator, such as "2+", throws
        // IndexOutOfRangeException at s[iPos] instead.
        return double.Parse(s.Substring(iStart, iPos - iStart), CultureInfo.InvariantCulture);
    }
}
