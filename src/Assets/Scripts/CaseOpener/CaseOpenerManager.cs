using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CaseOpenerManager : MonoBehaviour
{
    public CasePanel casePanel;
    /// <summary>
    /// Case market panel
    /// </summary>
    public GameObject MainMenu;

    /// <summary>
    /// Roll an index with probability in proportion to its weight
    /// </summary>
    public int RollCase(List<double> weights)
    {
        double roll = Random.value * weights.Sum();
        for (int i = 0; i < weights.Count; i++)
        {
            roll -= weights[i];
            if (roll < 0)
                return i;
        }
        return weights.Count - 1;
    }
}
