/// <summary>
/// Holds three remote-setting key strings, each value spelling its constant's name in PascalCase.
/// </summary>
public static class RemoteSettingKey
{
	public const string MEDICINE_SPAWN_RATE_BONUS = "MedicineSpawnRateBonus";
	public const string PRESENT_SPAWN_RATE_BONUS = "PresentSpawnRateBonus";
	public const string EXP_BONUS = "ExpBonus";
}
