/*
 * Holds one jackpot participant's avatar index, name, device id, deposit value and item ids as a
 * plain record.
 */
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class JackpotUser
{
    public int avatar;
    public string name;
    public string device_id;
    public ObscuredDouble value;
    public List<int> items;

    public JackpotUser(int avatar, string name, string device_id, double value, List<int> items)
    {
        this.avatar = avatar; 
        this.name = name;
        this.device_id = device_id;
        // The plain double converts implicitly into the obscured type on assignment.
        this.value = value;
        this.items = items;
    }
}
