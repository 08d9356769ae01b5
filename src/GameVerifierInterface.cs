using System.Collections.Generic;


/// <summary>
/// Verifier의 인터페이스
/// </summary>
public interface GameVerifierInterface
{
	/// <summary>
	/// Returns whether the score agrees with the logged play; the check itself is left to each
	/// implementation.
	/// </summary>
	bool VerifyScore(int score, List<GameLog> gameLogList);
}
