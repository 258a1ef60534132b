/*
 * Serves avatar sprites by index, falling back to the first avatar for any index at or past the
 * array length.
 */
using UnityEngine;

public class AvatarsHolder : MonoBehaviour
{
    public Sprite[] Avatars;
    public Sprite[] Ranks;

    public Sprite GetAvatar(int index)
    {
        if(index >= Avatars.Length)
        {
            return Avatars[0];
        }

        return Avatars[index];
    }
}
