/// <summary>
/// Declares a MonoBehaviour with no members, so it adds no behaviour of its own.
/// </summary>
public class EndCGP : UnityEngine.MonoBehaviour {
}
