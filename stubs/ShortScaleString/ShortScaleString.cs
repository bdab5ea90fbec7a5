// Stand-in for the ShortScaleString number-formatting utility: writes a number in short-scale form (1500 -> "1.5K" or "1.5 thousand").
using System;
using System.Globalization;

public static class ShortScaleString
{
    static readonly string[] symbols = { "", "K", "M", "B", "T", "Qa", "Qi", "Sx", "Sp", "Oc", "No", "Dc" };
    static readonly string[] words = { "", "thousand", "million", "billion", "trillion", "quadrillion", "quintillion", "sextillion", "septillion", "octillion", "nonillion", "decillion" };

    // decimals: digits kept after the point (trailing zeros dropped); threshold: numbers below it are written
    // in full; shortForm: symbols (K, M, B ...) or words (thousand, million ...)
    public static string parseDouble(double value, int decimals, int threshold, bool shortForm)
    {
        int k = 0;
        double v = value;
        if (Math.Abs(value) >= threshold)
            while (k < symbols.Length - 1 && Math.Abs(Math.Round(v, decimals)) >= 1000) { v /= 1000; k++; }
        string num = Math.Round(v, decimals).ToString("0." + new string('#', decimals), CultureInfo.InvariantCulture);
        return k == 0 ? num : shortForm ? num + symbols[k] : num + " " + words[k];
    }
}
