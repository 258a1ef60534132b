using System.Collections.Generic;
using UnityEngine;

public partial class GlobalControl : MonoBehaviour
{
    /// <summary>
    /// Fills cases from the database; a case costs multiplier times the expected value of its items,
    /// each rolled with weight 1 / price as CaseBuyPanel does.
    /// </summary>
    void CreateCases()
    {
        cases = new List<CaseData>();
        foreach (CaseData caseData in db.Cases)
        {
            double weights = 0;
            foreach (int id in caseData.items)
            {
                weights += 1 / db.GetItem(id).price;
            }
            caseData.casePrice = multiplier * caseData.items.Count / weights;
            cases.Add(caseData);
        }
    }
}
