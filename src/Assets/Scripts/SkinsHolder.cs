/*
 * Looks up skin sprites by asset name and background sprites by color code string.
 */
using System.Linq;
using UnityEngine;

public class SkinsHolder : MonoBehaviour
{
    public Sprite[] Skins;
    public Sprite[] SkinsBG;

    public Sprite GetSkin(int id)
    {
        // Matches a sprite whose name equals the decimal id, so id 12 finds a sprite named "12";
        // with no match the result is null.
        return Skins.Where(x => x.name.Equals(id.ToString())).FirstOrDefault();
    }

    public Sprite GetBG(string color)
    {
        if (color == "B0C3D9")
        {
            return SkinsBG[0];
        }
        else if (color == "4B69FF")
        {
            return SkinsBG[1];
        }
        else if (color == "8847FF")
        {
            return SkinsBG[2];
        }
        else if (color == "D32CE6")
        {
            return SkinsBG[3];
        }
        else if (color == "EB4B4B")
        {
            return SkinsBG[4];
        }
        else if (color == "E4AE39")
        {
            return SkinsBG[5];
        }
        else if (color == "5E98D9")
        {
            return SkinsBG[0];
        }

        // Comparison is exact and case-sensitive, so any unlisted code falls back to the first
        // background.
        return SkinsBG[0];
    }
}
