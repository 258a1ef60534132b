/*
 * Inspector-serialized case data: sprite, button sprite and color per case type, standard and
 * special case lists that each share one button sprite and color, and battle backgrounds keyed by
 * case name. CaseHolder only holds these arrays for other components to read.
 */
using UnityEngine;

[System.Serializable]
public class Case
{
    public CaseType caseType;
    public Sprite caseSprite;
    public Sprite caseButtonSprite;
    public Color caseColor;
}

[System.Serializable]
public class StandardCase
{
    public string caseName;
    public Sprite caseSprite;
    public Sprite skinSprite;
}

[System.Serializable]
public class StandardCases
{
    /// <summary>
    /// Standard entries pair a case sprite with a skin sprite, which special entries lack.
    /// </summary>
    public StandardCase[] StandardCase;
    public Sprite caseButtonSprite;
    public Color caseColor;
}

[System.Serializable]
public class SpecialCase
{
    public string caseName;
    public Sprite caseSprite;
}

[System.Serializable]
public class SpecialCases
{
    public SpecialCase[] SpecialCase;
    public Sprite caseButtonSprite;
    public Color caseColor;
}

[System.Serializable]
public class BattleCaseBG
{
    public string caseName;
    public Sprite caseBG;
}

public class CaseHolder : MonoBehaviour
{
    public Case[] Cases;
    public StandardCases standardCases;
    public SpecialCases specialCases;
    public BattleCaseBG[] battleCaseBG;
}
