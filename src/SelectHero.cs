/*
 * Holds one public integer list, lstSelectHero, created empty per instance.
 */
using System.Collections.Generic;
using UnityEngine;

public class SelectHero : MonoBehaviour
{
    public List<int> lstSelectHero = new List<int>();
}
