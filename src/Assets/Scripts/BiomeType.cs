/// <summary>
/// Enumerates four biome kinds, from Tropical as 0 to Nether as 3.
/// </summary>
public enum BiomeType {
	Tropical,
	Crystal,
	Desert,
	Nether
}
