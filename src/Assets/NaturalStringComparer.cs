/*
 * Orders strings case-insensitively, comparing digit runs by numeric value so "file2" precedes
 * "file10"; the shared Instance serves any IComparer<string> use.
 */
using System.Collections.Generic;
using System;
public class NaturalStringComparer : IComparer<string>
{
    public static NaturalStringComparer Instance = new NaturalStringComparer();
    public int Compare(string x, string y)
    {
        if (x == null || y == null)
        {
            // Null sorts before any string; two nulls are equal.
            return String.Compare(x, y);
        }
        if (x == "" || y == "")
        {
            // Empty sorts before non-empty; two empties are equal.
            return x.Length.CompareTo(y.Length);
        }
        x = x.ToLower();
        y = y.ToLower();
        int i = 0;
        int j = 0;
        while (i < x.Length && j < y.Length)
        {
            if (Char.IsDigit(x[i]) && Char.IsDigit(y[j]))
            {
                // Each digit run is read whole as a number; equal values let scanning continue
                // past both runs.
                long numberX = 0;
                long numberY = 0;
                while (i < x.Length && Char.IsDigit(x[i]))
                {
                    numberX = numberX * 10 + (x[i] - 48);
                    i++;
                }
                while (j < y.Length && Char.IsDigit(y[j]))
                {
                    numberY = numberY * 10 + (y[j] - 48);
                    j++;
                }
                if (numberX != numberY)
                {
                    return numberX.CompareTo(numberY);
                }
            }
            else
            {
                if (x[i] != y[j])
                {
                    return x[i].CompareTo(y[j]);
                }
                i++;
                j++;
            }
        }
        // One string ran out first, or digit runs matched in value: the shorter sorts first, so
        // "a1" precedes "a01".
        return x.Length.CompareTo(y.Length);
    }
}
