/*
 * Splits one tab-separated line into cells and hands them out in order through a cursor. Each Pull
 * returns the next cell, and the typed overloads convert it, with the argument only choosing the
 * overload.
 */
using System.Collections.Generic;
using System;

public class DataRow : List<string> {
    private int m_iPullIndex;

    public DataRow(string data) : base(data.Split('\t')) { }

    public string Pull() {
        // Throws ArgumentOutOfRangeException once every cell has been read.
        return this[m_iPullIndex++];
    }

    public byte Pull(byte t) {
        return Convert.ToByte(Pull());
    }

    public float Pull(float t) {
        return Convert.ToSingle(Pull());
    }

    public long Pull(long t) {
        return Convert.ToInt64(Pull());
    }

    public float[] Pull(float[] t) {
        string[] strArr = Pull().Split(',');
        float[] fArr = new float[strArr.Length];
        for (int i = 0; i < strArr.Length; i++) { fArr[i] = float.Parse(strArr[i]); }
        return fArr;
    }

    public int[] Pull(int[] t) {
        // An empty cell splits into one empty token, which int.Parse rejects.
        string[] strArr = Pull().Split(',');
        int[] fArr = new int[strArr.Length];
        for (int i = 0; i < strArr.Length; i++) { fArr[i] = int.Parse(strArr[i]); }
        return fArr;
    }

    public string[] Pull(string[] t) {
        return Pull().Split(',');
    }

    public bool Pull(bool t) {
        // Pull(1) resolves to the int overload, so the cell is read as an integer: 0 gives false
        // and any other number gives true.
        return Convert.ToBoolean(Pull(1));
    }

    public int Pull(int t) {
        return Convert.ToInt32(Pull());
    }

    public Enum Pull(Enum t) {
        return (Enum)Enum.Parse(t.GetType(), Pull());
    }
}
