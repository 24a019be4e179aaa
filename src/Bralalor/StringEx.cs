/*
 * Static string helpers that extract text between delimiters, split on one or several separators,
 * parse hex digits and trim a suffix, plus EventArgs wrappers that carry one or two values. The
 * split methods scan left to right with IndexOf and emit only pieces that are followed by a
 * separator, so any text after the last separator is not returned.
 */
using System;
using System.Collections;
using System.Collections.Generic;


namespace Bralalor
{
    /// <summary>
    /// 目标字符串拓展
    /// </summary>
    public static class StringEx
    {
        /// <summary>
        /// 解析分割字符串
        /// </summary>
        /// <param name="s">字符串</param>
        /// <param name="frontSeperator">左分界符串</param>
        /// <param name="backSeperator">右分界符串</param>
        /// <returns>分割完成的字符串数组</returns>

        public static string[] Split(string s, string frontSeperator, string backSeperator)
        {
            int indexPos = 0;
            ArrayList arrayList = new ArrayList();
            while (true)
            {
                // The piece starts one character after the front delimiter's index. For example,
                // "[a][bc]x[" with "[" and "]" yields {"a","bc"}; the final "[" has no closing "]"
                // and ends the loop.
                int beginIndex = s.IndexOf(frontSeperator, indexPos);
                if (beginIndex + 1 > s.Length || beginIndex == -1)
                {
                    break;
                }

                // The back delimiter is searched from the character after the front one. If both
                // delimiters are "|", then "|x|y|" yields only "x", because the closing bar of "x"
                // is consumed and "y" has no bar before it.
                int tempEndIndex = s.IndexOf(backSeperator, beginIndex + 1);
                if (tempEndIndex == -1)
                {
                    break;
                }
                string tempStr = s.Substring(beginIndex + 1, tempEndIndex - beginIndex - 1);
                arrayList.Add(tempStr);
                // The next search resumes one character after the start of the back delimiter.
                indexPos = tempEndIndex + 1;
            }
            string[] returnStr = new string[arrayList.Count];
            arrayList.CopyTo(returnStr);
            return returnStr;
        }

        /// <summary>
        /// 使用某个分隔字符分隔字符串
        /// </summary>
        /// <param name="s">字符串</param>
        /// <param name="seperator">分隔符</param>
        /// <returns>分割后的数组</returns>
        public static string[] Split(string s, string seperator)
        {
            List<string> resultList = new List<string>();

            int indexPos = 0;
            while (true)
            {
                // For example, "a,b,,c" with "," yields {"a","b",""}: each piece ends at a
                // separator, and the trailing "c" is dropped.
                int nextPos = s.IndexOf(seperator, indexPos);
                if (nextPos == -1)
                {
                    break;
                }
                else
                {
                    resultList.Add(s.Substring(indexPos, nextPos - indexPos));
                    // Skips the full separator length, so separators longer than one character are
                    // handled.
                    indexPos = nextPos + seperator.Length;
                }
            }

            return resultList.ToArray();
        }

        /// <summary>
        /// 使用一组分隔字符分隔字符串
        /// </summary>
        /// <param name="target">需要被分割的字符串</param>
        /// <param name="seperators">一组分割字符串</param>
        /// <param name="length">分割完有效字符长度</param>
        public static string[] Split(string target, string[] seperators, out int length)
        {
            List<string> result = new List<string>();

            int start = 0;
            while (true)
            {
                int nextPos = -1;
                // minNextPos stays at int.MaxValue when no separator is found from start, and that
                // ends the loop.
                int minNextPos = int.MaxValue;

                string seperator = null;
                foreach (string s in seperators)
                {
                    nextPos = target.IndexOf(s, start);
                    // The earliest match wins. On a tie, the separator listed first in seperators
                    // is kept, because the comparison is strict.
                    if (nextPos != -1 && nextPos < minNextPos)
                    {
                        minNextPos = nextPos;
                        seperator = s;
                    }
                }

                if (minNextPos == int.MaxValue)
                {
                    break;
                }
                else
                {
                    result.Add(target.Substring(start, minNextPos - start));
                    start = minNextPos + seperator.Length;
                }
            }

            // length is the number of characters consumed up to the end of the last separator, or
            // 0 if none was found. For example, "ab;c,d" with {",",";"} returns {"ab","c"} with
            // length 5, leaving "d" unconsumed.
            length = start;
            return result.ToArray();
        }

        /// <summary>
        /// 算16进制值
        /// 可进行类似这种运算 ： byte b = 0xa1;
        /// </summary>
        /// <param name="valueString">十六进制字符串</param>
        public static int CaculateXdigitValue(string valueString)
        {
            int sum = 0;

            for (int i = 0; i < valueString.Length; i++)
            {
                // Shifts the running value one hex digit left before adding the next one. For
                // example, "a1" gives 10, then 10*16+1 = 161; an empty string returns 0.
                sum *= 16;
                char cha = valueString[i];
                cha = char.ToUpper(cha);
                if (char.IsNumber(cha))
                {
                    sum += cha - '0';
                }
                else if (cha >= 'A' && cha < 'G')
                {
                    sum += cha - 'A' + 10;
                }
                else
                {
                    // Any character that is not a digit or A to F, in either case, aborts parsing.
                    throw new Exception("非法的字符");
                }

            }

            return sum;
        }

        public static string TrimEnd(string target, string trimStr)
        {
            // Removes only one occurrence of trimStr, and only when it ends the string. For
            // example, "abcc" with "c" returns "abc"; otherwise target is returned unchanged.
            int pos = target.LastIndexOf(trimStr);
            if (pos != -1 && pos + trimStr.Length == target.Length)
            {
                return target.Substring(0, pos);
            }
            return target;
        }
    }

    /// <summary>
    /// EventArgs carrying a single value that is fixed at construction and read through Param.
    /// </summary>
    public class TEventArgs<ParamType> : EventArgs
    {
        ParamType param;

        public TEventArgs(ParamType param)
        {
            this.param = param;
        }

        public ParamType Param
        {
            get { return param; }
        }
    }

    /// <summary>
    /// EventArgs carrying two values that are fixed at construction and read through Param1 and
    /// Param2.
    /// </summary>
    public class TEventArgs<Param1Type, Param2Type> : EventArgs
    {
        Param1Type param1;
        Param2Type param2;

        public TEventArgs(Param1Type param1, Param2Type param2)
        {
            this.param1 = param1;
            this.param2 = param2;
        }

        public Param1Type Param1
        {
            get { return param1; }
        }

        public Param2Type Param2
        {
            get { return param2; }
        }
    }
}
