/*
 * Keeps a per-room tally of scored actions, each entry a count and a point sum keyed by a plus or
 * minus type, and writes them out as text when the room is left. The dictionaries are created in
 * Start, so points can only be added after Start has run.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class RoomsScoreCounter : MonoBehaviour
{
    public Dictionary<plusPointType, (int, int)> plusPoints;
    public Dictionary<minusPointType, (int, int)> minusPoints;
    public TMP_Text text;


    // Start is called before the first frame update
    void Start()
    {
        plusPoints = new Dictionary<plusPointType, (int, int)>();
        minusPoints = new Dictionary<minusPointType, (int, int)>();
    }

    public void AddPoints(plusPointType type, int value)
    {
        // A first entry starts at count 1 with the given value, even when that value is negative.
        if(!plusPoints.ContainsKey(type))
        {
            //count, points
            plusPoints.Add(type, (1, value));
        }

        else
        {
            (int, int) tuple;
            plusPoints.TryGetValue(type, out tuple);
            // A positive value adds one to the count, while zero or a negative value removes one;
            // when the count reaches zero the entry goes. Example: a drawer +3 gives (1, 3), then
            // -3 drops the count to 0 and removes it, so a chest opened and closed leaves no line.
            if(value > 0)
                tuple.Item1++;
            else {
                tuple.Item1--;
                if(tuple.Item1 == 0)
                {
                    plusPoints.Remove(type);
                    return;
                }
            }
            tuple.Item2 += value;
            plusPoints[type] = tuple;
        }
    }

    public void SubstractPoints(minusPointType type, int value)
    {
        if(!minusPoints.ContainsKey(type))
            minusPoints.Add(type, (1, value));
        else
        {
            (int, int) tuple;
            minusPoints.TryGetValue(type, out tuple);
            // Each penalty adds one to the count and sums the value as passed; StoragePlace passes
            // negative values.
            tuple.Item1++;
            tuple.Item2 += value;
            minusPoints[type] = tuple;
        }
    }

    public void UpdateResults()
    {
        text.text = "";
        List<string> bonusInfo = new List<string>();

        // Steps through each enum value from bed to clothes, and later from statue to servo, so
        // lines appear in that order and only for types that have an entry.
        for(plusPointType type = plusPointType.bed; type <= plusPointType.clothes; type++)
        {
            (int, int) tuple;
            if(plusPoints.TryGetValue(type, out tuple))
            {
                bonusInfo.Add($"{type.ToString()}: done {tuple.Item1}X, points {tuple.Item2}");
                text.text += $"{type.ToString()}: done {tuple.Item1}X, points {tuple.Item2} \n";
            }
        }

        // A blank line separates bonuses from penalties.
        text.text += "\n";
        List<string> penalizeInfo = new List<string>();
        for(minusPointType type = minusPointType.statue; type <= minusPointType.servo; type++)
        {
            (int, int) tuple;
            if(minusPoints.TryGetValue(type, out tuple))
            {
                bonusInfo.Add($"{type.ToString()}: done {tuple.Item1}X, points {tuple.Item2}");
                text.text += $"{type.ToString()}: done {tuple.Item1}X, points {tuple.Item2} \n";
            }
        }

        
    }
}
