/*
 * Declares shared data holders in the global namespace: a set of static string-to-int lookup
 * tables and two plain structs. None of them holds logic.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// All eighteen tables start as null, and nothing here fills them.
/// </summary>
internal class LookupTables
{
    // Fields
    internal static Dictionary<string, int> TableA;
    internal static Dictionary<string, int> TableB;
    internal static Dictionary<string, int> TableC;
    internal static Dictionary<string, int> TableD;
    internal static Dictionary<string, int> TableE;
    internal static Dictionary<string, int> TableF;
    internal static Dictionary<string, int> TableG;
    internal static Dictionary<string, int> TableH;
    internal static Dictionary<string, int> TableI;
    internal static Dictionary<string, int> TableJ;
    internal static Dictionary<string, int> TableK;
    internal static Dictionary<string, int> TableL;
    internal static Dictionary<string, int> TableM;
    internal static Dictionary<string, int> TableN;
    internal static Dictionary<string, int> TableO;
    internal static Dictionary<string, int> TableP;
    internal static Dictionary<string, int> TableQ;
    internal static Dictionary<string, int> TableR;
}

/// <summary>
/// Four unsigned 32-bit fields grouped together, with no behavior.
/// </summary>
internal struct ABCDStruct
{
    public UInt32 A;
    public UInt32 B;
    public UInt32 C;
    public UInt32 D;
}

/// <summary>
/// Holds an identifier, a formatter type and six doubles. Nothing here computes CenterX or CenterY
/// from the other fields, so whoever fills the struct must keep them consistent.
/// </summary>
public struct StructCenterPoint
{
    public string Identifier;
    public string FormatterType;
    public double X;
    public double Y;
    public double W;
    public double H;
    public double CenterX;
    public double CenterY;
}
