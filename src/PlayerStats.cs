/*
 * Tracks a current and a maximum integer value for each StatType in two dictionaries. Every write
 * of a current value clamps it to between 0 and the stat's maximum and then raises OnValueChanged
 * with the stored value. The first constructor creates health, hunger and water at full; the
 * second copies any set of stats, with each current value equal to its maximum. Reading or writing
 * a StatType that was never added throws KeyNotFoundException.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerStats
{
    public event System.Action<StatType, int> OnValueChanged;
    private Dictionary<StatType, int> current_values;
    private Dictionary<StatType, int> max_values;

    public PlayerStats(int max_hp, int max_hunger, int max_water)
    {
        max_values = new Dictionary<StatType, int>();
        current_values = new Dictionary<StatType, int>();

        max_values.Add(StatType.health, max_hp);

        max_values.Add(StatType.hunger, max_hunger);

        max_values.Add(StatType.water, max_water);

        current_values.Add(StatType.health, max_hp);

        current_values.Add(StatType.hunger, max_hunger);

        current_values.Add(StatType.water, max_water);
    }

    public PlayerStats(Dictionary<StatType, int> values)
    {
        max_values = new Dictionary<StatType, int>();
        current_values = new Dictionary<StatType, int>();

        foreach (var pair in values)
        {
            current_values.Add(pair.Key, pair.Value);
            max_values.Add(pair.Key, pair.Value);
        }

    }


    public int this[StatType type]
    {
        get { return current_values[type]; }
        set
        {
            // With a maximum of 100, setting 130 stores and reports 100, and setting -5 stores 0.
            int val = Mathf.Clamp(value, 0, max_values[type]);
            current_values[type] = val;
            if (OnValueChanged != null)
            {
                OnValueChanged(type, val);
            }
        }
    }

    public int GetMaxValue(StatType type)
    {
        return max_values[type];
    }

    public int GetCurrentValue(StatType type)
    {
        return current_values[type];
    }

    /// <summary>
    /// Changes only the limit: no clamp and no event, so a current value above a lowered maximum
    /// stays until the next write.
    /// </summary>
    public void SetMaxValue(StatType type, int value)
    {
        max_values[type] = value;
    }

    public void SetCurrentValue(StatType type, int value)
    {
        value = Mathf.Clamp(value, 0, max_values[type]);
        current_values[type] = value;
        if (OnValueChanged != null)
        {
            OnValueChanged(type, value);
        }
    }

    public void AddValue(StatType type, int value)
    {
        // The sum is clamped: current 95, maximum 100, adding 10 stores 100; adding -200 stores 0.
        value = Mathf.Clamp(current_values[type] + value, 0, max_values[type]);
        current_values[type] = value;
        if (OnValueChanged != null)
        {
            OnValueChanged(type, value);
        }
    }

    public void Incriment(StatType type)
    {
        current_values[type] = Mathf.Clamp(current_values[type] + 1, 0, max_values[type]);
        if (OnValueChanged != null)
        {
            OnValueChanged(type, current_values[type]);
        }
    }

    public void Decriment(StatType type)
    {
        current_values[type] = Mathf.Clamp(current_values[type] - 1, 0, max_values[type]);
        if (OnValueChanged != null)
        {
            OnValueChanged(type, current_values[type]);
        }
    }
}
