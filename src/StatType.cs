/// <summary>
/// Keys of StaticData.StatLevels; Init and Save build PlayerPrefs keys from these names.
/// </summary>
public enum StatType
{
    health,
    hunger,
    water
}
