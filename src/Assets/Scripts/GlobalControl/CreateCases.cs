using System.Collections.Generic;
using UnityEngine;

public partial class GlobalControl : MonoBehaviour
{
    /// <summary>
    /// Fills cases from the database; a case costs multipler times the expected value of its items,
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
            caseData.casePrice = multipler * caseData.items.Count / weights;
            cases.Add(caseData);
        }
    }
}
