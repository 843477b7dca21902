/// <summary>
/// Timings shared by the bombs, the effects and the enemies, in seconds.
/// </summary>
public class NameSave {
	// Fuse of every bomb.
	public const float TimeToExplosion = 2f;
	// How long an effect stays before it goes back to the pool.
	public const float EffectTimer = 0.5f;
	// Base interval between an enemy's bombs.
	public const float TimeIBomb = 10f;
}
