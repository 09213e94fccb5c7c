/// <summary>
/// Enumerates four boss names, from Krakhammer as 0 to Leviathan as 3.
/// </summary>
public enum BossName {
	Krakhammer,
	Glasslasher,
	QueenVerminess,
	Leviathan
}
