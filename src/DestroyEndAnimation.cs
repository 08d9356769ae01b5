using UnityEngine;

/// <summary>
/// Needs a legacy Animation component on the same object, which is removed on the first frame it
/// isn't playing.
/// </summary>
public class DestroyEndAnimation : MonoBehaviour
{
	void Update ()
	{
		// 애니메이션이 플레이되지 않으면
		if (animation.isPlaying == false)
			{
			// 생성한 게임오브젝트(본인)를 제거한다
			Destroy(gameObject);
			}
	}
}
