/*
 * Static helpers for a simple binary format. Each Get reader decodes a value from the front of a
 * byte list and removes those bytes, so successive calls walk the buffer in order, while the
 * GetBytes writers produce matching bytes. Numbers go through BitConverter and so use the
 * machine's byte order.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class BinStream {
    public static bool GetBool(List<byte> _lst) {
        bool n = BitConverter.ToBoolean(_lst.ToArray(), 0);
        _lst.RemoveRange(0, 1);
        return n;
    }

    /// <summary>
    /// ToArray copies the whole remaining list on each read. If fewer than 4 bytes remain,
    /// BitConverter throws before RemoveRange runs, which leaves the list untouched.
    /// </summary>
    public static int GetInt32(List<byte> _lst) {
        int n = BitConverter.ToInt32(_lst.ToArray(), 0);
        _lst.RemoveRange(0, 4);
        return n;
    }

    public static uint GetUInt32(List<byte> _lst) {
        uint n = BitConverter.ToUInt32(_lst.ToArray(), 0);
        _lst.RemoveRange(0, 4);
        return n;
    }

    public static short GetInt16(List<byte> _lst) {
        short n = BitConverter.ToInt16(_lst.ToArray(), 0);
        _lst.RemoveRange(0, 2);
        return n;
    }

    public static ushort GetUInt16(List<byte> _lst) {
        ushort n = BitConverter.ToUInt16(_lst.ToArray(), 0);
        _lst.RemoveRange(0, 2);
        return n;
    }

    public static long GetInt64(List<byte> _lst) {
        long n = BitConverter.ToInt64(_lst.ToArray(), 0);
        _lst.RemoveRange(0, 8);
        return n;
    }

    public static ulong GetUInt64(List<byte> _lst) {
        ulong n = BitConverter.ToUInt64(_lst.ToArray(), 0);
        _lst.RemoveRange(0, 8);
        return n;
    }

    public static byte GetByte(List<byte> _lst) {
        byte t = _lst[0];
        _lst.RemoveRange(0, 1);
        return t;
    }

    /// <summary>
    /// Reads a fixed-width field of _len bytes as UTF-8, then strips trailing NUL padding and
    /// surrounding whitespace. GetRange throws if fewer than _len bytes remain.
    /// </summary>
    public static String GetString(List<byte> _lst, int _len) {
        byte[] b = _lst.GetRange(0, _len).ToArray();
        String sType = Encoding.UTF8.GetString(b);
        _lst.RemoveRange(0, _len);
        return sType.TrimEnd('\0').Trim();
    }

    /// <summary>
    /// Writes s as UTF-8 into exactly _len bytes, zero-padding shorter text and cutting longer text
    /// at _len bytes. For example, "ab" with _len 4 gives two text bytes and then two zeros, which
    /// GetString reads back as "ab".
    /// </summary>
    public static byte[] GetBytes(string s, int _len) {
        byte[] resb = new byte[_len];
        var sb = Encoding.UTF8.GetBytes(s);
        Array.Copy(sb, resb, Math.Min(sb.Length, _len));
        return resb;
    }

    public static byte[] GetBytes(ulong t) {
        return BitConverter.GetBytes(t);
    }

    public static byte[] GetBytes(long t) {
        return BitConverter.GetBytes(t);
    }

    public static byte[] GetBytes(ushort t) {
        return BitConverter.GetBytes(t);
    }

    public static byte[] GetBytes(short t) {
        return BitConverter.GetBytes(t);
    }

    public static byte[] GetBytes(int t) {
        return BitConverter.GetBytes(t);
    }

    public static byte[] GetBytes(uint t) {
        return BitConverter.GetBytes(t);
    }

    public static byte[] GetBytes(bool t) {
        return BitConverter.GetBytes(t);
    }
}
