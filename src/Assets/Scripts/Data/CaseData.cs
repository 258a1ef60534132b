using System.Collections.Generic;

public enum CaseType
{
    Standard,
    Special,
    Bronze,
    Silver,
    Gold
}

[System.Serializable]
public class CaseData
{
    public int caseID;
    public string caseName;
    public CaseType caseType;
    public double casePrice;
    public int skinID;
    /// <summary>
    /// Item ids; -1 rare, -2 knife, -3 glove stand for a random one
    /// </summary>
    public List<int> items;
    public bool stattrack;
    public bool popular;
    public bool newCase;
}
