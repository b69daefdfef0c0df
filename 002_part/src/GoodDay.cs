/*
 * Keeps one primitive value as two copies whose bits are scattered in different orders, and reads
 * it back only when both copies agree. SetValue splits the value into bits and writes each bit
 * into two 64-element int arrays. The positions come from a randomly chosen row of static
 * permutation tables, with a separate table for each copy. GetValue rebuilds both copies through
 * the same row and returns the constructor's default if they differ. InitPattern fills the tables
 * and bit masks and must run before any SetValue or GetValue on the same closed generic type.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Supported T are int, uint, float, double, char, short, ushort and byte. Each maps to a width of
/// 1, 2, 4 or 8 bytes, which selects the table pair and the switch case used by both GetValue and
/// SetValue.
/// </summary>
public class GoodDay <T>
{
    /// <summary>
    /// Row of the permutation tables picked by the last SetValue, and GetValue must read with that
    /// same row. It starts at 0 with zeroed arrays, so a GetValue before any SetValue rebuilds two
    /// zeros that match and returns zero of T, not m_DefaultValue.
    /// </summary>
    int m_CurPattern;
    /// <summary>
    /// Returned by GetValue only when the two rebuilt copies differ. It is never written into the
    /// bit arrays.
    /// </summary>
    T m_DefaultValue;

    /// <summary>
    /// One element per bit, holding 0 or 1, except that the top bit of a 4-byte value is stored as
    /// 255 (see GetBitData). Because each table row is a permutation of 0..width-1, only the first
    /// 8, 16, 32 or 64 elements are used. m_bData2 holds the second copy under an independently
    /// shuffled row.
    /// </summary>
    int[] m_bData1 = new int[64];
    int[] m_bData2 = new int[64];

    /// <summary>
    /// Leaves both data arrays zeroed and stores nothing, so the value stays zero until SetValue is
    /// called.
    /// </summary>
    public GoodDay(T defaultValue)
    {
        m_CurPattern = 0;
        m_DefaultValue = defaultValue;
    }

    static int m_sb_ptrpattern = 0;
    /// <summary>
    /// Single-bit masks, 1 &lt;&lt; i for i = 0..31, read by GetBitData. Until InitPattern fills
    /// them, every mask is 0 and every extracted bit is 0.
    /// </summary>
    static int[] m_sbBitData = new int[32];
    /// <summary>
    /// Entry [row, bit] names the element of the data array that holds that bit. Pattern1 tables
    /// address m_bData1 and Pattern2 tables address m_bData2. They are typed char but hold small
    /// indices used directly as array subscripts. As static fields of a generic class, each closed
    /// type such as GoodDay&lt;int&gt; or GoodDay&lt;float&gt; has its own set, so InitPattern is
    /// needed per T.
    /// </summary>
    static char[,] m_sbBitPattern1_1Byte = new char[64, 8];
    static char[,] m_sbBitPattern2_1Byte = new char[64, 8];
    static char[,] m_sbBitPattern1_2Byte = new char[64, 16];
    static char[,] m_sbBitPattern2_2Byte = new char[64, 16];
    static char[,] m_sbBitPattern1_4Byte = new char[64, 32];
    static char[,] m_sbBitPattern2_4Byte = new char[64, 32];
    /// <summary>
    /// Only the double path (width 8) uses these 64-column tables.
    /// </summary>
    static char[,] m_sbBitPattern1_8Byte = new char[64, 64];
    static char[,] m_sbBitPattern2_8Byte = new char[64, 64];

    /// <summary>
    /// Builds 64 rows for each width by shuffling 0..width-1 separately for the two copies, so a
    /// bit's position in m_bData1 generally differs from its position in m_bData2. Calling it again
    /// after values are stored replaces the rows those values were scattered with. A later GetValue
    /// then reads bits in a new order, and if the two copies no longer agree it returns the
    /// default.
    /// </summary>
    public static void InitPattern()
    {
        m_sb_ptrpattern = UnityEngine.Random.Range(0, 64);

        int i = 0;
        int j = 0;

        List<int> listPattern1 = new List<int>();
        List<int> listPattern2 = new List<int>();

        // For example, i = 3 gives mask 8, so GetBitData(x, 3) isolates the fourth bit.
        for (i = 0; i < 32; i++)
        {
            m_sbBitData[i] =  1 << i;
        }

        // The lists are refilled with 0..7 for every row, so each row is a complete permutation
        // with no repeats. GetValue relies on this to recover every bit from a distinct element.
        for (i = 0; i < 64; i++)
        {
            listPattern1.Clear();
            listPattern2.Clear();

            for (j = 0; j < 8; j++)
            {
                listPattern1.Add(j);
                listPattern2.Add(j);
            }
            // Two separate shuffles give the two copies different layouts within the same row
            // index.
            Shuffle(listPattern1);
            Shuffle(listPattern2);

            for (j = 0; j < 8; j++)
            {
                m_sbBitPattern1_1Byte[i, j] = (char)(listPattern1[j]);
                m_sbBitPattern2_1Byte[i, j] = (char)(listPattern2[j]);
            }
        }

        // Same construction as above for the 16-bit width used by char, short and ushort.
        for (i = 0; i < 64; i++)
        {
            listPattern1.Clear();
            listPattern2.Clear();

            for (j = 0; j < 16; j++)
            {
                listPattern1.Add(j);
                listPattern2.Add(j);
            }
            Shuffle(listPattern1);
            Shuffle(listPattern2);

            for (j = 0; j < 16; j++)
            {
                m_sbBitPattern1_2Byte[i, j] = (char)(listPattern1[j]);
                m_sbBitPattern2_2Byte[i, j] = (char)(listPattern2[j]);
            }
        }

        // Same construction for the 32-bit width used by int, uint and float.
        for (i = 0; i < 64; i++)
        {
            listPattern1.Clear();
            listPattern2.Clear();

            for (j = 0; j < 32; j++)
            {
                listPattern1.Add(j);
                listPattern2.Add(j);
            }
            Shuffle(listPattern1);
            Shuffle(listPattern2);

            for (j = 0; j < 32; j++)
            {
                m_sbBitPattern1_4Byte[i, j] = (char)(listPattern1[j]);
                m_sbBitPattern2_4Byte[i, j] = (char)(listPattern2[j]);
            }
        }

        // These lists are cleared at the start of each row, as for the smaller tables.
        for (i = 0; i < 64; i++)
        {
            listPattern1.Clear();
            listPattern2.Clear();
            for (j = 0; j < 64; j++)
            {
                listPattern1.Add(j);
                listPattern2.Add(j);
            }
            Shuffle(listPattern1);
            Shuffle(listPattern2);

            for (j = 0; j < 64; j++)
            {
                m_sbBitPattern1_8Byte[i, j] = (char)(listPattern1[j]);
                m_sbBitPattern2_8Byte[i, j] = (char)(listPattern2[j]);
            }
        }
    }

    /// <summary>
    /// In-place Fisher–Yates shuffle. For n from Count down to 2, it swaps index n-1 with a random
    /// index below n. An empty or one-element list is left unchanged.
    /// </summary>
    public static void Shuffle(List<int> list)
    {
        int n = list.Count;
        System.Random rng = new System.Random();

        while (n > 1)
        {
            // k lies in 0..n-1 before n is decremented. With n = 8, k is drawn from 0..7 and
            // swapped with index 7, which is then fixed for the rest of the loop.
            int k = (rng.Next(0, n) % n);
            n--;
            int value = list[k];
            list[k] = list[n];
            list[n] = value;
        }
    }

    /// <summary>
    /// Rebuilds both copies using the row m_CurPattern and the width of T, then returns the value
    /// only if the copies are equal. The width mapping here must stay identical to the one in
    /// SetValue, or bits will be read from the wrong tables.
    /// </summary>
    public T GetValue()
    {
        // A type not in the list logs an error and keeps width 4, so it goes through the 32-bit
        // path with Convert.ChangeType.
        int len = 4;
        
        if (typeof(T) == typeof(int))
            len = 4;
        else if (typeof(T) == typeof(float))
            len = 4;
        else if (typeof(T) == typeof(uint))
            len = 4;
        else if (typeof(T) == typeof(double))
            len = 8;
        else if (typeof(T) == typeof(char))
            len = 2;
        else if (typeof(T) == typeof(byte))
            len = 1;
        else if (typeof(T) == typeof(short))
            len = 2;
        else if (typeof(T) == typeof(ushort))
            len = 2;
        else
            Debug.LogError("unknown type");

        // Every switch case below overwrites both variables, since len is always 1, 2, 4 or 8 by
        // this point.
        T value1 = (T)Convert.ChangeType(0, typeof(T));
        T value2 = (T)Convert.ChangeType(0, typeof(T));

        switch (    len)
        {
            case 1:
                byte uValue_1byte_1 = 0;
                byte uValue_1byte_2 = 0;

                // Bit i of the result comes from m_bData1 at element pattern[row, i]. For example,
                // if the row starts 5, 2, then bit 0 is read from m_bData1[5] and bit 1 from
                // m_bData1[2]. These are exactly the elements SetValue wrote bits 0 and 1 into.
                uValue_1byte_1 = (byte)(   m_bData1[   m_sbBitPattern1_1Byte[m_CurPattern, 0]] | 
                                        m_bData1[   m_sbBitPattern1_1Byte[m_CurPattern, 1]] << 1 | 
                                        m_bData1[   m_sbBitPattern1_1Byte[m_CurPattern, 2]] << 2 | 
                                        m_bData1[   m_sbBitPattern1_1Byte[m_CurPattern, 3]] << 3 |
                                        m_bData1[   m_sbBitPattern1_1Byte[m_CurPattern, 4]] << 4 | 
                                        m_bData1[   m_sbBitPattern1_1Byte[m_CurPattern, 5]] << 5 | 
                                        m_bData1[   m_sbBitPattern1_1Byte[m_CurPattern, 6]] << 6 |
                                        m_bData1[   m_sbBitPattern1_1Byte[m_CurPattern, 7]] << 7);

                // Same reconstruction for the second copy, through its own table, so it reads
                // different elements of m_bData2.
                uValue_1byte_2 = (byte)(   m_bData2[   m_sbBitPattern2_1Byte[m_CurPattern, 0]] | 
                                        m_bData2[   m_sbBitPattern2_1Byte[m_CurPattern, 1]] << 1 | 
                                        m_bData2[   m_sbBitPattern2_1Byte[m_CurPattern, 2]] << 2 | 
                                        m_bData2[   m_sbBitPattern2_1Byte[m_CurPattern, 3]] << 3 |
                                        m_bData2[   m_sbBitPattern2_1Byte[m_CurPattern, 4]] << 4 | 
                                        m_bData2[   m_sbBitPattern2_1Byte[m_CurPattern, 5]] << 5 | 
                                        m_bData2[   m_sbBitPattern2_1Byte[m_CurPattern, 6]] << 6 |
                                        m_bData2[   m_sbBitPattern2_1Byte[m_CurPattern, 7]] << 7);

                // The byte is converted to T, which on this path is byte.
                value1 = (T)Convert.ChangeType(uValue_1byte_1, typeof(T));
                value2 = (T)Convert.ChangeType(uValue_1byte_2, typeof(T));
                break;
                
            case 2:
                short wValue_2byte1 = 0;
                short wValue_2byte2 = 0;

                // The 16 bits are gathered in an int and truncated to short. 0xFFFF becomes -1 at
                // this step.
                wValue_2byte1 = (   short)(m_bData1[   m_sbBitPattern1_2Byte[m_CurPattern, 0]] | 
                                        m_bData1[   m_sbBitPattern1_2Byte[m_CurPattern, 1]] << 1 | 
                                        m_bData1[   m_sbBitPattern1_2Byte[m_CurPattern, 2]] << 2 | 
                                        m_bData1[   m_sbBitPattern1_2Byte[m_CurPattern, 3]] << 3 |
                                        m_bData1[   m_sbBitPattern1_2Byte[m_CurPattern, 4]] << 4 | 
                                        m_bData1[   m_sbBitPattern1_2Byte[m_CurPattern, 5]] << 5 | 
                                        m_bData1[   m_sbBitPattern1_2Byte[m_CurPattern, 6]] << 6 |
                                        m_bData1[   m_sbBitPattern1_2Byte[m_CurPattern, 7]] << 7 |
                                        m_bData1[   m_sbBitPattern1_2Byte[m_CurPattern, 8]] << 8 |
                                        m_bData1[   m_sbBitPattern1_2Byte[m_CurPattern, 9]] << 9 |
                                        m_bData1[   m_sbBitPattern1_2Byte[m_CurPattern, 10]] << 10 |
                                        m_bData1[   m_sbBitPattern1_2Byte[m_CurPattern, 11]] << 11 |
                                        m_bData1[   m_sbBitPattern1_2Byte[m_CurPattern, 12]] << 12 |
                                        m_bData1[   m_sbBitPattern1_2Byte[m_CurPattern, 13]] << 13 |
                                        m_bData1[   m_sbBitPattern1_2Byte[m_CurPattern, 14]] << 14 |
                                        m_bData1[   m_sbBitPattern1_2Byte[m_CurPattern, 15]] << 15);

                wValue_2byte2 = (short)(   m_bData2[   m_sbBitPattern2_2Byte[m_CurPattern, 0]] | 
                                        m_bData2[   m_sbBitPattern2_2Byte[m_CurPattern, 1]] << 1 | 
                                        m_bData2[   m_sbBitPattern2_2Byte[m_CurPattern, 2]] << 2 | 
                                        m_bData2[   m_sbBitPattern2_2Byte[m_CurPattern, 3]] << 3 |
                                        m_bData2[   m_sbBitPattern2_2Byte[m_CurPattern, 4]] << 4 | 
                                        m_bData2[   m_sbBitPattern2_2Byte[m_CurPattern, 5]] << 5 | 
                                        m_bData2[   m_sbBitPattern2_2Byte[m_CurPattern, 6]] << 6 |
                                        m_bData2[   m_sbBitPattern2_2Byte[m_CurPattern, 7]] << 7 |
                                        m_bData2[   m_sbBitPattern2_2Byte[m_CurPattern, 8]] << 8 |
                                        m_bData2[   m_sbBitPattern2_2Byte[m_CurPattern, 9]] << 9 |
                                        m_bData2[   m_sbBitPattern2_2Byte[m_CurPattern, 10]] << 10 |
                                        m_bData2[   m_sbBitPattern2_2Byte[m_CurPattern, 11]] << 11 |
                                        m_bData2[   m_sbBitPattern2_2Byte[m_CurPattern, 12]] << 12 |
                                        m_bData2[   m_sbBitPattern2_2Byte[m_CurPattern, 13]] << 13 |
                                        m_bData2[   m_sbBitPattern2_2Byte[m_CurPattern, 14]] << 14 |
                                        m_bData2[   m_sbBitPattern2_2Byte[m_CurPattern, 15]] << 15);

                // For short, the short is widened to int with its sign, so 0xFFFF yields -1. For
                // ushort and char it is reinterpreted as ushort, so 0xFFFF yields 65535, which
                // ChangeType turns into ushort 65535 or char U+FFFF. Passing the signed -1 to a
                // ushort or char conversion would throw, because Convert rejects out-of-range
                // values.
                value1 = (T)Convert.ChangeType(typeof(T) == typeof(short) ? (int)wValue_2byte1 : (ushort)wValue_2byte1, typeof(T));
                value2 = (T)Convert.ChangeType(typeof(T) == typeof(short) ? (int)wValue_2byte2 : (ushort)wValue_2byte2, typeof(T));
                break;

            case 4:
                int dwValue_4byte1 = 0;
                int dwValue_4byte2 = 0;

                // Shifting by 31 places a bit in the sign position, so values with bit 31 set come
                // out negative. A stored 255 shifted left by 31 keeps only its low bit in an int,
                // which still yields 0x80000000.
                dwValue_4byte1 = (int)(   m_bData1[   m_sbBitPattern1_4Byte[m_CurPattern, 0]] | 
                                        m_bData1[   m_sbBitPattern1_4Byte[m_CurPattern, 1]] << 1 | 
                                        m_bData1[   m_sbBitPattern1_4Byte[m_CurPattern, 2]] << 2 | 
                                        m_bData1[   m_sbBitPattern1_4Byte[m_CurPattern, 3]] << 3 |
                                        m_bData1[   m_sbBitPattern1_4Byte[m_CurPattern, 4]] << 4 | 
                                        m_bData1[   m_sbBitPattern1_4Byte[m_CurPattern, 5]] << 5 | 
                                        m_bData1[   m_sbBitPattern1_4Byte[m_CurPattern, 6]] << 6 |
                                        m_bData1[   m_sbBitPattern1_4Byte[m_CurPattern, 7]] << 7 |
                                        m_bData1[   m_sbBitPattern1_4Byte[m_CurPattern, 8]] << 8 |
                                        m_bData1[   m_sbBitPattern1_4Byte[m_CurPattern, 9]] << 9 |
                                        m_bData1[   m_sbBitPattern1_4Byte[m_CurPattern, 10]] << 10 |
                                        m_bData1[   m_sbBitPattern1_4Byte[m_CurPattern, 11]] << 11 |
                                        m_bData1[   m_sbBitPattern1_4Byte[m_CurPattern, 12]] << 12 |
                                        m_bData1[   m_sbBitPattern1_4Byte[m_CurPattern, 13]] << 13 |
                                        m_bData1[   m_sbBitPattern1_4Byte[m_CurPattern, 14]] << 14 |
                                        m_bData1[   m_sbBitPattern1_4Byte[m_CurPattern, 15]] << 15 |
                                        m_bData1[   m_sbBitPattern1_4Byte[m_CurPattern, 16]] << 16 |
                                        m_bData1[   m_sbBitPattern1_4Byte[m_CurPattern, 17]] << 17 |
                                        m_bData1[   m_sbBitPattern1_4Byte[m_CurPattern, 18]] << 18 |
                                        m_bData1[   m_sbBitPattern1_4Byte[m_CurPattern, 19]] << 19 |
                                        m_bData1[   m_sbBitPattern1_4Byte[m_CurPattern, 20]] << 20 |
                                        m_bData1[   m_sbBitPattern1_4Byte[m_CurPattern, 21]] << 21 |
                                        m_bData1[   m_sbBitPattern1_4Byte[m_CurPattern, 22]] << 22 |
                                        m_bData1[   m_sbBitPattern1_4Byte[m_CurPattern, 23]] << 23 |
                                        m_bData1[   m_sbBitPattern1_4Byte[m_CurPattern, 24]] << 24 |
                                        m_bData1[   m_sbBitPattern1_4Byte[m_CurPattern, 25]] << 25 |
                                        m_bData1[   m_sbBitPattern1_4Byte[m_CurPattern, 26]] << 26 |
                                        m_bData1[   m_sbBitPattern1_4Byte[m_CurPattern, 27]] << 27 |
                                        m_bData1[   m_sbBitPattern1_4Byte[m_CurPattern, 28]] << 28 |
                                        m_bData1[   m_sbBitPattern1_4Byte[m_CurPattern, 29]] << 29 |
                                        m_bData1[   m_sbBitPattern1_4Byte[m_CurPattern, 30]] << 30 |
                                        m_bData1[   m_sbBitPattern1_4Byte[m_CurPattern, 31]] << 31);

                dwValue_4byte2 = (       m_bData2[   m_sbBitPattern2_4Byte[m_CurPattern, 0]] | 
                                        m_bData2[   m_sbBitPattern2_4Byte[m_CurPattern, 1]] << 1 | 
                                        m_bData2[   m_sbBitPattern2_4Byte[m_CurPattern, 2]] << 2 | 
                                        m_bData2[   m_sbBitPattern2_4Byte[m_CurPattern, 3]] << 3 |
                                        m_bData2[   m_sbBitPattern2_4Byte[m_CurPattern, 4]] << 4 | 
                                        m_bData2[   m_sbBitPattern2_4Byte[m_CurPattern, 5]] << 5 | 
                                        m_bData2[   m_sbBitPattern2_4Byte[m_CurPattern, 6]] << 6 |
                                        m_bData2[   m_sbBitPattern2_4Byte[m_CurPattern, 7]] << 7 |
                                        m_bData2[   m_sbBitPattern2_4Byte[m_CurPattern, 8]] << 8 |
                                        m_bData2[   m_sbBitPattern2_4Byte[m_CurPattern, 9]] << 9 |
                                        m_bData2[   m_sbBitPattern2_4Byte[m_CurPattern, 10]] << 10 |
                                        m_bData2[   m_sbBitPattern2_4Byte[m_CurPattern, 11]] << 11 |
                                        m_bData2[   m_sbBitPattern2_4Byte[m_CurPattern, 12]] << 12 |
                                        m_bData2[   m_sbBitPattern2_4Byte[m_CurPattern, 13]] << 13 |
                                        m_bData2[   m_sbBitPattern2_4Byte[m_CurPattern, 14]] << 14 |
                                        m_bData2[   m_sbBitPattern2_4Byte[m_CurPattern, 15]] << 15 |
                                        m_bData2[   m_sbBitPattern2_4Byte[m_CurPattern, 16]] << 16 |
                                        m_bData2[   m_sbBitPattern2_4Byte[m_CurPattern, 17]] << 17 |
                                        m_bData2[   m_sbBitPattern2_4Byte[m_CurPattern, 18]] << 18 |
                                        m_bData2[   m_sbBitPattern2_4Byte[m_CurPattern, 19]] << 19 |
                                        m_bData2[   m_sbBitPattern2_4Byte[m_CurPattern, 20]] << 20 |
                                        m_bData2[   m_sbBitPattern2_4Byte[m_CurPattern, 21]] << 21 |
                                        m_bData2[   m_sbBitPattern2_4Byte[m_CurPattern, 22]] << 22 |
                                        m_bData2[   m_sbBitPattern2_4Byte[m_CurPattern, 23]] << 23 |
                                        m_bData2[   m_sbBitPattern2_4Byte[m_CurPattern, 24]] << 24 |
                                        m_bData2[   m_sbBitPattern2_4Byte[m_CurPattern, 25]] << 25 |
                                        m_bData2[   m_sbBitPattern2_4Byte[m_CurPattern, 26]] << 26 |
                                        m_bData2[   m_sbBitPattern2_4Byte[m_CurPattern, 27]] << 27 |
                                        m_bData2[   m_sbBitPattern2_4Byte[m_CurPattern, 28]] << 28 |
                                        m_bData2[   m_sbBitPattern2_4Byte[m_CurPattern, 29]] << 29 |
                                        m_bData2[   m_sbBitPattern2_4Byte[m_CurPattern, 30]] << 30 |
                                        m_bData2[   m_sbBitPattern2_4Byte[m_CurPattern, 31]] << 31);

                // For uint, the int bits are reinterpreted, so -1 becomes 4294967295 in the
                // default unchecked context. For float, the four bytes of the int are read back as
                // a single, undoing the conversion in SetValue. For int, ChangeType leaves the
                // value as it is.
                value1 = (T)(typeof(T) == typeof(uint) ? (object)(uint)dwValue_4byte1 : typeof(T) == typeof(float) ? BitConverter.ToSingle(BitConverter.GetBytes(dwValue_4byte1), 0) : Convert.ChangeType(dwValue_4byte1, typeof(T)));
                value2 = (T)(typeof(T) == typeof(uint) ? (object)(uint)dwValue_4byte2 : typeof(T) == typeof(float) ? BitConverter.ToSingle(BitConverter.GetBytes(dwValue_4byte2), 0) : Convert.ChangeType(dwValue_4byte2, typeof(T)));
                break;

            // Only double maps to width 8, so the casts through object below unbox correctly.
            case 8:
                long qValue_8byte1 = 0;
                long qValue_8byte2 = 0;

                // A loop replaces the unrolled expressions. It follows the same rule: bit b comes
                // from the element named by column b of the row.
                for (int b = 0; b < 64; b++)
                {
                    // The cast to long must come before the shift. An int shift uses only the low
                    // five bits of the count, so b = 40 would act like 8 and overlap earlier bits.
                    qValue_8byte1 |= (long)m_bData1[m_sbBitPattern1_8Byte[m_CurPattern, b]] << b;
                    qValue_8byte2 |= (long)m_bData2[m_sbBitPattern2_8Byte[m_CurPattern, b]] << b;
                }

                // The 64 rebuilt bits are reinterpreted as an IEEE 754 double, the inverse of
                // DoubleToInt64Bits in SetValue.
                value1 = (T)(object)BitConverter.Int64BitsToDouble(qValue_8byte1);
                value2 = (T)(object)BitConverter.Int64BitsToDouble(qValue_8byte2);
                break;
        }

        // The default comparer calls Equals. For float and double this treats NaN as equal to NaN,
        // so a stored NaN is returned rather than replaced by the default.
        if (!EqualityComparer<T>.Default.Equals(value1, value2))
            return m_DefaultValue;
  
        // The copies match, so either one could be returned.
        return value1;
    }

    /// <summary>
    /// Returns bit `bit` of ivalue: 0 or 1 for bits 0..30. For bit 31 the mask is int.MinValue, so
    /// a set sign bit gives -1 after the arithmetic shift and 255 after the byte cast. GetValue
    /// still rebuilds it correctly (see the 4-byte case). A bit outside 0..31 indexes past
    /// m_sbBitData and throws.
    /// </summary>
    public byte GetBitData(int ivalue, int bit)
    {
        return (byte)((ivalue & m_sbBitData[bit]) >> bit);
    }

    /// <summary>
    /// Picks a new row on every call, so storing the same value twice lands its bits on different
    /// elements. Elements left over from earlier stores are never read, because the new row covers
    /// all width elements and every one of them is written below.
    /// </summary>
    public void SetValue(T value)
    {
        // UnityEngine.Random.Range with int arguments excludes the maximum, giving 0..63, one per
        // table row.
        m_CurPattern = UnityEngine.Random.Range(0, 64);

        // Must match the width mapping in GetValue exactly; a mismatch would scatter and gather
        // bits through different tables.
        int len = 4;

        if (typeof(T) == typeof(int))
            len = 4;
        else if (typeof(T) == typeof(float))
            len = 4;
        else if (typeof(T) == typeof(uint))
            len = 4;
        else if (typeof(T) == typeof(double))
            len = 8;
        else if (typeof(T) == typeof(char))
            len = 2;
        else if (typeof(T) == typeof(byte))
            len = 1;
        else if (typeof(T) == typeof(short))
            len = 2;
        else if (typeof(T) == typeof(ushort))
            len = 2;
        else
            Debug.LogError("unknown type");

        switch (   len)
        {
            case 1:
                // On this path T is byte, so unboxing the result of ChangeType as byte succeeds.
                int uValue_1byte = (byte)Convert.ChangeType(value, typeof(T));
                // The chained assignment runs right to left. The bit is stored in m_bData1 at its
                // pattern1 position, then the same value is copied into m_bData2 at its pattern2
                // position, keeping the two copies in step.
                m_bData2[   m_sbBitPattern2_1Byte[m_CurPattern, 0]] = m_bData1[   m_sbBitPattern1_1Byte[m_CurPattern, 0]] = GetBitData(uValue_1byte, 0);
                m_bData2[   m_sbBitPattern2_1Byte[m_CurPattern, 1]] = m_bData1[   m_sbBitPattern1_1Byte[m_CurPattern, 1]] = GetBitData(uValue_1byte, 1);
                m_bData2[   m_sbBitPattern2_1Byte[m_CurPattern, 2]] = m_bData1[   m_sbBitPattern1_1Byte[m_CurPattern, 2]] = GetBitData(uValue_1byte, 2);
                m_bData2[   m_sbBitPattern2_1Byte[m_CurPattern, 3]] = m_bData1[   m_sbBitPattern1_1Byte[m_CurPattern, 3]] = GetBitData(uValue_1byte, 3);
                m_bData2[   m_sbBitPattern2_1Byte[m_CurPattern, 4]] = m_bData1[   m_sbBitPattern1_1Byte[m_CurPattern, 4]] = GetBitData(uValue_1byte, 4);
                m_bData2[   m_sbBitPattern2_1Byte[m_CurPattern, 5]] = m_bData1[   m_sbBitPattern1_1Byte[m_CurPattern, 5]] = GetBitData(uValue_1byte, 5);
                m_bData2[   m_sbBitPattern2_1Byte[m_CurPattern, 6]] = m_bData1[   m_sbBitPattern1_1Byte[m_CurPattern, 6]] = GetBitData(uValue_1byte, 6);
                m_bData2[   m_sbBitPattern2_1Byte[m_CurPattern, 7]] = m_bData1[   m_sbBitPattern1_1Byte[m_CurPattern, 7]] = GetBitData(uValue_1byte, 7);
                break;
            case 2:
                // Converting to int sign-extends short values, so short -2 becomes int -2, whose
                // low 16 bits are 0xFFFE. Bits above 15 are ignored. A char converts to its code,
                // for example 'A' to 65.
                int wValue_2byte = (int)Convert.ChangeType(value, typeof(int));
                // Only bits 0..15 are written. Their order comes from the 2-byte tables shared by
                // char, short and ushort.
                m_bData2[m_sbBitPattern2_2Byte[m_CurPattern, 0]] = m_bData1[m_sbBitPattern1_2Byte[m_CurPattern, 0]] = GetBitData(wValue_2byte, 0);
                m_bData2[m_sbBitPattern2_2Byte[m_CurPattern, 1]] = m_bData1[m_sbBitPattern1_2Byte[m_CurPattern, 1]] = GetBitData(wValue_2byte, 1);
                m_bData2[m_sbBitPattern2_2Byte[m_CurPattern, 2]] = m_bData1[m_sbBitPattern1_2Byte[m_CurPattern, 2]] = GetBitData(wValue_2byte, 2);
                m_bData2[m_sbBitPattern2_2Byte[m_CurPattern, 3]] = m_bData1[m_sbBitPattern1_2Byte[m_CurPattern, 3]] = GetBitData(wValue_2byte, 3);
                m_bData2[m_sbBitPattern2_2Byte[m_CurPattern, 4]] = m_bData1[m_sbBitPattern1_2Byte[m_CurPattern, 4]] = GetBitData(wValue_2byte, 4);
                m_bData2[m_sbBitPattern2_2Byte[m_CurPattern, 5]] = m_bData1[m_sbBitPattern1_2Byte[m_CurPattern, 5]] = GetBitData(wValue_2byte, 5);
                m_bData2[m_sbBitPattern2_2Byte[m_CurPattern, 6]] = m_bData1[m_sbBitPattern1_2Byte[m_CurPattern, 6]] = GetBitData(wValue_2byte, 6);
                m_bData2[m_sbBitPattern2_2Byte[m_CurPattern, 7]] = m_bData1[m_sbBitPattern1_2Byte[m_CurPattern, 7]] = GetBitData(wValue_2byte, 7);
                m_bData2[m_sbBitPattern2_2Byte[m_CurPattern, 8]] = m_bData1[m_sbBitPattern1_2Byte[m_CurPattern, 8]] = GetBitData(wValue_2byte, 8);
                m_bData2[m_sbBitPattern2_2Byte[m_CurPattern, 9]] = m_bData1[m_sbBitPattern1_2Byte[m_CurPattern, 9]] = GetBitData(wValue_2byte, 9);
                m_bData2[m_sbBitPattern2_2Byte[m_CurPattern, 10]] = m_bData1[m_sbBitPattern1_2Byte[m_CurPattern, 10]] = GetBitData(wValue_2byte, 10);
                m_bData2[m_sbBitPattern2_2Byte[m_CurPattern, 11]] = m_bData1[m_sbBitPattern1_2Byte[m_CurPattern, 11]] = GetBitData(wValue_2byte, 11);
                m_bData2[m_sbBitPattern2_2Byte[m_CurPattern, 12]] = m_bData1[m_sbBitPattern1_2Byte[m_CurPattern, 12]] = GetBitData(wValue_2byte, 12);
                m_bData2[m_sbBitPattern2_2Byte[m_CurPattern, 13]] = m_bData1[m_sbBitPattern1_2Byte[m_CurPattern, 13]] = GetBitData(wValue_2byte, 13);
                m_bData2[m_sbBitPattern2_2Byte[m_CurPattern, 14]] = m_bData1[m_sbBitPattern1_2Byte[m_CurPattern, 14]] = GetBitData(wValue_2byte, 14);
                m_bData2[m_sbBitPattern2_2Byte[m_CurPattern, 15]] = m_bData1[m_sbBitPattern1_2Byte[m_CurPattern, 15]] = GetBitData(wValue_2byte, 15);
                break;
            case 4:
                int dwValue_4byte = 0;

                // uint gets its own branch because unboxing its ChangeType result as int would
                // fail.
                if (typeof(T) == typeof(uint))
                {
                    // Reinterprets uint bits as int, for example 4294967295 becomes -1. GetValue
                    // reverses this with a uint cast.
                    dwValue_4byte = (int)((uint)Convert.ChangeType(value, typeof(uint)));
                }
                else
                {
                    // For float, the IEEE 754 bit pattern is stored rather than a rounded integer,
                    // so 1.0f is stored as 0x3F800000 (1065353216). For int, ChangeType returns
                    // the value unchanged.
                    dwValue_4byte = typeof(T) == typeof(float) ? BitConverter.ToInt32(BitConverter.GetBytes((float)(object)value), 0) : (int)Convert.ChangeType(value, typeof(T));
                }

                // GetBitData returns 255 for bit 31 when it is set, so that element may hold 255
                // instead of 1.
                m_bData2[m_sbBitPattern2_4Byte[m_CurPattern, 0]] = m_bData1[m_sbBitPattern1_4Byte[m_CurPattern, 0]] = GetBitData(dwValue_4byte, 0);
                m_bData2[m_sbBitPattern2_4Byte[m_CurPattern, 1]] = m_bData1[m_sbBitPattern1_4Byte[m_CurPattern, 1]] = GetBitData(dwValue_4byte, 1);
                m_bData2[m_sbBitPattern2_4Byte[m_CurPattern, 2]] = m_bData1[m_sbBitPattern1_4Byte[m_CurPattern, 2]] = GetBitData(dwValue_4byte, 2);
                m_bData2[m_sbBitPattern2_4Byte[m_CurPattern, 3]] = m_bData1[m_sbBitPattern1_4Byte[m_CurPattern, 3]] = GetBitData(dwValue_4byte, 3);
                m_bData2[m_sbBitPattern2_4Byte[m_CurPattern, 4]] = m_bData1[m_sbBitPattern1_4Byte[m_CurPattern, 4]] = GetBitData(dwValue_4byte, 4);
                m_bData2[m_sbBitPattern2_4Byte[m_CurPattern, 5]] = m_bData1[m_sbBitPattern1_4Byte[m_CurPattern, 5]] = GetBitData(dwValue_4byte, 5);
                m_bData2[m_sbBitPattern2_4Byte[m_CurPattern, 6]] = m_bData1[m_sbBitPattern1_4Byte[m_CurPattern, 6]] = GetBitData(dwValue_4byte, 6);
                m_bData2[m_sbBitPattern2_4Byte[m_CurPattern, 7]] = m_bData1[m_sbBitPattern1_4Byte[m_CurPattern, 7]] = GetBitData(dwValue_4byte, 7);
                m_bData2[m_sbBitPattern2_4Byte[m_CurPattern, 8]] = m_bData1[m_sbBitPattern1_4Byte[m_CurPattern, 8]] = GetBitData(dwValue_4byte, 8);
                m_bData2[m_sbBitPattern2_4Byte[m_CurPattern, 9]] = m_bData1[m_sbBitPattern1_4Byte[m_CurPattern, 9]] = GetBitData(dwValue_4byte, 9);
                m_bData2[m_sbBitPattern2_4Byte[m_CurPattern, 10]] = m_bData1[m_sbBitPattern1_4Byte[m_CurPattern, 10]] = GetBitData(dwValue_4byte, 10);
                m_bData2[m_sbBitPattern2_4Byte[m_CurPattern, 11]] = m_bData1[m_sbBitPattern1_4Byte[m_CurPattern, 11]] = GetBitData(dwValue_4byte, 11);
                m_bData2[m_sbBitPattern2_4Byte[m_CurPattern, 12]] = m_bData1[m_sbBitPattern1_4Byte[m_CurPattern, 12]] = GetBitData(dwValue_4byte, 12);
                m_bData2[m_sbBitPattern2_4Byte[m_CurPattern, 13]] = m_bData1[m_sbBitPattern1_4Byte[m_CurPattern, 13]] = GetBitData(dwValue_4byte, 13);
                m_bData2[m_sbBitPattern2_4Byte[m_CurPattern, 14]] = m_bData1[m_sbBitPattern1_4Byte[m_CurPattern, 14]] = GetBitData(dwValue_4byte, 14);
                m_bData2[m_sbBitPattern2_4Byte[m_CurPattern, 15]] = m_bData1[m_sbBitPattern1_4Byte[m_CurPattern, 15]] = GetBitData(dwValue_4byte, 15);
                m_bData2[m_sbBitPattern2_4Byte[m_CurPattern, 16]] = m_bData1[m_sbBitPattern1_4Byte[m_CurPattern, 16]] = GetBitData(dwValue_4byte, 16);
                m_bData2[m_sbBitPattern2_4Byte[m_CurPattern, 17]] = m_bData1[m_sbBitPattern1_4Byte[m_CurPattern, 17]] = GetBitData(dwValue_4byte, 17);
                m_bData2[m_sbBitPattern2_4Byte[m_CurPattern, 18]] = m_bData1[m_sbBitPattern1_4Byte[m_CurPattern, 18]] = GetBitData(dwValue_4byte, 18);
                m_bData2[m_sbBitPattern2_4Byte[m_CurPattern, 19]] = m_bData1[m_sbBitPattern1_4Byte[m_CurPattern, 19]] = GetBitData(dwValue_4byte, 19);
                m_bData2[m_sbBitPattern2_4Byte[m_CurPattern, 20]] = m_bData1[m_sbBitPattern1_4Byte[m_CurPattern, 20]] = GetBitData(dwValue_4byte, 20);
                m_bData2[m_sbBitPattern2_4Byte[m_CurPattern, 21]] = m_bData1[m_sbBitPattern1_4Byte[m_CurPattern, 21]] = GetBitData(dwValue_4byte, 21);
                m_bData2[m_sbBitPattern2_4Byte[m_CurPattern, 22]] = m_bData1[m_sbBitPattern1_4Byte[m_CurPattern, 22]] = GetBitData(dwValue_4byte, 22);
                m_bData2[m_sbBitPattern2_4Byte[m_CurPattern, 23]] = m_bData1[m_sbBitPattern1_4Byte[m_CurPattern, 23]] = GetBitData(dwValue_4byte, 23);
                m_bData2[m_sbBitPattern2_4Byte[m_CurPattern, 24]] = m_bData1[m_sbBitPattern1_4Byte[m_CurPattern, 24]] = GetBitData(dwValue_4byte, 24);
                m_bData2[m_sbBitPattern2_4Byte[m_CurPattern, 25]] = m_bData1[m_sbBitPattern1_4Byte[m_CurPattern, 25]] = GetBitData(dwValue_4byte, 25);
                m_bData2[m_sbBitPattern2_4Byte[m_CurPattern, 26]] = m_bData1[m_sbBitPattern1_4Byte[m_CurPattern, 26]] = GetBitData(dwValue_4byte, 26);
                m_bData2[m_sbBitPattern2_4Byte[m_CurPattern, 27]] = m_bData1[m_sbBitPattern1_4Byte[m_CurPattern, 27]] = GetBitData(dwValue_4byte, 27);
                m_bData2[m_sbBitPattern2_4Byte[m_CurPattern, 28]] = m_bData1[m_sbBitPattern1_4Byte[m_CurPattern, 28]] = GetBitData(dwValue_4byte, 28);
                m_bData2[m_sbBitPattern2_4Byte[m_CurPattern, 29]] = m_bData1[m_sbBitPattern1_4Byte[m_CurPattern, 29]] = GetBitData(dwValue_4byte, 29);
                m_bData2[m_sbBitPattern2_4Byte[m_CurPattern, 30]] = m_bData1[m_sbBitPattern1_4Byte[m_CurPattern, 30]] = GetBitData(dwValue_4byte, 30);
                m_bData2[m_sbBitPattern2_4Byte[m_CurPattern, 31]] = m_bData1[m_sbBitPattern1_4Byte[m_CurPattern, 31]] = GetBitData(dwValue_4byte, 31);
                break;
            // Double is handled with a loop rather than unrolled lines. It writes its own 0/1 bits
            // instead of calling GetBitData, whose masks only reach bit 31.
            case 8:
                // Takes the raw 64-bit pattern of the double, for example 1.0 gives
                // 0x3FF0000000000000, so the exact value, including NaN and signed zero, can be
                // rebuilt.
                long qValue_8byte = BitConverter.DoubleToInt64Bits((double)(object)value);
                // Masking with 1 after the shift yields exactly 0 or 1, even for negative patterns
                // whose arithmetic shift fills the high bits with ones.
                for (int b = 0; b < 64; b++)
                    m_bData2[m_sbBitPattern2_8Byte[m_CurPattern, b]] = m_bData1[m_sbBitPattern1_8Byte[m_CurPattern, b]] = (int)((qValue_8byte >> b) & 1);
                break;
        }
    }
}
